/*
 * Builds each dungeon floor when a map stage is chosen. NextLevel counts the floor, updates the
 * interface, sets random-walk sizes for the stage type and calls the matching builder. Each
 * builder unions several random walks into a set of floor cells, then hands them to the visualizer
 * for floors, walls, obstacles and characters. Battle and boss floors also place waypoint nodes
 * before spawning enemies and reset EnemyCounter. Then the player's menu flag is cleared and time
 * resumes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelGenerate : MonoBehaviour
{
    [SerializeField]
    protected Vector3Int startPosition = Vector3Int.zero;
    [SerializeField]
    private int iterations = 10;
    public int walkLength = 10;
    public bool startRandomlyEachIteration = true;

    [SerializeField]
    private List<Vector3> positions = new List<Vector3>();
    Player player;

    public int ObstacleAmount;

    public int TotalFloors;
    public int FloorCounter;

    public int EnemyAmount;
    public int EnemyCounter;

    public static LevelGenerate instance;

    [SerializeField]
    private DougeonVisualizer dougeonVisualizer;

    public GameObject finalStep;

    /// <summary>
    /// Only the first instance is kept; duplicates destroy their GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            return;
        }
        Destroy(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Starts at -1, so the first NextLevel reports floor 0.
        FloorCounter = -1;
    }

    public void NextLevel(int stage)
    {

        FloorCounter++;
        UserInterface.instance.CountingLevels(FloorCounter);
        UserInterface.instance.MapBackground.SetActive(false);
        UserInterface.instance.TurnScene();
        // Stage 1 battle, 2 resource, 3 boss; other values build nothing but still advance the
        // counter and resume play.
        switch (stage)
        {
            case 1:
                {
                    iterations = 35;
                    walkLength = 35;
                    BattleLevel();
                    UserInterface.instance.CurrentFloor.text = "Battle Stage";
                    break;
                }
            case 2:
                {
                    iterations = 15;
                    walkLength = 15;
                    ResourcesLevel();
                    UserInterface.instance.CurrentFloor.text = "Resource Stage";
                    break;
                }
            case 3:
                {

                    iterations = 35;
                    walkLength = 35;
                    // Every boss walk begins at startPosition; later floors walk from random
                    // points again.
                    startRandomlyEachIteration = false;
                    BossStage();
                    startRandomlyEachIteration = true;
                    UserInterface.instance.CurrentFloor.text = "Boss Battle";
                    break;
                }
            default:
                break;
        }
        UserInterface.instance.RandomPlayMusic();
        if (player == null)
        {
            // The player is found by tag on first use and then cached.
            player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        }
        player.OnMenuOpen = false;
        // Resumes game time.
        Time.timeScale = 1;

    }

    public void CheckWin()
    {
        UserInterface.instance.WinEnd(FloorCounter);
    }
    public void ResourcesLevel()
    {
        var floorPositions = RunRandomWalk();
        dougeonVisualizer.GenerateFloors(floorPositions);
        WallGenerator.CreateWalls(floorPositions, dougeonVisualizer);
        positions = dougeonVisualizer.FloorPositionsList(floorPositions);
        // Obstacles are placed, and the returned list is what later placements use.
        positions = dougeonVisualizer.RandomPlaceSpcialObjects(positions, ObstacleAmount);
        // Resource floors get no enemies and no waypoint nodes.
        dougeonVisualizer.RandomPlaceCharacters(positions, 0, true,false);
    }

    public void BattleLevel()
    {
        var floorPositions = RunRandomWalk();
        dougeonVisualizer.GenerateFloors(floorPositions);
        WallGenerator.CreateWalls(floorPositions, dougeonVisualizer);
        positions = dougeonVisualizer.FloorPositionsList(floorPositions);
        positions = dougeonVisualizer.RandomPlaceSpcialObjects(positions, ObstacleAmount);
        // Nodes go down before enemies, because EnemyAI looks up the waypoint graph and its start
        // node when it starts.
        dougeonVisualizer.PlaceNodes(positions);
        dougeonVisualizer.RandomPlaceCharacters(positions, EnemyAmount,false,false);
        // Enemies left on this floor, equal to the number spawned.
        EnemyCounter = EnemyAmount;
    }

    public void BossStage()
    {
        var floorPositions = RunRandomWalk();
        dougeonVisualizer.GenerateFloors(floorPositions);
        WallGenerator.CreateWalls(floorPositions, dougeonVisualizer);
        positions = dougeonVisualizer.FloorPositionsList(floorPositions);
        positions = dougeonVisualizer.RandomPlaceSpcialObjects(positions, ObstacleAmount);
        // Turns finalStep off before the boss floor is filled.
        finalStep.SetActive(false);
        dougeonVisualizer.PlaceNodes(positions);
        // Fixes the boss floor at four enemies without touching EnemyAmount, which battle floors
        // use.
        var bossEnemyAmount = 4;
        dougeonVisualizer.RandomPlaceCharacters(positions, bossEnemyAmount,false,true);
        EnemyCounter = bossEnemyAmount;
    }

    protected HashSet<Vector3Int> RunRandomWalk()
    {
        var currentPosition = startPosition;
        HashSet<Vector3Int> floorPositions = new HashSet<Vector3Int>();
        for (int i = 0; i < iterations; i++)
        {
            var path = RandomWalkAlgorithm.SimpleRandomWalk(currentPosition, walkLength);
            // The set merges cells that walks revisit, so the floor holds each cell once.
            floorPositions.UnionWith(path);
            if (startRandomlyEachIteration)
                currentPosition = floorPositions.ElementAt(Random.Range(0, floorPositions.Count));
        }
        return floorPositions;
    }
}
