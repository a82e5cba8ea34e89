/*
 * Base of EnemyAI: holds the dungeon's waypoint graph, the route being followed as node indexes,
 * and an A* search over the nodes' links, with cost and heuristic by distance between nodes.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pathfinder : MonoBehaviour
{
    public WaypointGraph graphNodes;
    public List<int> currentPath = new List<int>();
    public int currentPathIndex;
    public int currentNodeIndex;

    /// <summary>
    /// The route from start to goal, both included; where goal can't be reached, just the start.
    /// </summary>
    public List<int> AStarSearch(int start, int goal)
    {
        var open = new List<int> { start };
        var cameFrom = new Dictionary<int, int>();
        var cost = new Dictionary<int, float> { [start] = 0 };
        var estimate = new Dictionary<int, float> { [start] = Distance(start, goal) };

        while (open.Count > 0)
        {
            var current = open[0];
            foreach (var node in open)
            {
                if (estimate[node] < estimate[current]) current = node;
            }
            if (current == goal)
            {
                var path = new List<int> { goal };
                while (cameFrom.ContainsKey(path[0]))
                {
                    path.Insert(0, cameFrom[path[0]]);
                }
                return path;
            }
            open.Remove(current);

            foreach (var next in graphNodes.graphNodes[current].GetComponent<LinkedNodes>().linkedNodes)
            {
                var newCost = cost[current] + Distance(current, next);
                if (cost.ContainsKey(next) && newCost >= cost[next])
                {
                    continue;
                }
                cameFrom[next] = current;
                cost[next] = newCost;
                estimate[next] = newCost + Distance(next, goal);
                if (!open.Contains(next)) open.Add(next);
            }
        }
        return new List<int> { start };
    }

    private float Distance(int a, int b)
    {
        return Vector3.Distance(graphNodes.graphNodes[a].transform.position, graphNodes.graphNodes[b].transform.position);
    }
}
