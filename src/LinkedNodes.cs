/*
 * A waypoint node: its index in the WaypointGraph and the indexes of the nodes one grid step away.
 */
using System.Collections.Generic;
using UnityEngine;

public class LinkedNodes : MonoBehaviour
{
    public int index;
    public List<int> linkedNodes = new List<int>();

    /// <summary>
    /// Given the whole node list, links the nodes that stand one Direction3D step from this one.
    /// </summary>
    public void AddLinkedNodes(List<GameObject> nodes)
    {
        foreach (var node in nodes)
        {
            foreach (var direction in Direction3D.cardinalDirectionsList)
            {
                if (node.transform.position == transform.position + direction)
                {
                    linkedNodes.Add(node.GetComponent<LinkedNodes>().index);
                }
            }
        }
    }
}
