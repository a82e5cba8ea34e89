/*
 * One stage button in a column of the branching map. It is given a type (battle, resource or boss)
 * that sets its colour and title. It keeps an end point whose x comes from its column's position
 * and whose y comes from its own. It draws a line to each following stage, and entering it opens
 * those stages, locks its own column and asks LevelGenerate to build the level.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{

    public GameObject LineImage;
    [SerializeField]
    public int StageType;
    public MapVertical parent;
    public List<LevelButton> NextStages;
    public TMP_Text Title;
    public Transform LineStart;
    public Transform LineEnd;
    /// <summary>
    /// Anchor point for lines: x is taken from the column, y from the button.
    /// </summary>
    public Vector3 EndPosition;

    private void Update()
    {
        if (transform.hasChanged)
        {

            // Recomputed whenever the transform reports a change.
            EndPosition = GetComponent<RectTransform>().anchoredPosition;
            EndPosition = parent.FixedEndPosition(EndPosition);

        }

    }
    public void EnterStage()
    {
        // Successors open first, then the whole column including this button is locked, so only
        // the next column stays selectable.
        OpenNextStage();
        parent.CloseAllStages();
        LevelGenerate.instance.NextLevel(StageType);
    }

    /// <summary>
    /// 1 battle red, 2 resource green, 3 boss black; any other value is stored but changes no look.
    /// </summary>
    public void InitalStage(int stageType)
    {
        StageType = stageType;
        switch (StageType)
        {
            case 1:
                {
                    GetComponent<UnityEngine.UI.Image>().color = Color.red;
                    Title.text = "Battle";
                    break;
                }
            case 2:
                {
                    GetComponent<UnityEngine.UI.Image>().color = Color.green;
                    Title.text = "Resource";
                    break;
                }
            case 3:
                {
                    GetComponent<UnityEngine.UI.Image>().color = Color.black;
                    Title.text = "Boss";
                    break;
                }
            default:
                break;
        }
    }

    public void LinkStages()
    {
        foreach (var nextStage in NextStages)
        {
            var line = Instantiate(LineImage, LineStart);
            var self = EndPosition;


            var other = nextStage.EndPosition;
            // The target point is moved 160 units left in x.
            other.x -= 160;

            // The line is 8 wide and as long as the gap, drawn along its local y axis.
            line.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(8, Vector3.Distance(self, other));

            var angle = Mathf.Atan2(other.y - self.y, other.x - self.x) * (180 / Mathf.PI);
            // The extra 270° turns local y toward the target: a target straight to the right gives
            // atan2 0, so 270°, and local up points to +x.
            line.transform.rotation = Quaternion.Euler(0, 0, angle + 270);
        }
    }

    public void OpenNextStage()
    {
        foreach (var stage in NextStages)
        {
            stage.OpenStage();
        }
    }

    public void OpenStage()
    {

        GetComponent<Button>().interactable = true;
    }
    public void CloseStage()
    {
        GetComponent<Button>().interactable = false;
    }
}
