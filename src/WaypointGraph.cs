/*
 * Stores the given node list and numbers each node's LinkedNodes with its index in the list. Only
 * after every index is set does it hand each node the full list.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaypointGraph : MonoBehaviour
{

    public List<GameObject> graphNodes;

    public void GraphNodes(List<GameObject> nodes)
    {
        graphNodes = nodes;

        for (int i = 0; i < graphNodes.Count; i++)
        {
            graphNodes[i].GetComponent<LinkedNodes>().index = i;
        }

        foreach (GameObject g in graphNodes)
        {
            g.GetComponent<LinkedNodes>().AddLinkedNodes(this.graphNodes);
        }

    }
}
