// The game's assets, built once as Unity's project would hold them: prefabs, two guns, and blank
// placeholder clips and sprites (no art or sound here, only names).
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Assets
{
    static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    public static GameObject Floor, Wall, Obstacle, Exit, Node, NPC, Player, PlayerBullet, EnemyBullet, HitEffect, Spoil;
    public static List<GameObject> Enemies;
    public static GameObject Column, StageButton, Line, LevelIndicator, BulletIcon;
    public static Gun Pistol, Rifle;

    public static AudioClip Clip(string name)
    {
        if (!clips.TryGetValue(name, out var clip)) clips[name] = clip = new AudioClip(name);
        return clip;
    }

    public static void Create()
    {
        clips.Clear();
        Engine.MakingAssets = true;
        Floor = Make("Floor", null);
        Wall = Solid("Wall", new Vector3(-1.5f, 0, 1.5f));
        Obstacle = Solid("Obstacle", Vector3.zero);
        Exit = Make("Exit", null);
        Exit.tag = "Steps";
        Box(Exit, new Vector3(-1.5f, 0, 1.5f), new Vector3(2, 2, 2), true);
        Node = Make("Node", null, typeof(LinkedNodes));
        Node.tag = "node";
        Node.AddComponent<SphereCollider>().isTrigger = true;
        NPC = Make("NPC", null, typeof(NPC));
        NPC.tag = "NPC";
        Box(NPC, new Vector3(0, 1, 0), new Vector3(2, 2, 2), true);
        HitEffect = Make("HitEffect", null);
        Spoil = Make("Spoil", null, typeof(Spoil));
        Set(Spoil.GetComponent<Spoil>(), "HealVaule", 20f).BulletSuppy = 10;
        var spoilCollider = Spoil.AddComponent<SphereCollider>();
        spoilCollider.isTrigger = true;
        spoilCollider.radius = 0.75f;
        PlayerBullet = Bullet("PlayerBullet", 30, 30);
        EnemyBullet = Bullet("EnemyBullet", 12, 20);
        Pistol = Gun("Pistol", 10, 0.3f);
        Rifle = Gun("Rifle", 20, 0.1f);
        Player = CreatePlayer();
        Enemies = new List<GameObject>
        {
            Enemy("Boss", 1, true, 20, 10, 100, 8),
            Enemy("Stabber", 0, false, 3, 10, 30, 2),
            Enemy("Spitter", 1, false, 3, 5, 30, 8),
            Enemy("Dasher", 2, false, 3, 10, 30, 5),
        };
        Line = Ui("Line", null, typeof(Image));
        LevelIndicator = Ui("Level", null, typeof(Image));
        BulletIcon = Ui("BulletIcon", null, typeof(Image));
        StageButton = Button("Stage", null, null).gameObject;
        var stage = StageButton.AddComponent<LevelButton>();
        stage.LineImage = Line;
        stage.Title = StageButton.GetComponentInChildren<TMP_Text>();
        stage.LineStart = Ui("LineStart", StageButton.transform).transform;
        stage.LineEnd = stage.LineStart;
        StageButton.GetComponent<Button>().onClick.AddListener(stage.EnterStage);
        Column = Ui("Column", null, typeof(MapVertical), typeof(VerticalLayoutGroup));
        Column.GetComponent<MapVertical>().StageButton = StageButton;
        Column.GetComponent<VerticalLayoutGroup>().spacing = 120;
        Engine.MakingAssets = false;
    }

    /// <summary>A wall or obstacle: tag and layer Obstacle, a box the size of a tile.</summary>
    static GameObject Solid(string name, Vector3 center)
    {
        var go = Make(name, null);
        go.tag = "Obstacle";
        go.layer = LayerMask.NameToLayer("Obstacle");
        Box(go, center, new Vector3(3, 3, 3));
        return go;
    }

    static GameObject Bullet(string name, float speed, float range)
    {
        var go = Make(name, null, typeof(Bullet), typeof(Rigidbody));
        go.GetComponent<Rigidbody>().isKinematic = true;
        var sphere = go.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = 0.2f;
        var bullet = go.GetComponent<Bullet>();
        bullet.Speed = speed;
        bullet.Range = range;
        return go;
    }

    static Gun Gun(string name, int clipSize, float invokeTime)
    {
        var gun = ScriptableObject.CreateInstance<Gun>();
        gun.name = gun.GunName = name;
        gun.ClipSize = clipSize;
        gun.GunInvokeTime = invokeTime;
        gun.BulletPrefab = PlayerBullet;
        gun.GunIcon = new Sprite(name + "Icon");
        return gun;
    }

    static GameObject CreatePlayer()
    {
        var go = Make("Player", null, typeof(Player), typeof(PlayerController), typeof(Animator), typeof(Rigidbody), typeof(TrailRenderer));
        go.tag = "Player";
        Box(go, new Vector3(0, 1, 0), new Vector3(1, 2, 1));
        Set(go.GetComponent<Player>(), "InitialHealth", 100f).TakeHitSound = Clip("Hurt");
        var controller = go.GetComponent<PlayerController>();
        controller.ShootSound = Clip("Shoot");
        controller.ReloadSound = Clip("Reload");
        controller.initalSpeed = 5;
        var muzzle = Make("Muzzle", go.transform, typeof(MuzzleFlash));
        muzzle.transform.localPosition = new Vector3(0, 1, 1);
        controller.Muzzle = muzzle.transform;
        var flash = muzzle.GetComponent<MuzzleFlash>();
        flash.FlashMuzzle = Make("Flash", muzzle.transform, typeof(SpriteRenderer));
        flash.FlashSprites = new[] { new Sprite("Flash1"), new Sprite("Flash2") };
        flash.SpriteRenderers = new[] { flash.FlashMuzzle.GetComponent<SpriteRenderer>() };
        flash.flashTime = 0.05f;
        return go;
    }

    static GameObject Enemy(string name, int type, bool boss, float health, float attack, float exp, float range)
    {
        var go = Make(name, null, typeof(Enemy), typeof(EnemyAI), typeof(Animator), typeof(Rigidbody), typeof(TrailRenderer));
        go.tag = "Enemy";
        Box(go, new Vector3(0, 1, 0), new Vector3(1.5f, 2, 1.5f));
        var enemy = go.GetComponent<Enemy>();
        enemy.StabSound = Clip("Stab");
        enemy.SpitSound = Clip("Spit");
        enemy.TakeHitSound = Clip("EnemyHit");
        enemy.CrySound = Clip("Cry");
        enemy.HitEffect = HitEffect;
        enemy.Spoils = new[] { Spoil };
        enemy.InitialHealth = health;
        enemy.Attack = attack;
        enemy.EXP = exp;
        var ai = Set(go.GetComponent<EnemyAI>(), "EnemyType", type);
        ai.isBoss = boss;
        ai.AttackRange = range;
        ai.InvokeTime = 1.5f;
        ai.initalSpeed = 1.5f;
        ai.BulletPrefab = EnemyBullet;
        ai.Muzzle = Make("Muzzle", go.transform).transform;
        ai.Muzzle.localPosition = new Vector3(0, 1, 1.2f);
        var hitBox = Make("HitBox", Make("Body", go.transform).transform, typeof(HitBox));
        Box(hitBox, new Vector3(0, 1, 1), new Vector3(1.5f, 2, 2), true);
        ai.hitBox = hitBox.GetComponent<HitBox>();
        return go;
    }
}
