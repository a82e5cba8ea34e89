// The three scenes as the Unity scenes would hold them, built in code: objects, components, field
// values and button wiring. Engine.Scenes runs them on SceneManager.LoadScene.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

public static class Scenes
{
    public static void Register()
    {
        Engine.Scenes[0] = StartMenu;
        Engine.Scenes[1] = Game;
        Engine.Scenes[2] = Samples;
    }

    static Transform Canvas()
    {
        Make("EventSystem", null, typeof(EventSystem));
        return Ui("Canvas", null).transform;
    }

    static void StartMenu()
    {
        var sound = Make("SoundManager", null, typeof(SoundManager)).GetComponent<SoundManager>();
        Set(sound, "musicSource", Make("Music", sound.transform, typeof(AudioSource)).GetComponent<AudioSource>());
        Set(sound, "effectSource", Make("Effects", sound.transform, typeof(AudioSource)).GetComponent<AudioSource>());
        var canvas = Canvas();
        var menu = Make("StartMenu", canvas, typeof(StartMenu)).GetComponent<StartMenu>();
        menu.ConfirmSound = Assets.Clip("Confirm");
        menu.CancleSound = Assets.Clip("Cancel");
        menu.BGM = Assets.Clip("Menu");
        Button("Start", canvas, menu.StartGame);
        Button("Exit", canvas, menu.ExitGame);
        var settings = Panel("SettingsPanel", canvas, false);
        Button("Settings", canvas, () => { settings.SetActive(true); menu.OpenMenu(); });
        VolumeSliders(settings.transform);
        Button("Close", settings.transform, () => { settings.SetActive(false); menu.CloseMenu(); });
        menu.FadePanel = Panel("FadePanel", canvas, true).GetComponent<Image>();
    }

