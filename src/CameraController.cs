/*
 * Keeps the camera at a fixed offset from Target every frame. The scroll wheel raises the camera
 * while pulling it back, or lowers it while moving it in.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject Target;
    [SerializeField] private float TargetDisTop;
    [SerializeField] private float TargetDisLeft;
    [SerializeField] private float TargetDisBackward;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        CameraControl();
    }

    void CameraControl()
    {
        if (Target == null) return;
        ViewZoom();
        Vector3 tmp = Target.transform.position;
        tmp.y += TargetDisTop;
        tmp.x += TargetDisLeft;
        tmp.z += TargetDisBackward;
        gameObject.transform.position = tmp;

    }

    /// <summary>
    /// Limits are checked before input is applied, so one frame can overshoot: TargetDisTop 19.9
    /// plus 0.3 gives 20.2. On the next frame it snaps to 20 with TargetDisBackward at -15, and
    /// that frame's scroll is ignored.
    /// </summary>
    void ViewZoom()
    {
        float wheelInput = Input.GetAxis("Mouse ScrollWheel");
        if (TargetDisTop > 20)
        {
            TargetDisTop = 20;
            TargetDisBackward = -15;
            return;
        }
        if (TargetDisTop < 5)
        {
            TargetDisTop = 5;
            TargetDisBackward = -3;
            return;
        }
        TargetDisTop += wheelInput;
        TargetDisBackward -= wheelInput;
    }
}
