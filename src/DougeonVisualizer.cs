/*
 * Builds a level's scene objects from tile positions: floors, walls, an exit, obstacles, waypoint
 * nodes, the player, enemies and an optional NPC. Every created object is recorded in a list, so
 * the next GenerateFloors call destroys the previous level before drawing new floors. Wall
 * coordinates are kept in WallPositions, and FloorPositionsList subtracts them to get the free
 * tiles that the placement methods pick from at random.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DougeonVisualizer : MonoBehaviour
{
    public static DougeonVisualizer instance;

    public GameObject MainCamera;

    public WaypointGraph waypointGraph;

    [SerializeField]
    List<GameObject> EnemTypes = new List<GameObject>();

    [SerializeField]
    GameObject Floor, Wall, Obstcales, Exit, Node;
    [SerializeField]
    GameObject Player, Enemy, NPC;

    [SerializeField]
    Transform Enviroment, Character;

    [SerializeField]
    private List<GameObject> EnviromentsList = new List<GameObject> ();

    [SerializeField]
    private List<GameObject> EnemiesList = new List<GameObject>();

    public List<Vector3> WallPositions = new List<Vector3>();

    [SerializeField]
    public List<GameObject> graphNodes = new List<GameObject>();

    private void Awake() {
         if (instance == null)
            instance = this;
        else Destroy(gameObject);
    }

    public List<Vector3> FloorPositionsList(IEnumerable<Vector3Int> floorPositions)
    {
        List<Vector3> FloorPositionsList = new List<Vector3>();
        foreach (var item in floorPositions)
        {
            FloorPositionsList.Add(item);
        }

        // Each wall entry removes one matching floor entry, so a tile listed twice as floor and
        // once as wall stays in the result.
        foreach (var item in WallPositions)
        {
            if (FloorPositionsList.Contains(item) ) FloorPositionsList.Remove(item);
        }
        return FloorPositionsList;
    }

    public void GenerateFloors(IEnumerable<Vector3Int> floorPositions)
    {
        ClearEnviroment(EnemiesList);
        ClearEnviroment(EnviromentsList);
        // WallPositions is cleared here too, so walls must be added after this call for
        // FloorPositionsList to exclude them.
        ClearEnviroment(WallPositions);
        ClearEnviroment(graphNodes);
        CreateEnviroments(floorPositions, Floor);
    }

    public void GenerateSingleWall(Vector3Int position)
    {
        CreateSingle(position, Wall, Enviroment, EnviromentsList, Vector3.zero);
        WallPositions.Add(position);
    }

    public void RandomPlaceCharacters(List<Vector3> positions, int enemyAmount,bool hasNPC,bool hasBoss)
    {
        // Positions are not removed after use, so the player, enemies and NPC can land on the same
        // tile.
        GenerateCharacter(positions[UnityEngine.Random.Range(0, positions.Count)], this.Player);
        CreateEnemies(EnemTypes, positions, enemyAmount, hasBoss);
        if(hasNPC)GenerateCharacter(positions[UnityEngine.Random.Range(0, positions.Count)], this.NPC);
    }

    public void PlaceNodes(List<Vector3> positions)
    {
        foreach (var item in positions)
        {
            // Nodes get the same (-1.5, 0, 1.5) offset as characters, so on integer tiles they
            // line up with placed characters.
            CreateSingle(Vector3Int.CeilToInt(item), Node, Enviroment, graphNodes,new Vector3(-1.5f, 0f, 1.5f));
        }
        waypointGraph.GraphNodes(graphNodes);
    }

    public List<Vector3> RandomPlaceSpcialObjects(List<Vector3> positions, int amount)
    {
        // Removing the exit tile changes the caller's list too, as it is not copied.
        Vector3 exitPos = positions[UnityEngine.Random.Range(0, positions.Count)];
        LevelGenerate.instance.finalStep = CreateSingle(Vector3Int.CeilToInt(exitPos), Exit, Enviroment, EnviromentsList, Vector3.zero);
        positions.Remove(exitPos);
        
        for (int i = 0; i < amount; i++ )
        {
            // Obstacle tiles are drawn after the exit entry is removed. They may repeat, and they
            // are not removed from the returned list.
            Vector3 emptyPos = positions[UnityEngine.Random.Range(0, positions.Count)];
            CreateSingle(Vector3Int.CeilToInt(emptyPos), Obstcales, Enviroment, EnviromentsList, new Vector3(-1.5f, 0f, 1.5f));
        }
        
        return positions;
    }
    void CreateEnviroments(IEnumerable<Vector3Int> positions, GameObject prefab)
    {
        foreach (var item in positions)
        {
            CreateSingle(item, prefab, Enviroment, EnviromentsList, Vector3.zero);
        }
    }

    void CreateEnemies(List<GameObject> enemies, List<Vector3> positions, int amount, bool hasBoss)
    {
        for (int i = 0; i < amount; i++ )
        {
            // The integer Random.Range excludes its upper bound, and index 0 is the boss, so
            // regular enemies use indices 1 to Count-1. With four types, that gives index 1, 2 or
            // 3.
            GenerateCharacter(positions[UnityEngine.Random.Range(0, positions.Count)],enemies[UnityEngine.Random.Range(1, enemies.Count)]);
        }
        if (hasBoss) GenerateCharacter(positions[UnityEngine.Random.Range(0, positions.Count)], enemies[0]);
    }

    public void SummonEnemy(Vector3 position)
    {
        GenerateCharacter(position, EnemTypes[UnityEngine.Random.Range(1, EnemTypes.Count)]);
    }

    public void GenerateCharacter(Vector3 position, GameObject prefab)
    {
        GameObject tmp;
        Vector3 fixPos = new Vector3(-1.5f, 0f, 1.5f);
        if (prefab.tag == "Player")
        {
            // An existing player is moved rather than recreated; only a newly created player is
            // set as the camera target.
            if (GameObject.FindGameObjectWithTag("Player") == null)
            {
                tmp = Instantiate(prefab, position + fixPos, Quaternion.identity);
                MainCamera.GetComponent<CameraController>().Target = tmp;
            } else
            {
                GameObject.FindGameObjectWithTag("Player").transform.position = position + fixPos;
                // The moved player takes the node it now stands on, not an index from the last floor.
                GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().currentNodeIndex = graphNodes.FindIndex(node => node.transform.position == position + fixPos);
            }
        }

        if (prefab.tag == "Enemy")
        {
            tmp = Instantiate(prefab, position + fixPos, Quaternion.identity);
            EnemiesList.Add(tmp);
        }
        if (prefab.tag == "NPC")
        {
            // NPCs are added to EnemiesList as well, so GenerateFloors destroys them together with
            // the enemies.
            tmp = Instantiate(prefab, position + fixPos, Quaternion.identity);
            EnemiesList.Add(tmp);
        }
    }
    /// <summary>
    /// Parents the object under the given transform and records it in list, which ClearEnviroment
    /// later destroys and empties.
    /// </summary>
    GameObject CreateSingle(Vector3Int position,  GameObject prefab, Transform parent, List<GameObject> list, Vector3 fixPos)
    {
        var obj = Instantiate(prefab, new Vector3(position.x, position.y, position.z) + fixPos, Quaternion.identity);
        obj.transform.parent = parent;
        list.Add(obj);
        return obj;
    }

    public void ClearEnviroment(List<GameObject> list)
    {
        foreach (var item in list)
        {
            Destroy(item);
        }
        list.Clear();
    }

    public void ClearEnviroment(List<Vector3> list)
    {
        list.Clear();
    }
}
