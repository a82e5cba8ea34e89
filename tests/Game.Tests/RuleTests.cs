/*
 * Exercises game rules through the static Play helpers. Each test calls Start or Enter, drives the
 * scene with scripted input strings passed to Run, and asserts on scene objects, UI text and the
 * sound lines Run returns. The class holds no fields, and Cell is its only helper of its own.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// Rounding x and z keeps small float drift from splitting one grid cell into two keys. Height
    /// is dropped, so objects stacked at one spot share a cell.
    /// </summary>
    static (int, int) Cell(Transform t) => (Mathf.RoundToInt(t.position.x), Mathf.RoundToInt(t.position.z));

    [Fact]
    public void RandomWalksStepOnTheGridAndEveryFloorEdgeIsWalled()
    {
        Start();
        var walk = RandomWalkAlgorithm.SimpleRandomWalk(Vector3Int.zero, 10);
        Assert.Contains(Vector3Int.zero, walk);
        Assert.InRange(walk.Count, 2, 11);
        // Walk points lie on a 3-unit grid in the y = 0 plane; with length 10 the test accepts 2
        // to 11 points, the origin among them.
        Assert.All(walk, p => Assert.True(p.x % 3 == 0 && p.z % 3 == 0 && p.y == 0));
        Enter("Battle");
        var floors = All<Transform>().Where(t => t.name == "Floor(Clone)").Select(Cell).ToHashSet();
        var walls = All<Transform>().Where(t => t.name == "Wall(Clone)").Select(Cell).ToHashSet();
        var steps = new[] { (3, 0), (-3, 0), (0, 3), (0, -3) };
        Assert.Empty(floors.Intersect(walls));
        // Each of a floor cell's four 3-unit neighbours must be floor or wall, so no floor edge
        // opens onto bare space.
        Assert.All(floors, f => Assert.All(steps, s => Assert.True(floors.Contains((f.Item1 + s.Item1, f.Item2 + s.Item2)) || walls.Contains((f.Item1 + s.Item1, f.Item2 + s.Item2)))));
        // This is the converse check: every wall must border at least one floor cell.
        Assert.All(walls, w => Assert.Contains(steps, s => floors.Contains((w.Item1 + s.Item1, w.Item2 + s.Item2))));
    }

    [Fact]
    public void ExpCarriesOverIntoLevelsAndTradesNeedEnoughOfThem()
    {
        Enter("Resource", 3);
        var ui = UserInterface.instance;
        ui.UpdateEXPBar(30);
        ui.UpdateEXPBar(30);
        Assert.Equal(("60 / 100", "0"), (ui.EXPText.text, ui.CurrentLevel.text));
        // Gains of 20 and 50 bring the total from 60 to 130, which is one level and 30 left over;
        // the next 270 makes 300, three more levels with nothing left.
        ui.UpdateEXPBar(20);
        ui.UpdateEXPBar(50);
        Assert.Equal(("30 / 100", "1"), (ui.EXPText.text, ui.CurrentLevel.text));
        ui.UpdateEXPBar(270);
        Assert.Equal(("0 / 100", "4"), (ui.EXPText.text, ui.CurrentLevel.text));
        // This reaches level 9 with 30 exp. Double Shot is then refused but stays listed. The four
        // Clip Up clicks spend eight levels, leave exp at 30 and raise the clip size to 14.
        ui.UpdateEXPBar(530);
        Touch("NPC");
        Assert.Contains("sound Cancel", Run("click Double Shot"));
        Assert.False(GunSystem.instance.DoubleShoot);
        Assert.Contains("Double Shot", Run("show"));
        Run("click Clip Up", "click Clip Up", "click Clip Up", "click Clip Up");
        Assert.Equal((14, "1", "30 / 100"), (GunSystem.instance.ClipSize, ui.CurrentLevel.text, ui.EXPText.text));
    }

    [Fact]
    public void HealthIsCappedAndTheBarTurnsRedOnlyBelowHalf()
    {
        Enter("Battle");
        ThePlayer.TakeDamage(10);
        // At 90, a 50 heal is capped at 100.
        ThePlayer.Heal(50);
        Assert.Equal(100, Health(ThePlayer));
        ThePlayer.TakeDamage(50);
        // At exactly 50 the bar is still green; at 49 it turns red, so red starts strictly below
        // half.
        Assert.Equal(Color.green, UserInterface.instance.HealthFill.color);
        ThePlayer.TakeDamage(1);
        Assert.Equal(Color.red, UserInterface.instance.HealthFill.color);
        Assert.False(ThePlayer.isDead);
    }

    [Fact]
    public void AnEmptyClipStopsFiringAndAReloadWithFewSpareRoundsLoadsThemAll()
    {
        Enter("Battle");
        Arena(All<Enemy>()[0].gameObject, -50);
        var output = Run("aim 1000 1010", "hold Mouse0 5");
        Assert.Equal(10, Count(output, "sound Shoot"));
        // The text reads "in clip / held". Five seconds of firing gives exactly 10 shots, then the
        // empty clip stops firing.
        Assert.Equal("0 / 30", GunSystem.instance.GunName.text);
        GunSystem.instance.BulletsHold = 5;
        Run("press R");
        Assert.Equal("5 / 0", GunSystem.instance.GunName.text);
        GunSystem.instance.BulletsHold = 3;
        Run("press R");
        Assert.Equal("8 / 0", GunSystem.instance.GunName.text);
        GunSystem.instance.BulletsHold = 5;
        Run("press R");
        // 5 spare rounds all load, then 3 more make 8. With a 10-round clip, the last reload needs
        // only 2 of 5, so 3 stay held.
        Assert.Equal("10 / 3", GunSystem.instance.GunName.text);
    }

    [Fact]
    public void BulletsStopAtTheFirstEnemyOrAnObstacleUnlessPenetratingAndExpireAtTheirRangeEitherWay()
    {
        Enter("Battle");
        var enemies = All<EnemyAI>();
        // Zero speeds keep both enemies where the test places them.
        foreach (var ai in enemies) ai.initalSpeed = ai.moveSpeed = ai.AttackRange = 0;
        Arena(enemies[0].gameObject, 4);
        enemies[1].transform.position = new Vector3(1000, 0, 1008);
        Run("aim 0 1000", "hold Mouse0 0.35", "wait 0.5");
        Assert.Single(All<Bullet>());
        Run("wait 0.6");
        // The one bullet is still flying at about 0.5 s and gone by about 1.1 s, so it expires
        // without hitting anything.
        Assert.Empty(All<Bullet>());
        // Zero damage keeps both in-line enemies alive across volleys, so hit sounds can be
        // counted per shot.
        GunSystem.instance.BulletDamage = 0;
        Run("aim 1000 1020");
        string Volley() => Run("hold Mouse0 1", "wait 0.5");
        var output = Volley();
        Assert.Equal(Count(output, "sound Shoot"), Count(output, "sound EnemyHit"));
        GunSystem.instance.Penetrating = true;
        output = Volley();
        // With penetration each shot hits both enemies, doubling the hit count; the obstacle
        // placed next blocks every hit even so.
        Assert.Equal(2 * Count(output, "sound Shoot"), Count(output, "sound EnemyHit"));
        Object.Instantiate(Assets.Obstacle, new Vector3(1000, 0, 1002.5f), Quaternion.identity);
        output = Volley();
        Assert.Contains("sound Shoot", output);
        Assert.DoesNotContain("sound EnemyHit", output);
    }

    [Fact]
    public void TheCameraZoomSnapsBackWithinItsLimits()
    {
        Enter("Battle");
        float Height() => One<CameraController>().transform.position.y;
        float Back() => One<CameraController>().transform.position.z - ThePlayer.transform.position.z;
        Run("scroll 9");
        // Scroll 9 reads height 21, beyond the 20 seen next.
        Assert.Equal(21, Height(), 3);
        Run("scroll 5");
        // Further scrolling settles at height 20, 15 behind the player; scrolling the other way
        // settles at 5 and 3 behind.
        Assert.Equal((20f, -15f), (Height(), Back()));
        Run("scroll -16", "scroll -1");
        Assert.Equal((5f, -3f), (Height(), Back()));
    }

    [Fact]
    public void StagesLinkByIndexAndEachOfTheLongerSidesExtrasLinksOnce()
    {
        Start();
        List<LevelButton> Column(int count) => Enumerable.Range(0, count).Select(_ => Object.Instantiate(Assets.StageButton).GetComponent<LevelButton>()).ToList();
        var here = Object.Instantiate(Assets.Column).GetComponent<MapVertical>();
        var next = Column(4);
        here.StageButtons = Column(2);
        here.LinkToNext(next);
        // Button i's first link is next[i], and across both buttons the four next stages are each
        // linked once.
        Assert.Equal(new[] { next[0], next[1] }, here.StageButtons.Select(b => b.NextStages[0]));
        Assert.Equal(next, here.StageButtons.SelectMany(b => b.NextStages).OrderBy(next.IndexOf));
        next = Column(1);
        here.StageButtons = Column(3);
        here.LinkToNext(next);
        // When the next column is shorter, every button links only to its one stage.
        Assert.All(here.StageButtons, b => Assert.Equal(new[] { next[0] }, b.NextStages));
        var stage = here.StageButtons[0];
        // Type codes 1, 2 and 3 set both the button colour and its title.
        foreach (var (type, color, title) in new[] { (1, Color.red, "Battle"), (2, Color.green, "Resource"), (3, Color.black, "Boss") })
        {
            stage.InitalStage(type);
            Assert.Equal((color, title), (stage.GetComponent<Image>().color, stage.Title.text));
        }
    }

    [Fact]
    public void AnEnemyHiddenByAnObstacleFollowsALinkedRouteToThePlayersNode()
    {
        Enter("Battle");
        var nodes = One<WaypointGraph>().graphNodes;
        foreach (var node in nodes)
            Assert.All(node.GetComponent<LinkedNodes>().linkedNodes, i =>
            {
                // Links join nodes 3 units apart and always run both ways.
                Assert.Equal(3, Vector3.Distance(node.transform.position, nodes[i].transform.position), 3);
                Assert.Contains(node.GetComponent<LinkedNodes>().index, nodes[i].GetComponent<LinkedNodes>().linkedNodes);
            });
        var enemy = All<EnemyAI>()[0];
        var middle = (enemy.transform.position + ThePlayer.transform.position) / 2;
        Object.Instantiate(Assets.Obstacle, middle, Quaternion.identity);
        Run("wait 0.3");
        var path = enemy.currentPath;
        Assert.Equal(ThePlayer.currentNodeIndex, path.Last());
        // The obstacle sits midway between enemy and player; the route must end at the player's
        // node and step only along links.
        for (int i = 1; i < path.Count; i++) Assert.Contains(path[i], nodes[path[i - 1]].GetComponent<LinkedNodes>().linkedNodes);
        LevelGenerate.instance.NextLevel(1);
        // After NextLevel the player stands exactly on its current node in the new graph.
        Assert.True(ThePlayer.transform.position == One<WaypointGraph>().graphNodes[ThePlayer.currentNodeIndex].transform.position);
    }

    [Fact]
    public void ThePhoneFieldFormatsAsItGoesAndIgnoresWhatDoesNotFit()
    {
        Start();
        Run("load 2");
        Assert.Contains("Phone: (123) ", Run("type Phone 123"));
        // The stray x is ignored and digits keep formatting in place.
        Assert.Contains("Phone: (123) 456-", Run("type Phone x456"));
        // Only 7890 fits; the trailing 123 is dropped.
        Assert.Contains("Phone: (123) 456-7890", Run("type Phone 7890123"));
    }
}
