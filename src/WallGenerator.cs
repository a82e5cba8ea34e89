/*
 * Places walls around a floor layout. Every cell one step away from a floor cell (three units
 * along x or z) that is not itself floor becomes a wall, and the visualizer builds one wall for
 * each such cell.
 */
using System.Collections.Generic;
using UnityEngine;

public static class WallGenerator
{

    public static void CreateWalls(HashSet<Vector3Int> floorPositions, DougeonVisualizer dougeonVisualizer)
    {
        var basicWallPositions = FindWallsInDirections(floorPositions, Direction3D.cardinalDirectionsList);
        
        foreach(var position in basicWallPositions)
        {
            dougeonVisualizer.GenerateSingleWall(position);
        }
    }

    private static HashSet<Vector3Int> FindWallsInDirections(HashSet<Vector3Int> floorPositions, List<Vector3Int> directionsList)
    {
        // Because this is a set, a cell next to several floor cells is generated only once.
        // Diagonal neighbours are never checked.
        HashSet<Vector3Int> wallPositions = new HashSet<Vector3Int>();
        foreach(var position in floorPositions)
        {
            foreach(var direction in directionsList)
            {
                var neighbourPosition = position + direction;
                if (floorPositions.Contains(neighbourPosition) == false)
                {
                    wallPositions.Add(neighbourPosition);
                }
            }
        }
        return wallPositions;
    }

}
