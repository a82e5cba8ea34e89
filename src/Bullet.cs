/*
 * Moves a projectile along its own forward axis each frame and removes it once it has covered its
 * range. On contact with an object tagged TargetTag, it applies damage through that object's
 * DestructibleObject. Obstacles always stop it, and a non-penetrating projectile also stops at the
 * first target it hits.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public string TargetTag;
    public float Damage;
    public float Speed;
    public float Range;
    public bool Penetrating;
    
    public Vector3 initalPos;
    // Start is called before the first frame update
    void Start()
    {
        initalPos = gameObject.transform.position;
    }

    // Update is called once per frame
    void Update()
    {   
        transform.Translate(Vector3.forward* Speed * Time.deltaTime);
        // Range counts the distance from where the bullet started, whichever way it flies.
        if(Vector3.Distance(transform.position, initalPos) >= Range)
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.tag == "Obstacle")
        {
            Destroy(gameObject);
        }
        if (collision.gameObject.tag == TargetTag)
        {
            // Every object carrying TargetTag must have a DestructibleObject component for this
            // call to work.
            collision.gameObject.GetComponent<DestructibleObject>().TakeHit(Damage, transform.position, transform.forward);
            if (!Penetrating) Destroy(gameObject);
        }
    }
    private void OnTriggerEnter(Collider other) 
    {
        if (other.gameObject.tag == "Obstacle")
        {
            Destroy(gameObject);
        }
        if (other.gameObject.tag == TargetTag)
        {
            other.gameObject.GetComponent<DestructibleObject>().TakeHit(Damage, transform.position, transform.forward);
            if (!Penetrating) Destroy(gameObject);
        }

    }
}
