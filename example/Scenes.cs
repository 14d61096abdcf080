/*
 * Builds each scene in code when SceneManager asks for its build index. Each builder empties the
 * shared control and label lists, then creates GameObjects, adds the game's components and fills
 * their public fields. Every button goes into the lists with its action, and every text label goes
 * in too. Tap and Show search those lists by name, so an object's active state decides what the
 * user can reach and see. That state comes from its own flag or from an inactive parent, such as
 * the scoreboard or another car's panel.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code from its own classes with blank placeholders for art and sound,
/// and the controls a user can tap, wired as the scenes' buttons are. Build index 0 is the menu,
/// 1 to 4 the levels. The road runs along z; the player drives between x = -288 and x = -269.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// RoadX is the road's middle. LaneX puts the four lanes at -286, -281, -276 and -271. The same
    /// LaneWidth goes to each traffic CarMove, so a lane change moves a car exactly one lane over.
    /// </summary>
    const float RoadX = -278.5f, LaneWidth = 5;
    /// <summary>
    /// Names repeat across panels ("play", "fire", "buy"). Tap runs the stored action itself and
    /// uses the Button only for its active and interactable state.
    /// </summary>
    static readonly List<(string name, Button button, Action act)> controls = new List<(string, Button, Action)>();
    /// <summary>
    /// Show reads any entry that is not a Text as a TextMeshProUGUI, so only these two types may be
    /// added.
    /// </summary>
    static readonly List<Component> labels = new List<Component>();
    /// <summary>The level's analog steering slider.</summary>
    public static Slider slider;

    public static void Register()
    {
        SceneManager.Register(0, "Menu", BuildMenu);
        for (int i = 1; i <= 4; i++)
        {
            // A C# for loop shares one variable across iterations, so capturing i would give every
            // builder the value 5 once the loop ends.
            int level = i;
            SceneManager.Register(level, "Level" + level, () => BuildLevel(level));
        }
    }

    /// <summary>Runs what the scene wires to the control; says why not when it cannot be pressed.</summary>
    public static string Tap(string name)
    {
        // The truth test on the button drops entries whose button has been destroyed.
        var found = controls.FindAll(c => c.name == name && c.button);
        if (found.Count == 0) return "no control " + name;
        // With no active match, Find returns the default tuple, whose button is null. For example,
        // only car 0's weapon panel starts active, so "play" finds car 0's button.
        var control = found.Find(c => c.button.gameObject.activeInHierarchy);
        if (control.button == null) return name + " is not active";
        // This matches a real click, which a non-interactable button ignores.
        if (!control.button.interactable) return name + " is not interactable";
        control.act();
        return null;
    }

    /// <summary>The active scene's name and every active, non-empty label as name: text.</summary>
    public static string Show()
    {
        var text = new StringBuilder(SceneManager.GetActiveScene().name).AppendLine();
        foreach (Component label in labels)
        {
            string value = label is Text t ? t.text : ((TextMeshProUGUI)label).text;
            // Inactive labels are skipped, so a label like the hidden "LOADING" appears only once
            // game code activates it or its parent.
            if (label && label.gameObject.activeInHierarchy && !string.IsNullOrEmpty(value)) text.AppendLine(label.name + ": " + value);
        }
        return text.ToString();
    }

    static void BuildMenu()
    {
        // The lists are static and outlive a scene load, so without clearing them the old scene's
        // entries would pile up.
        controls.Clear();
        labels.Clear();
        slider = null;
        GameObject manager = Obj("GameManager");
        GameManager gm = manager.AddComponent<GameManager>();
        MainMenu menu = manager.AddComponent<MainMenu>();
        // The menu has no player cars, so both fields share one empty array.
        gm.cars = gm.carUIs = new GameObject[0];
        menu.aSource = manager.AddComponent<AudioSource>();
        menu.buySound = new AudioClip();
        // This one cash label is also handed to every upgrade and car shop below, so all of them
        // update the same text.
        gm.cash = menu.cash = Label("cash", null);
        gm.loading = menu.loading = Label("loading", null, "LOADING", false).gameObject;
        gm.plus1000 = Label("plus1000", null, "+1000", false).gameObject;
        gm.rewBut = Control("reward", null, gm.ShowReward).gameObject;
        Control("rate", null, gm.Rate);
        // Levels are numbered 1 to 4, matching the map buttons below.
        menu.setMap = 1;
        menu.firstMissileReloImg = Obj("missileReload").AddComponent<Image>();
        Control("missiles", null, menu.UpgradeFirstMissiles);
        Control("next", null, menu.NextCar);
        Control("prev", null, menu.PrevCar);
        Control("start", null, menu.StartGame);
        for (int level = 1; level <= 4; level++)
        {
            int map = level;
            // The level is copied to a new variable for the same reason as in Register.
            Control("map" + map, null, () => menu.SetMap(map));
            Label("hiscore" + map, null, "0").gameObject.AddComponent<ShowHiScore>().levelNmbr = map;
        }
        GameObject music = Obj("music");
        AudioSource musicSource = music.AddComponent<AudioSource>();
        music.AddComponent<PlayMusic>();
        // The lambda must exist before the button's object can take the MusicButton. It reads
        // musicToggle only when tapped, which is after the assignment below.
        MusicButton musicToggle = null;
        Button musicButton = Control("music", null, () => musicToggle.Clicked());
        musicButton.gameObject.AddComponent<Image>();
        musicToggle = musicButton.gameObject.AddComponent<MusicButton>();
        musicToggle.aSource = musicSource;
        musicToggle.on = new Sprite();
        musicToggle.off = new Sprite();
        Control("analogon", null, () => menu.SetAnalog(true));
        Control("analogoff", null, () => menu.SetAnalog(false));
        Obj("StartApp").AddComponent<StartAppBackPlugin>();

        string[] guns = { "minigun", "cannon", "turret" };
        // Each row holds one weapon's damage for each upgrade level, indexed by car.
        int[][] gunDamages = { new[] { 11, 15, 20, 26 }, new[] { 25, 32, 40, 50 }, new[] { 100, 125, 150, 200 } };
        menu.cars = new GameObject[3];
        menu.weapUIs = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Only car 0's model and panel start active, so a repeated name like "play" reaches
            // car 0 until another panel is shown.
            menu.cars[i] = Obj("car" + i, null, i == 0);
            GameObject panel = menu.weapUIs[i] = Obj("weapons" + i, null, i == 0);
            Button play = Control("play", panel, menu.Next);
            // Car i pays 200+100i, 400+200i and 800+200i for its three upgrades. For i = 1 that is
            // 300, 600 and 1000. The trailing 0 is the price at the maximum level.
            PressUpgrade gun = Upgrade(panel, guns[i], i, gm.cash, new[] { 200 + 100 * i, 400 + 200 * i, 800 + 200 * i, 0 }, gunDamages[i]);
            // The tank (car 2) has no missile upgrade. Its "damages" are the levels 0 to 3.
            PressUpgrade missile = i == 2 ? null : Upgrade(panel, i == 0 ? "firstmissile" : "secondmissile", i, gm.cash, new[] { 250, 500, 900, 0 }, new[] { 0, 1, 2, 3 });
            // Car 0 is owned from the start and gets no HasCar shop.
            if (i == 0) continue;
            HasCar shop = panel.AddComponent<HasCar>();
            shop.carNmbr = i;
            // Car 1 costs 1000 and car 2 costs 2000.
            shop.cost = 1000 * i;
            shop.cash = gm.cash;
            shop.play = play;
            shop.buy = Control("buy", panel, shop.BuyCar).gameObject;
            shop.lockki = Label("locked" + i, panel, "LOCKED").gameObject;
            shop.uppi = gun.GetComponent<Button>();
            shop.up1prize = gun.moneys[0];
            // For car 2, uppi2 and up2prize stay unset.
            if (missile == null) continue;
            shop.uppi2 = missile.GetComponent<Button>();
            shop.up2prize = missile.moneys[0];
        }
    }

    /// <summary>An upgrade button, its price label first among its children, and its bar,
    /// damage label and max marker beside it in the car's weapon panel.</summary>
    static PressUpgrade Upgrade(GameObject panel, string type, int car, Text cash, int[] moneys, int[] damages)
    {
        PressUpgrade upgrade = null;
        // This uses the same forward-declared pattern as the music toggle: the lambda reads
        // upgrade only when tapped.
        Button button = Control(type, panel, () => upgrade.Upgraded());
        upgrade = button.gameObject.AddComponent<PressUpgrade>();
        // The price label is a child of the button and starts at the first price.
        Label(type + "Price", button.gameObject, "" + moneys[0]);
        upgrade.type = type;
        upgrade.carNumb = car;
        upgrade.cash = cash;
        upgrade.moneys = moneys;
        upgrade.damages = damages;
        // The bar fills a quarter per level and starts at 0.25.
        upgrade.fills = new[] { 0.25f, 0.5f, 0.75f, 1f };
        upgrade.filli = Obj(type + "Bar", panel).AddComponent<Image>();
        upgrade.filli.fillAmount = upgrade.fills[0];
        upgrade.damaAmo = Label(type + "Damage", panel, "" + damages[0]);
        upgrade.max = Label(type + "Max", panel, "MAX", false).gameObject;
        return upgrade;
    }

    static void BuildLevel(int level)
    {
        controls.Clear();
        labels.Clear();
        GameObject manager = Obj("GameManager");
        GameManager gm = manager.AddComponent<GameManager>();
        gm.levelNumber = level;
        // Four lanes. This length also drives the lane loop below and CarMove's edge-lane test.
        gm.laneSpeeds = new[] { 40, 48, 55, 62 };
        GameObject hud = Obj("hud");
        hud.tag = "gameSprite";
        gm.scoreTMPro = Tmp("score", hud);
        gm.distanceTMPro = Tmp("distance", hud);
        gm.speedi = Tmp("speed", hud);
        // The hit score sits outside the hud, so it is not tagged gameSprite.
        gm.hitScoreTMPro = Tmp("hitScore", null);
        gm.hitScoreTMPro.gameObject.AddComponent<Animator>();
        gm.countdown = Label("countdown", Obj("countdownPanel"));
        gm.countdown.gameObject.AddComponent<Animator>();
        // The scoreboard starts inactive, which hides its labels from Show and its buttons from
        // Tap until game code activates it.
        GameObject board = gm.restartMenu = Obj("scoreboard", null, false);
        gm.goScore = Label("finalScore", board);
        gm.distFinal = Label("distanceFinal", board);
        gm.crashesFinal = Label("crashesFinal", board);
        gm.cashDist = Label("cashDistance", board);
        gm.cashCrashes = Label("cashCrashes", board);
        gm.finalCash = Label("cashEarned", board);
        gm.cash = Label("cash", board);
        gm.hiscore = Label("newHiscore", board, "NEW HIGH SCORE", false).gameObject;
        gm.plus1000 = Label("plus1000", board, "+1000", false).gameObject;
        gm.rewBut = Control("reward", board, gm.ShowReward).gameObject;
        Control("restart", board, gm.Restart);
        Control("menu", board, gm.MainMenu);
        Control("exit", board, gm.Exit);
        Control("pause", null, gm.Pause);
        Control("resume", null, gm.Resume);
        gm.loading = Label("loading", null, "LOADING", false).gameObject;
        GameObject analog = Obj("analogSlider");
        // This replaces the menu's null, so the slide command works from here on.
        slider = analog.AddComponent<Slider>();
        analog.AddComponent<AnalogSliderCheck>();

        GameObject carAudio = Obj("CARAUDIO");
        carAudio.AddComponent<AudioSource>();
        PlayCrashes crashSounds = carAudio.AddComponent<PlayCrashes>();
        // All three arrays share one single-clip array.
        crashSounds.stops = crashSounds.crashes = crashSounds.exploses = new[] { new AudioClip() };

        // Prefabs are not live: they wait under an inactive holder for Instantiate.
        GameObject prefabs = Obj("prefabs", null, false);
        GameObject blast = Obj("blast", prefabs);
        blast.AddComponent<ParticleSystem>();
        GameObject missile = Obj("missile", prefabs);
        missile.AddComponent<Rigidbody>();
        missile.AddComponent<AudioSource>();
        Box(missile, new Vector3(0.5f, 0.4f, 2), true);
        HomingMissile homing = missile.AddComponent<HomingMissile>();
        homing.missileSpeed = 150;
        homing.launch = new AudioClip();
        // CarPooler instantiates copies of these prefabs in Awake, so the arrays and the spark and
        // explosion fields must be set before its Awake runs.
        CarPooler pooler = Obj("CarPooler").AddComponent<CarPooler>();
        pooler.civilianCars = new[] { TrafficCar(prefabs, "civilian", 100) };
        pooler.militaryCars = new[] { TrafficCar(prefabs, "military", 250) };
        pooler.spark = Obj("spark", prefabs);
        pooler.spark.AddComponent<ParticleEmitter>();
        pooler.spark.AddComponent<SparksControl>();
        pooler.explosion = Obj("explosion", prefabs);
        pooler.explosion.AddComponent<ParticleSystem>();

        gm.spawnersGO = Obj("spawners");
        gm.spawners = gm.spawnersGO.AddComponent<CarSpawnRate>();
        // CarSpawnRate keeps the lanes 150 ahead of the player along z.
        gm.spawners.dist = 150;
        for (int i = 0; i < gm.laneSpeeds.Length; i++)
        {
            GameObject lane = Obj("lane" + i, gm.spawnersGO);
            lane.transform.position = new Vector3(LaneX(i), 0, 0);
            lane.AddComponent<MeshRenderer>();
            lane.AddComponent<SpawnCar>().laneNmbr = i;
        }
        gm.teleportGO = Obj("teleport");
        // The teleport trigger sits 20 behind the start line. Its 60-wide box covers all four
        // lanes, which span 15 units around RoadX.
        gm.teleportGO.transform.position = new Vector3(RoadX, 0, -20);
        gm.teleportGO.AddComponent<Teleport>().dist = -20;
        Box(gm.teleportGO, new Vector3(60, 20, 2), true);
        // Each road part's ShiftRoad trigger lies across its start, low enough that missiles fly over it.
        RoadManager road = Obj("road").AddComponent<RoadManager>();
        road.partLength = 200;
        road.roadParts = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            road.roadParts[i] = Obj("road" + i).transform;
            // The parts sit at z 0, 200 and 400. RoadManager moves the rearmost part forward by
            // 200 × 3 = 600, so part 0 goes from 0 to 600.
            road.roadParts[i].position = new Vector3(RoadX, -1, 200 * i);
            GameObject shift = Obj("shift" + i, road.roadParts[i].gameObject);
            shift.transform.localPosition = new Vector3(0, 0, -100);
            Box(shift, new Vector3(60, 2, 1), true);
            shift.AddComponent<ShiftRoad>().roadNmbr = i;
        }

        gm.cars = new GameObject[3];
        gm.carUIs = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            PlayerCar(gm, i, missile, blast);
        }
    }

    /// <summary>
    /// Lane 0 gives -278.5 - 7.5 = -286. Lane 3 gives -286 + 15 = -271.
    /// </summary>
    static float LaneX(int lane) => RoadX - 7.5f + LaneWidth * lane;

    /// <summary>A traffic car prefab: CarMove and MoveForward on the root, the layer 9 collider on a child.</summary>
    static GameObject TrafficCar(GameObject prefabs, string name, int health)
    {
        GameObject car = Obj(name, prefabs);
        // The tag equals the prefab name, "civilian" or "military".
        car.tag = name;
        car.AddComponent<Rigidbody>().mass = 1000;
        car.AddComponent<MoveForward>();
        CarMove move = car.AddComponent<CarMove>();
        move.health = health;
        move.laneWidth = LaneWidth;
        GameObject body = Obj("body", car);
        // The mask 1 << 9 given to FireGuns selects this layer.
        body.layer = 9;
        body.AddComponent<MeshCollider>().size = new Vector3(2, 2.4f, 4.5f);
        return car;
    }

    /// <summary>Player car i (0 minigun, 1 mg, 2 tank cannon with five shields), inactive until
    /// chosen, with its camera and its own buttons.</summary>
    static void PlayerCar(GameManager gm, int i, GameObject missile, GameObject blast)
    {
        // The car stays inactive until game code activates the chosen one.
        GameObject car = gm.cars[i] = Obj("player" + i, null, false);
        car.layer = 8;
        car.transform.position = new Vector3(RoadX, 0, 0);
        // A solid box, unlike the triggers around it, so the car collides with traffic.
        Box(car, new Vector3(2, 1.5f, 4.5f), false);
        car.AddComponent<Rigidbody>().mass = 1000;
        car.AddComponent<AudioSource>();
        MovePlayer move = car.AddComponent<MovePlayer>();
        move.rotateSpeed = 20;
        move.screeches = new[] { new AudioClip() };
        GameObject body = Obj("body", car);
        RotateCar rotate = body.AddComponent<RotateCar>();
        rotate.smoothRot = 5;
        // RotateCar and CamereFollow start disabled until game code turns them on.
        rotate.enabled = false;
        GameObject cam = Obj("camera", car);
        CameraSlide slide = cam.AddComponent<CameraSlide>();
        slide.camStart = Obj("camStart", car).transform;
        // The start view is 30 up and 60 back. The play view below is 10 up and 25 back.
        slide.camStart.localPosition = new Vector3(0, 30, -60);
        slide.camPlay = Obj("camPlay", car).transform;
        slide.camPlay.localPosition = new Vector3(0, 10, -25);
        slide.smoothPos = 2;
        CamereFollow follow = cam.AddComponent<CamereFollow>();
        follow.player = car.transform;
        follow.smoothFollow = 5;
        follow.smoothLook = 5;
        follow.enabled = false;

        GameObject ui = gm.carUIs[i] = Obj("ui" + i, null, false);
        ui.tag = "gameSprite";
        FireGuns guns = car.AddComponent<FireGuns>();
        // Car index 0, 1 and 2 is cast to the Gun value with the same number.
        guns.curGun = (FireGuns.Gun)i;
        guns.firePlace = Obj("firePlace", car).transform;
        guns.firePlace.localPosition = new Vector3(0, 0, 2.5f);
        guns.aSource = guns.firePlace.gameObject.AddComponent<AudioSource>();
        guns.muzzle = guns.firePlace.gameObject.AddComponent<ParticleSystem>();
        guns.minigunAnim = guns.cannonAnim = body.AddComponent<Animator>();
        guns.mgShot = guns.turretShot = new AudioClip();
        // This matches the layer of the traffic car bodies.
        guns.maski = 1 << 9;
        guns.tankExp = blast;
        guns.tankPow = 3000;
        guns.minigunImg = Obj("heat", ui).AddComponent<Image>();
        Button fire = Control("fire", ui, () => guns.SetButton(true));
        // "release" shares fire's button, so it can be tapped only while "fire" can. Tapping
        // "fire" holds the trigger and tapping "release" lets go.
        controls.Add(("release", fire, () => guns.SetButton(false)));
        FireRocket rockets = car.AddComponent<FireRocket>();
        rockets.rocket = missile;
        rockets.rocketPlace = Obj("rocketPlace", car).transform;
        rockets.rocketPlace.localPosition = new Vector3(0, 1, 4.5f);
        rockets.rocketImg = Obj("rocketFill", ui).AddComponent<Image>();
        rockets.rocketImgBG = Obj("rocketWait", ui, false);
        rockets.rocketBtn = Control("rocket", ui, rockets.Fire);
        // Both rocket buttons fire the same way.
        rockets.rocketBtnBig = Control("rocketbig", ui, rockets.Fire);
        Control("increload", ui, rockets.IncreaseReload);
        // These three are the buttons that AdjustButSize scales.
        ui.AddComponent<AdjustButSize>().buttons = new[] { fire.transform, rockets.rocketBtn.transform, rockets.rocketBtnBig.transform };

        DetectCollisons crash = car.AddComponent<DetectCollisons>();
        crash.force = 3000;
        crash.cf = follow;
        crash.rc = rotate;
        crash.impactEffect = blast;
        crash.particles = new[] { Obj("flame0", car), Obj("flame1", car) };
        crash.smoke = Obj("smoke", car, false);
        crash.isTank = i == 2;
        crash.tankPow = 3000;
        crash.turretDama = 100;
        // Only the tank gets shields, five of them. The other cars get an empty array.
        crash.shields = new GameObject[i == 2 ? 5 : 0];
        for (int s = 0; s < crash.shields.Length; s++)
        {
            crash.shields[s] = Obj("shield" + s, car);
        }
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        // The object is parented before SetActive, so its activity follows an inactive parent.
        if (parent != null) g.transform.parent = parent.transform;
        g.SetActive(active);
        return g;
    }

    static void Box(GameObject g, Vector3 size, bool trigger)
    {
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
    }

    static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        Text label = Obj(name, parent, active).AddComponent<Text>();
        label.text = text;
        // Every label is listed, even when inactive. Show filters by active state when it prints.
        labels.Add(label);
        return label;
    }

    static TextMeshProUGUI Tmp(string name, GameObject parent)
    {
        TextMeshProUGUI label = Obj(name, parent).AddComponent<TextMeshProUGUI>();
        labels.Add(label);
        return label;
    }

    static Button Control(string name, GameObject parent, Action act)
    {
        Button button = Obj(name, parent).AddComponent<Button>();
        // Duplicate names are allowed. Tap picks the first active one.
        controls.Add((name, button, act));
        return button;
    }
}
