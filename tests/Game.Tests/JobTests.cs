/*
 * Plays each job of the game through the host as a player would: a test starts a fresh run with
 * Play.Start or Play.Enter, drives it with typed commands through Play.Run, then checks the
 * printed lines (such as "sound Confirm"), UI state reached by name or through the game's instance
 * fields, and the engine's scene, time and objects. Several waits land just before or just after
 * one of the game's delays, so changing those delays breaks these tests.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>One short test a job of JOBS.md, through the host's scenes and commands.</summary>
public class JobTests
{
    [Fact]
    public void J1_StartFadesToBlackAndLoadsTheGameAtThreeSecondsWithTheMusicStopped()
    {
        Start();
        Assert.Contains("sound Confirm", Run("click Start"));
        Run("wait 2.1");
        // After 2.1 seconds the fade must already be full black; 0.8 seconds more brings the clock
        // to 2.9 with the scene still 0.
        Assert.Equal(Color.black, Named("FadePanel").GetComponent<Image>().color);
        Run("wait 0.8");
        Assert.Equal(0, Engine.Scene);
        while (Engine.Scene == 0) Engine.Frame();
        // The loop above steps one frame at a time until the scene changes, so Time.time here
        // marks the load to within a frame, and it must lie in [3, 3.1).
        Assert.False(Music.isPlaying);
        Assert.True(Time.time >= 3 && Time.time < 3.1f);
    }

    [Fact]
    public void J1_SettingsOpensAndClosesWithSoundsAndExitQuitsAfterItsFade()
    {
        Start();
        Assert.Contains("sound Cancel", Run("click Settings"));
        Assert.True(Named("SettingsPanel").activeSelf);
        Assert.Contains("sound Confirm", Run("click Close"));
        Assert.False(Named("SettingsPanel").activeSelf);
        Run("click Exit", "wait 2.1");
        Assert.True(Named("FadePanel").activeSelf);
        Assert.Equal(Color.black, Named("FadePanel").GetComponent<Image>().color);
        // At 2.1 seconds the fade is black but the game has not quit; one more second must make
        // "quit" the last printed line.
        Assert.False(Engine.Quitting);
        Assert.EndsWith("quit", Run("wait 1").Trim());
    }

    [Fact]
    public void J2_VolumeSlidersSetListenerMusicAndEffects()
    {
        Start();
        Run("click Settings", "wait 0.1");
        // The defaults are 1 for the listener and 0.8 for both sources; the Master, Music and SFX
        // sliders then set each one exactly.
        Assert.Equal((1f, 0.8f, 0.8f), (AudioListener.volume, Music.volume, Effects.volume));
        Run("slide Master 0.3", "slide Music 0.2", "slide SFX 0.1");
        Assert.Equal((0.3f, 0.2f, 0.1f), (AudioListener.volume, Music.volume, Effects.volume));
    }

    [Fact]
    public void J3_TheMapHasLinkedColumnsEndingInTheBossAndOnlyTheFirstOpen()
    {
        Start();
        Run("click Start", "wait 4");
        var columns = One<MapManager>().VMaps.Select(c => c.GetComponent<MapVertical>().StageButtons).ToList();
        // Five columns: the first four hold one to three stages of type 1 or 2, the last a single
        // stage of type 3.
        Assert.Equal(5, columns.Count);
        Assert.All(columns.Take(4), c => Assert.InRange(c.Count, 1, 3));
        Assert.All(columns.Take(4).SelectMany(c => c), b => Assert.Contains(b.StageType, new[] { 1, 2 }));
        Assert.Equal(3, Assert.Single(columns[4]).StageType);
        for (int i = 0; i < 4; i++)
        {
            // Each button has one child under LineStart for each of its next stages.
            Assert.All(columns[i], b => Assert.Equal(b.NextStages.Count, b.LineStart.childCount));
            // The links out of column i, taken as a set, must equal column i+1: every stage there
            // is reached and no link skips a column.
            Assert.Equal(columns[i + 1].ToHashSet(), columns[i].SelectMany(b => b.NextStages).ToHashSet());
        }
        Assert.All(columns.SelectMany(c => c), b => Assert.Equal(columns[0].Contains(b), b.GetComponent<Button>().interactable));
        Assert.Equal(5, UserInterface.instance.BarBackground.childCount);
        Assert.Equal("Map", Music.clip.name);
        Run("click New Map", "wait 0.2");
        // New Map destroys the old buttons, so a kept reference compares equal to null through
        // Object's operator, and five fresh columns take their place.
        Assert.True(columns[0][0] == null);
        Assert.Equal(5, One<MapManager>().VMaps.Count(c => c != null));
    }

    [Fact]
    public void J4_EnteringABattleStageBuildsItsFloor()
    {
        Start();
        Run("click Start", "wait 4");
        // The first open battle stage, kept so its column and links can be checked after entering.
        var stage = All<LevelButton>().First(b => b.GetComponent<Button>().interactable && b.StageType == 1);
        var column = stage.parent.StageButtons;
        Run("click Battle", "wait 0.1");
        // Entering opens the chosen stage's next stages and closes every stage in its own column.
        Assert.All(stage.NextStages, b => Assert.True(b.GetComponent<Button>().interactable));
        Assert.All(column, b => Assert.False(b.GetComponent<Button>().interactable));
        Assert.Equal(Color.red, UserInterface.instance.BarBackground.GetChild(0).GetComponent<Image>().color);
        Assert.False(UserInterface.instance.MapBackground.activeSelf);
        Assert.Equal("Battle Stage", UserInterface.instance.CurrentFloor.text);
        Assert.StartsWith("Battle", Music.clip.name);
        // The floor must be built: cloned walls, an active exit, a non-empty waypoint graph, the
        // camera on the player, and three enemies both counted and present.
        Assert.Contains(All<Transform>(), t => t.name == "Wall(Clone)");
        Assert.True(LevelGenerate.instance.finalStep.activeInHierarchy);
        Assert.NotEmpty(One<WaypointGraph>().graphNodes);
        Assert.Same(ThePlayer.gameObject, One<CameraController>().Target);
        Assert.Equal(3, LevelGenerate.instance.EnemyCounter);
        Assert.Equal(3, All<Enemy>().Count);
    }

    [Fact]
    public void J4_ResourceFloorHasATraderAndBossFloorAHiddenExitAndTheBoss()
    {
        // A resource floor holds one trader, no enemies and an empty waypoint graph.
        Enter("Resource", 3);
        Assert.Single(All<NPC>());
        Assert.Empty(All<Enemy>());
        Assert.Empty(One<WaypointGraph>().graphNodes);
        // NextLevel(3) builds the boss floor directly: its exit starts hidden, and it holds five
        // enemies, exactly one of them the boss.
        LevelGenerate.instance.NextLevel(3);
        Run("wait 0.1");
        Assert.False(LevelGenerate.instance.finalStep.activeSelf);
        Assert.Equal(5, All<Enemy>().Count);
        Assert.Single(All<EnemyAI>(), e => e.isBoss);
        Assert.Equal("Boss Battle", UserInterface.instance.CurrentFloor.text);
    }

    [Fact]
    public void J5_KeysMoveTheMouseAimsSpaceDashesAndTheCameraFollows()
    {
        Enter("Battle");
        var start = ThePlayer.transform.position;
        Run("hold W+D 1");
        // W and D held for one second must move the player 5 units along x and 5 along z, to
        // within 0.01.
        Assert.True(Vector3.Distance(start + new Vector3(5, 0, 5), ThePlayer.transform.position) < 0.01f);
        Run("wait 0.05");
        var camera = One<CameraController>().transform.position - ThePlayer.transform.position;
        // The camera settles 12 above and 8 behind the player.
        Assert.True(Vector3.Distance(new Vector3(0, 12, -8), camera) < 0.01f);
        // Aiming at x 1000 on the player's own z puts the point due east, so the player must face
        // exactly Vector3.right.
        Run("aim 1000 " + ThePlayer.transform.position.z, "wait 0.05");
        Assert.True(Vector3.right == ThePlayer.transform.forward);
        var before = ThePlayer.transform.position;
        Run("press Space");
        // The trail shows during a dash, is off within 0.3 seconds, and the dash carries the
        // player more than one unit east.
        Assert.True(ThePlayer.GetComponent<TrailRenderer>().emitting);
        Run("wait 0.3");
        Assert.False(ThePlayer.GetComponent<TrailRenderer>().emitting);
        Assert.True(ThePlayer.transform.position.x - before.x > 1);
        before = ThePlayer.transform.position;
        Run("wait 1", "hold Mouse0+Space 0.3");
        Assert.True(ThePlayer.transform.position.x - before.x > 1);
        Run("scroll 1", "wait 0.05");
        // One scroll step raises the camera from 12 to 13, compared to three decimal places.
        Assert.Equal(13, One<CameraController>().transform.position.y, 3);
    }

    [Fact]
    public void J6_Mouse0FiresAtTheGunsRateAndABulletHurtsTheEnemyOnItsLine()
    {
        Enter("Battle");
        var enemy = Arena(All<Enemy>()[0].gameObject).GetComponent<Enemy>();
        // One second of fire at the enemy 6 units north gives three shots: the clip of 10 falls to
        // 7 with 30 in reserve, so the text reads "7 / 30" and three clip icons are hidden.
        var output = Shoot(enemy.transform.position, 1);
        Assert.Equal(3, Count(output, "sound Shoot"));
        Assert.Equal("7 / 30", GunSystem.instance.GunName.text);
        Assert.Equal(3, Children(GunSystem.instance.ClipState).Count(i => !i.activeSelf));
        Assert.True(Health(enemy) < 3);
        Assert.Contains("sound EnemyHit", output);
        GunSystem.instance.DoubleShoot = true;
        // Aiming south, away from the enemy, keeps the bullets alive; after a 1.5-second pause, a
        // 0.3-second hold with double shot on must leave exactly two bullets aimed at enemies.
        Run("aim 1000 900", "wait 1.5", "hold Mouse0 0.3");
        Assert.Equal(2, All<Bullet>().Count(b => b.TargetTag == "Enemy"));
    }

    [Fact]
    public void J7_ReloadRefillsTheClipAndASpoilHealsAndSupplies()
    {
        Enter("Battle");
        Shoot(ThePlayer.transform.position + Vector3.forward, 1);
        Assert.Contains("sound Reload", Run("press R"));
        // Reloading after three shots moves 3 rounds from the reserve: the clip is back at 10 and
        // the reserve drops from 30 to 27.
        Assert.Equal("10 / 27", GunSystem.instance.GunName.text);
        Assert.All(Children(GunSystem.instance.ClipState), i => Assert.True(i.activeSelf));
        ThePlayer.TakeDamage(30);
        var enemy = All<Enemy>()[0];
        enemy.TakeDamage(10);
        var spoil = Assert.Single(All<Spoil>());
        Assert.Equal(enemy.transform.position, spoil.transform.position);
        ThePlayer.transform.position = spoil.transform.position;
        Run("wait 0.05");
        // One frame on the spoil raises health from 70 to 90 and the reserve from 27 to 37, and
        // destroys the spoil.
        Assert.Equal(90, Health(ThePlayer));
        Assert.Equal("10 / 37", GunSystem.instance.GunName.text);
        Assert.True(spoil == null);
    }

    [Fact]
    public void J8_SwitchSwapsTheGunsAndTheNewOneFiresAtOnce()
    {
        Enter("Battle");
        Run("press Mouse0");
        // Right after a pistol shot, Switch makes the rifle current, and the rifle must fire on
        // the very next press.
        Run("click Switch");
        Assert.Equal("Rifle", GunSystem.instance.CurrentWeapon.GunName);
        Assert.Equal("Pistol", GunSystem.instance.SubWeapon.GunName);
        Assert.Contains("sound Shoot", Run("press Mouse0"));
    }

    [Fact]
    public void J9_EnemiesChaseAndStabSpitDashOrSummon()
    {
        Enter("Battle");
        foreach (var e in All<Enemy>()) Object.Destroy(e.gameObject);
        var stabber = Arena(Assets.Enemies[1]);
        Run("wait 0.5");
        // The stabber must move south toward the player, then stab and hurt within the next 1.5
        // seconds.
        Assert.True(stabber.transform.position.z < 1005);
        var output = Run("wait 1.5");
        Assert.Contains("sound Stab", output);
        Assert.Contains("sound Hurt", output);
        Object.Destroy(stabber);
        var spitter = Arena(Assets.Enemies[2]);
        Assert.Contains("sound Spit", Run("wait 0.1"));
        Assert.Contains(All<Bullet>(), b => b.TargetTag == "Player");
        Object.Destroy(spitter);
        var dasher = Arena(Assets.Enemies[3], 4);
        Run("wait 0.1");
        Assert.True(dasher.GetComponent<TrailRenderer>().emitting);
        Object.Destroy(dasher);
        // A stabber set to type 3 by reflection must add a second EnemyAI within 0.1 seconds.
        var summoner = Build.Set(Arena(Assets.Enemies[1], 1).GetComponent<EnemyAI>(), "EnemyType", 3);
        Run("wait 0.1");
        Assert.Equal(2, All<EnemyAI>().Count);
        foreach (var e in All<Enemy>()) Object.Destroy(e.gameObject);
        var boss = Arena(Assets.Enemies[0]).GetComponent<EnemyAI>();
        // Over 8 seconds the boss never stabs, and its type stays between 1 and 3.
        output = Run("wait 8");
        Assert.DoesNotContain("sound Stab", output);
        Assert.InRange((int)Build.Get(boss, "EnemyType"), 1, 3);
    }

    [Fact]
    public void J10_AHitShowsTheEffectAndDeathHappensOnceThenTheBodyGoes()
    {
        Enter("Battle");
        var enemy = Arena(All<Enemy>()[0].gameObject).GetComponent<Enemy>();
        GunSystem.instance.BulletDamage = 3;
        // At 3 damage per bullet, 1.2 seconds of fire must hit more than once but make the death
        // cry only once.
        var output = Shoot(enemy.transform.position, 1.2f);
        Assert.True(Count(output, "sound EnemyHit") > 1);
        Assert.Contains(All<Transform>(), t => t.name == "HitEffect(Clone)");
        Assert.Equal(1, Count(output, "sound Cry"));
        // The kill gives 30 experience while the counter still reads 3; half a second later the
        // body is gone and the enemies-left label reads 2.
        Assert.Equal("30 / 100", UserInterface.instance.EXPText.text);
        Assert.Equal(3, LevelGenerate.instance.EnemyCounter);
        Run("wait 0.5");
        Assert.True(enemy == null);
        Assert.Equal("2", UserInterface.instance.EnemyLeft.text);
        LevelGenerate.instance.NextLevel(3);
        Run("wait 0.1");
        All<EnemyAI>().Single(e => e.isBoss).GetComponent<Enemy>().TakeDamage(100);
        Assert.True(LevelGenerate.instance.finalStep.activeSelf);
    }

    [Fact]
    public void J11_ThePlayerIsHurtHealedAndKilledThenRestartAndMainMenuWork()
    {
        Enter("Battle");
        ThePlayer.TakeDamage(60);
        // 60 damage leaves 40 of 100, shown as text, slider value and a red fill; healing 30 gives
        // 70 with a green fill.
        Assert.Equal(("40 / 100", 40f, Color.red), (UserInterface.instance.HealthText.text, UserInterface.instance.HealthBar.value, UserInterface.instance.HealthFill.color));
        ThePlayer.Heal(30);
        Assert.Equal(("70 / 100", Color.green), (UserInterface.instance.HealthText.text, UserInterface.instance.HealthFill.color));
        ThePlayer.TakeDamage(100);
        // A fatal hit stops the music and shows the end page; the body then ignores movement keys
        // and is gone after 3 seconds.
        Assert.False(Music.isPlaying);
        Assert.True(UserInterface.instance.EndPage.activeSelf);
        var place = ThePlayer.transform.position;
        Run("hold W 1");
        Assert.True(place == ThePlayer.transform.position);
        Run("wait 3");
        Assert.True(ThePlayer == null);
        // Restart reloads scene 1; after a stage opens, Main Menu on a second death prints the
        // load of scene 0.
        Run("click Restart", "wait 4");
        Assert.Equal(1, Engine.Scene);
        OpenStage();
        ThePlayer.TakeDamage(100);
        Assert.Contains("scene 0", Run("click Main Menu"));
    }

    [Fact]
    public void J12_TheExitPausesAndAsksThenNextFloorLeadsOnToTheWinPage()
    {
        Start();
        Run("click Start", "wait 4");
        // Plays all five columns; on the last the boss is killed first so that the exit appears.
        for (int floor = 0; floor < 5; floor++)
        {
            OpenStage();
            if (floor == 4) All<EnemyAI>().Single(e => e.isBoss).GetComponent<Enemy>().TakeDamage(100);
            Touch("Steps");
            // Touching the exit pauses time at scale 0 and shows the reminder; on the first floor
            // Stay resumes, and a step 10 north off the exit lets it be touched again.
            Assert.Equal((0f, true), (Time.timeScale, UserInterface.instance.ReminderMenu.activeSelf));
            if (floor == 0)
            {
                Run("click Stay");
                Assert.Equal((1f, false), (Time.timeScale, UserInterface.instance.ReminderMenu.activeSelf));
                ThePlayer.transform.position += new Vector3(0, 0, 10);
                Run("wait 0.1");
                Touch("Steps");
            }
            // Next Floor returns to the map; only after the fifth floor does it also show the win
            // page and play the victory sound.
            var output = Run("click Next Floor");
            Assert.True(UserInterface.instance.MapBackground.activeSelf);
            Assert.Equal(floor == 4, UserInterface.instance.WinPage.activeSelf);
            Assert.Equal(floor == 4, output.Contains("sound Victory"));
        }
    }

    [Fact]
    public void J13_TheTraderSellsUpgradesForLevels()
    {
        Enter("Resource", 3);
        Touch("NPC");
        Assert.Equal((0f, true), (Time.timeScale, UserInterface.instance.TradeMenu.activeSelf));
        // With no levels, the purchase is refused with the cancel sound and the damage stays 1.
        Assert.Contains("sound Cancel", Run("click Power Up"));
        Assert.Equal(1, GunSystem.instance.BulletDamage);
        // 2400 experience pays for Power Up and Clip Up and leaves 20 levels; Double Shot and
        // Penetrating then bring it to 0, and Double Shot drops off the shown list.
        UserInterface.instance.UpdateEXPBar(2400);
        Run("click Power Up", "click Clip Up");
        Assert.Equal((2, 11, "20"), (GunSystem.instance.BulletDamage, GunSystem.instance.ClipSize, UserInterface.instance.CurrentLevel.text));
        Assert.Contains("sound Confirm", Run("click Double Shot", "click Penetrating"));
        Assert.True(GunSystem.instance.DoubleShoot && GunSystem.instance.Penetrating);
        Assert.Equal("0", UserInterface.instance.CurrentLevel.text);
        Assert.DoesNotContain("Double Shot", Run("show"));
        Run("click Leave");
        Assert.Equal((1f, false), (Time.timeScale, UserInterface.instance.TradeMenu.activeSelf));
        // Once the trader is left, four seconds of fire and a reload print no error, and all 11
        // icons of the larger clip come back.
        Assert.DoesNotContain("error:", Run("hold Mouse0 4", "press R"));
        Assert.Equal(11, Children(GunSystem.instance.ClipState).Count(i => i.activeSelf));
    }

    [Fact]
    public void J14_SettingsPausesAndResumesRestartsOrGoesBackToTheMenu()
    {
        Enter("Battle");
        Run("click Settings");
        Assert.Equal((0f, true), (Time.timeScale, UserInterface.instance.SettingMenu.activeSelf));
        Run("click Resume");
        Assert.Equal((1f, false), (Time.timeScale, UserInterface.instance.SettingMenu.activeSelf));
        // Restart reloads scene 1 with no player until a stage is opened; Main Menu then returns
        // to scene 0 with the menu music.
        Run("click Settings", "click Restart", "wait 4");
        Assert.Equal(1, Engine.Scene);
        Assert.True(ThePlayer == null);
        OpenStage();
        Assert.NotNull(ThePlayer);
        Run("click Settings", "click Main Menu", "wait 0.1");
        Assert.Equal(0, Engine.Scene);
        Assert.Equal("Menu", Music.clip.name);
    }

    [Fact]
    public void J15_TextMeshProSamplesValidateAndReportSelections()
    {
        Start();
        Run("load 2");
        // Scene 2 holds the TextMesh Pro samples: the digit field keeps only the digits, and the
        // phone field formats ten digits.
        Assert.Contains("Digits: 12", Run("type Digits a1 b2"));
        Assert.Contains("Phone: (123) 456-7890", Run("type Phone 1234567890"));
        Run("click Show Selection");
        // Show Selection reports an error until both dropdowns have a pick, then lists the two
        // values.
        Assert.Equal("Error: Please make a selection", Named("Result").GetComponent<TMPro.TMP_Text>().text);
        Run("pick Dropdown 1", "pick Placeholder Dropdown 2", "click Show Selection");
        Assert.Equal("Selected values:\n1 - 2", Named("Result").GetComponent<TMPro.TMP_Text>().text);
    }
}
