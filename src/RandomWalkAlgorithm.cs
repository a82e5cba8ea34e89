/*
 * Returns the set of grid cells visited by a random walk from startPosition. Each of the
 * walkLength steps is one Direction3D offset.
 */
using System.Collections.Generic;
using UnityEngine;
public static class RandomWalkAlgorithm
{
    public static HashSet<Vector3Int> SimpleRandomWalk(Vector3Int startPosition, int walkLength)
    {
        HashSet<Vector3Int> path = new HashSet<Vector3Int>();

        path.Add(startPosition);
        var previousPosition = startPosition;

        for(int i = 0; i < walkLength; i++)
        {
            var newPosition = previousPosition + Direction3D.GetRandomCardinalDirection();
            // A cell that is revisited is stored only once, so the set can hold fewer than
            // walkLength + 1 cells.
            path.Add(newPosition);
            previousPosition = newPosition;
        }
        return path;
    }
}
