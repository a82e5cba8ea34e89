using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PathfinderTests
{
    /// <summary>Nodes on a 3-unit grid, numbered by WaypointGraph.GraphNodes and linked by LinkedNodes.</summary>
    static EnemyAI Graph(params (int x, int z)[] cells)
    {
        Engine.Reset();
        var nodes = new List<GameObject>();
        foreach (var (x, z) in cells)
        {
            var node = new GameObject("node", typeof(LinkedNodes));
            node.transform.position = new Vector3(x * 3, 0, z * 3);
            nodes.Add(node);
        }
        var ai = new GameObject("enemy", typeof(EnemyAI)).GetComponent<EnemyAI>();
        ai.graphNodes = new GameObject("graph", typeof(WaypointGraph)).GetComponent<WaypointGraph>();
        ai.graphNodes.GraphNodes(nodes);
        return ai;
    }

    [Fact]
    public void AStarTakesTheShortestRouteAroundAGap()
    {
        // 0 1 2 in a row, and a longer loop 3 4 5 6 7 below from 0 to 2.
        var ai = Graph((0, 0), (1, 0), (2, 0), (0, -1), (0, -2), (1, -2), (2, -2), (2, -1));
        Assert.Equal(new List<int> { 0, 1, 2 }, ai.AStarSearch(0, 2));
    }

    [Fact]
    public void AStarAroundAMissingNodeAndToAnUnreachableGoal()
    {
        // A U shape: 0 (0,0) to 2 (2,0) must go down and round; node 5 stands alone.
        var ai = Graph((0, 0), (0, -1), (2, 0), (2, -1), (1, -1), (5, 5));
        Assert.Equal(new List<int> { 0, 1, 4, 3, 2 }, ai.AStarSearch(0, 2));
        Assert.Equal(new List<int> { 0 }, ai.AStarSearch(0, 5));
        Assert.Equal(new List<int> { 5 }, ai.AStarSearch(5, 5));
    }
}
