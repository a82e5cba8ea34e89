/*
 * Holds four horizontal step offsets, each three units along x or z, and picks one at random for
 * the random walk; WallGenerator uses the same list for its neighbour checks.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Direction3D
{
    public static List<Vector3Int> cardinalDirectionsList = new List<Vector3Int>()
    {
        //x 對應方向
        new Vector3Int(3,0,0), 
        new Vector3Int(0,0,3), 
        new Vector3Int(-3,0,0), 
        new Vector3Int(0,0,-3)
    };

    public static Vector3Int GetRandomCardinalDirection()
    {
        return cardinalDirectionsList[Random.Range(0, cardinalDirectionsList.Count)];
    }
}
