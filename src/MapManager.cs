/*
 * Builds the branching stage map. The coroutine clears old columns and creates MapLength columns,
 * the last holding only a boss stage. It links each column's buttons to the next column's buttons,
 * and after a short wait it draws the connecting lines and opens only the first column. Start also
 * sizes the level bar and starts map music.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapManager : MonoBehaviour
{
    public GameObject mapVertical;
    public Transform MainMap;
    public int MapLength;
    public int MapComplex;
    public List<GameObject> VMaps;
    void Start()
    {
        StartCoroutine(MapGenerate());
        UserInterface.instance.InitalLevelBar(MapLength);
        UserInterface.instance.PlayMapMusic();
    }

    public void StartGenerate()
    {
        StartCoroutine(MapGenerate());
    }

    /// <summary>
    /// MapLength 5 gives columns 0 to 3 of battle or resource stages, column 4 as boss, and four
    /// links.
    /// </summary>
    IEnumerator MapGenerate()
    {
        ClearVMaps();
        var isBossStage = false;
        for (var i = 0; i < MapLength; i++)
        {
            var map = Instantiate(mapVertical, MainMap);
            if (i == MapLength - 1)
            {
                isBossStage = true;
            }
            map.GetComponent<MapVertical>().GenerateStages(MapComplex, isBossStage);


            VMaps.Add(map);
        }

        for (var i = 0; i < VMaps.Count - 1; i++)
        {
            VMaps[i].GetComponent<MapVertical>().LinkToNext(VMaps[i + 1].GetComponent<MapVertical>().StageButtons);
        }
        // Waits so the buttons' Update can record their laid-out positions before lines are
        // measured.
        yield return new WaitForSeconds(0.1f);
        foreach (var map in VMaps)
        {
            map.GetComponent<MapVertical>().DrawLines();
        }
        // Only the first column can be clicked at the start.
        VMaps[0].GetComponent<MapVertical>().OpenAllStages();
    }

    /// <summary>
    /// Destroys the old column objects and starts a fresh list.
    /// </summary>
    private void ClearVMaps()
    {
        foreach (var map in VMaps)
        {
            Destroy(map);
        }
        VMaps = new List<GameObject>();
    }
}
