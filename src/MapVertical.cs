/*
 * One column of the stage map. It creates its stage buttons, locks or unlocks them together, asks
 * each one to draw its lines, and links its buttons to the next column's. Its cached position
 * supplies the x of every button's end point.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapVertical : MonoBehaviour
{
    public GameObject StageButton;
    public List<LevelButton> StageButtons;


    public Vector3 MapPosition;


    private void Update()
    {
        if (transform.hasChanged)
        {

            MapPosition = GetComponent<RectTransform>().anchoredPosition;

        }
    }

    /// <summary>
    /// Keeps the button's y and replaces x with the column's x.
    /// </summary>
    public Vector3 FixedEndPosition(Vector3 endPosition)
    {
        return new Vector3(MapPosition.x, endPosition.y, 0);
    }

    public void GenerateStages(int max,bool isBossStage)
    {
        StageButtons = new List<LevelButton>();
        if (isBossStage)
        {
            var stage = Instantiate(StageButton, transform);
            stage.GetComponent<LevelButton>().parent = this;
            stage.GetComponent<LevelButton>().InitalStage(3);
            StageButtons.Add(stage.GetComponent<LevelButton>());
        }
        else
        {
            // Integer Range excludes max, so MapComplex 4 yields 1 to 3 buttons, each a battle (1)
            // or resource (2).
            var amount = Random.Range(1, max);
            for (var i = 0; i < amount; i++)
            {
                var stage = Instantiate(StageButton, transform);
                stage.GetComponent<LevelButton>().parent = this;
                stage.GetComponent<LevelButton>().InitalStage(Random.Range(1, 3));
                StageButtons.Add(stage.GetComponent<LevelButton>());
            }
        }
        // New buttons start locked; MapManager opens the first column, and EnterStage opens later
        // ones.
        CloseAllStages();
    }

    public void OpenAllStages()
    {
        foreach (var stage in StageButtons)
        {
            stage.OpenStage();
        }
    }

    public void CloseAllStages()
    {
        foreach (var stage in StageButtons)
        {
            stage.CloseStage();
        }
    }

    public void DrawLines()
    {
        foreach (var stage in StageButtons)
        {
            stage.LinkStages();
        }
    }

    /// <summary>
    /// Buttons pair up by index, and the longer side's extras attach to a random button on the
    /// other side. With 2 here and 4 next, next 0 and 1 pair with buttons 0 and 1, and next 2 and 3
    /// each go to button 0 or 1.
    /// </summary>
    public void LinkToNext(List<LevelButton> nextStages)
    {
        if (nextStages.Count > StageButtons.Count)
        {
            for (var i = 0; i < nextStages.Count; i++)
            {
                if (i >= StageButtons.Count)
                {
                    StageButtons[Random.Range(0,StageButtons.Count)].GetComponent<LevelButton>().NextStages.Add(nextStages[i]);
                }
                else
                {
                    StageButtons[i].GetComponent<LevelButton>().NextStages.Add(nextStages[i]);
                }
            }
        }
        else if (nextStages.Count <= StageButtons.Count)
        {
            for (var i = 0; i < StageButtons.Count; i++)
            {
                if (i >= nextStages.Count)
                {
                    // With 3 buttons here and 1 next, all three lead to next[0].
                    StageButtons[i].GetComponent<LevelButton>().NextStages.Add(nextStages[Random.Range(0, nextStages.Count)]);
                }
                else
                {
                    StageButtons[i].GetComponent<LevelButton>().NextStages.Add(nextStages[i]);
                }
            }
        }
    }

}