    static void Game()
    {
        var camera = Make("Main Camera", null, typeof(Camera), typeof(CameraController));
        camera.tag = "MainCamera";
        var cameraController = camera.GetComponent<CameraController>();
        Set(cameraController, "TargetDisTop", 12f);
        Set(cameraController, "TargetDisBackward", -8f);

        var dungeon = Make("Dougeon", null, typeof(DougeonVisualizer), typeof(WaypointGraph));
        dungeon.tag = "dougeon visualizer";
        var visualizer = dungeon.GetComponent<DougeonVisualizer>();
        visualizer.MainCamera = camera;
        visualizer.waypointGraph = dungeon.GetComponent<WaypointGraph>();
        Set(visualizer, "EnemTypes", new List<GameObject>(Assets.Enemies));
        Set(visualizer, "Floor", Assets.Floor);
        Set(visualizer, "Wall", Assets.Wall);
        Set(visualizer, "Obstcales", Assets.Obstacle);
        Set(visualizer, "Exit", Assets.Exit);
        Set(visualizer, "Node", Assets.Node);
        Set(visualizer, "Player", Assets.Player);
        Set(visualizer, "Enemy", Assets.Enemies[1]);
        Set(visualizer, "NPC", Assets.NPC);
        Set(visualizer, "Enviroment", Make("Enviroment", dungeon.transform).transform);
        Set(visualizer, "Character", Make("Character", dungeon.transform).transform);

        var level = Make("LevelGenerate", null, typeof(LevelGenerate)).GetComponent<LevelGenerate>();
        Set(level, "dougeonVisualizer", visualizer);
        level.ObstacleAmount = 4;
        level.TotalFloors = 5;
        level.EnemyAmount = 3;

        var canvas = Canvas();
        var gun = Make("GunSystem", canvas, typeof(GunSystem)).GetComponent<GunSystem>();
        gun.MainWeapon = Assets.Pistol;
        gun.SubWeapon = Assets.Rifle;
        gun.GunIcon = Ui("GunIcon", canvas, typeof(Image)).GetComponent<Image>();
        gun.GunName = Text("GunName", canvas);
        gun.ClipState = Ui("ClipState", canvas, typeof(HorizontalLayoutGroup)).transform;
        gun.BulletIcon = Assets.BulletIcon;
        gun.BulletsHold = 30;
        gun.BulletDamage = 1;

        var ui = Make("UserInterface", canvas, typeof(UserInterface)).GetComponent<UserInterface>();
        Set(ui, "InitalEXPLimit", 100f);
        ui.ConfirmSound = Assets.Clip("Confirm");
        ui.CancleSound = Assets.Clip("Cancel");
        ui.PlayerDied = Assets.Clip("PlayerDied");
        ui.Victory = Assets.Clip("Victory");
        ui.BGMs = new[] { Assets.Clip("Map"), Assets.Clip("Battle1"), Assets.Clip("Battle2") };
        ui.HealthBar = Slider("HealthBar", canvas, 100, 100);
        ui.HealthFill = Ui("HealthFill", ui.HealthBar.transform, typeof(Image)).GetComponent<Image>();
        ui.HealthText = Text("HealthText", canvas);
        ui.EXPBar = Slider("EXPBar", canvas, 100, 0);
        ui.EXPText = Text("EXPText", canvas);
        ui.CurrentFloor = Text("CurrentFloor", canvas);
        ui.CurrentLevel = Text("CurrentLevel", canvas);
        ui.EnemyLeft = Text("EnemyLeft", canvas);
        ui.BarBackground = Ui("LevelBar", canvas, typeof(HorizontalLayoutGroup)).transform;
        ui.LevelPrefab = Assets.LevelIndicator;
        Button("Settings", canvas, ui.OpenSettingMenu);
        Button("Switch", canvas, gun.SwitchCurrentWeapon);

        ui.MapBackground = Panel("Map", canvas, true);
        var mainMap = Ui("MainMap", ui.MapBackground.transform, typeof(HorizontalLayoutGroup));
        mainMap.GetComponent<HorizontalLayoutGroup>().spacing = 200;
        var map = Make("MapManager", ui.MapBackground.transform, typeof(MapManager)).GetComponent<MapManager>();
        map.mapVertical = Assets.Column;
        map.MainMap = mainMap.transform;
        map.MapLength = 5;
        map.MapComplex = 4;
        Button("New Map", ui.MapBackground.transform, map.StartGenerate);

        ui.SettingMenu = Panel("SettingMenu", canvas, false);
        VolumeSliders(ui.SettingMenu.transform);
        Button("Resume", ui.SettingMenu.transform, () => { ui.SettingMenu.SetActive(false); ui.CloseMenu(); });
        Button("Restart", ui.SettingMenu.transform, ui.RestartGame);
        Button("Main Menu", ui.SettingMenu.transform, ui.ReturnMainMenu);

        ui.ReminderMenu = Panel("Reminder", canvas, false);
        Button("Next Floor", ui.ReminderMenu.transform, () =>
        {
            ui.ReminderMenu.SetActive(false);
            ui.MapBackground.SetActive(true);
            level.CheckWin();
        });
        Button("Stay", ui.ReminderMenu.transform, () => { ui.ReminderMenu.SetActive(false); ui.CloseMenu(); });

        ui.TradeMenu = Panel("TradeMenu", canvas, false);
        Button("Power Up", ui.TradeMenu.transform, ui.PowerUp);
        Button("Clip Up", ui.TradeMenu.transform, ui.ClipUp);
        Button("Double Shot", ui.TradeMenu.transform, ui.DoubleShot);
        Button("Penetrating", ui.TradeMenu.transform, ui.PenetratingBullet);
        Button("Leave", ui.TradeMenu.transform, () => { ui.TradeMenu.SetActive(false); ui.CloseMenu(); });

        ui.EndPage = Panel("EndPage", canvas, false);
        ui.WinPage = Panel("WinPage", canvas, false);
        foreach (var page in new[] { ui.EndPage, ui.WinPage })
        {
            Button("Restart", page.transform, ui.RestartGame);
            Button("Main Menu", page.transform, ui.ReturnMainMenu);
        }
        ui.FadePanel = Panel("FadePanel", canvas, true).GetComponent<Image>();
    }

    static void Samples()
    {
        var canvas = Canvas();
        var digits = Ui("Digits", canvas, typeof(TMP_InputField)).GetComponent<TMP_InputField>();
        digits.inputValidator = ScriptableObject.CreateInstance<TMP_DigitValidator>();
        var phone = Ui("Phone", canvas, typeof(TMP_InputField)).GetComponent<TMP_InputField>();
        phone.inputValidator = ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>();
        var sample = Make("DropdownSample", canvas, typeof(DropdownSample)).GetComponent<DropdownSample>();
        foreach (var (name, value) in new[] { ("Dropdown", 0), ("Placeholder Dropdown", -1) })
        {
            var dropdown = Ui(name, canvas, typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();
            dropdown.options.AddRange(new[] { new TMP_Dropdown.OptionData("A"), new TMP_Dropdown.OptionData("B"), new TMP_Dropdown.OptionData("C") });
            dropdown.value = value;
            Set(sample, value < 0 ? "dropdownWithPlaceholder" : "dropdownWithoutPlaceholder", dropdown);
        }
        Set(sample, "text", Text("Result", canvas));
        Button("Show Selection", canvas, sample.OnButtonClick);
    }
}
