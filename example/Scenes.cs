using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds each scene in code in place of the scene file: the objects, their components and the
/// inspector values the scripts read. The art is placeholder: blank objects with the parts the
/// scripts look up. Prefabs sit under an inactive root that survives scene loads.
/// </summary>
static class Scenes
{
    static GameObject prefabs, wheel, tireSmoke, crashEffect, rewardText, straightTile, cornerTile;

    const float Tile = 10.5f;

    public static void Register()
    {
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        Object.DontDestroyOnLoad(prefabs);

        wheel = Node(prefabs, "Wheel");
        tireSmoke = Node(prefabs, "TireSmoke");
        tireSmoke.AddComponent<ParticleSystem>();
        crashEffect = Node(prefabs, "CrashEffect");
        crashEffect.AddComponent<ParticleSystem>();
        rewardText = Node(prefabs, "RewardText");
        rewardText.AddComponent<Text>().text = "+1";

        // A straight tile: a road one tile wide between two walls.
        straightTile = Node(prefabs, "StraightTile");
        Box(straightTile, "Wall", new Vector3(-Tile / 2, 1f, 0f), new Vector3(0.5f, 2f, Tile));
        Box(straightTile, "Wall", new Vector3(Tile / 2, 1f, 0f), new Vector3(0.5f, 2f, Tile));

        // A left corner: entered along +z, left along -x; walls on the far and the right side.
        cornerTile = Node(prefabs, "LeftCornerTile");
        Box(cornerTile, "Corner", new Vector3(0f, 1f, 0f), new Vector3(Tile, 2f, Tile)).isTrigger = true;
        Box(cornerTile, "Wall", new Vector3(0f, 1f, Tile / 2), new Vector3(Tile + 0.5f, 2f, 0.5f));
        Box(cornerTile, "Wall", new Vector3(Tile / 2, 1f, 0f), new Vector3(0.5f, 2f, Tile + 0.5f));

        Car("Car0_Hatch", Drivetrain.FrontWheel, 4f, 20f, 2f, 30f);
        Car("Car1_Coupe", Drivetrain.RearWheel, 5f, 24f, 2.5f, 35f);
        Car("Car2_Sedan", Drivetrain.AllWheel, 4.5f, 22f, 3f, 30f);
        Car("Car3_Muscle", Drivetrain.RearWheel, 6f, 28f, 2.2f, 40f);
        Car("Car4_Rally", Drivetrain.AllWheel, 5.5f, 26f, 3.5f, 35f);
        Car("Car5_Super", Drivetrain.RearWheel, 7f, 32f, 3f, 45f);

        Engine.AddScene("MainMenu", MainMenu);
        Engine.AddScene("LevelSelection", LevelSelection);
        Engine.AddScene("GamePlay", GamePlay);
        Engine.AddScene("DriftStage", DriftStage);
    }

    static GameObject Node(GameObject parent, string name)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        return g;
    }

    static BoxCollider Box(GameObject parent, string tag, Vector3 center, Vector3 size)
    {
        GameObject g = Node(parent, tag);
        g.tag = tag;
        g.transform.localPosition = center;
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    // A CarInfo asset under "CarsData/", with a body that has the four wheel holders and two skidmarks.
    static void Car(string name, Drivetrain drivetrain, float acceleration, float topSpeed, float grip, float steerAngle)
    {
        GameObject body = Node(prefabs, "CarBody_" + name);
        foreach (string holder in new[] { "FLWheel", "FRWheel", "RLWheel", "RRWheel" })
            Node(body, holder).transform.localPosition = new Vector3(holder[1] == 'L' ? -0.5f : 0.5f, 0f, holder[0] == 'F' ? 0.8f : -0.8f);
        for (int side = -1; side <= 1; side += 2)
        {
            GameObject skid = Node(body, "Skidmark");
            skid.transform.localPosition = new Vector3(side * 0.5f, 0f, -0.8f);
            skid.AddComponent<MeshFilter>();
            skid.AddComponent<Skidmark>();
        }
        CarInfo info = ScriptableObject.CreateInstance<CarInfo>();
        info.name = name;
        info.carBody = body;
        info.wheelPrefab = wheel;
        info.drivetrain = drivetrain;
        info.acceleration = acceleration;
        info.topSpeed = topSpeed;
        info.grip = grip;
        info.steerAngle = steerAngle;
        Resources.Add("CarsData/" + name, info);
    }

    // A UI object; a leading '-' hides it. Names ending in Text, Slider or Image get that part.
    static GameObject Ui(GameObject parent, string name, params string[] children)
    {
        GameObject g = Node(parent, name.TrimStart('-'));
        if (g.name.EndsWith("Text")) g.AddComponent<Text>();
        if (g.name.EndsWith("Slider")) g.AddComponent<Slider>();
        if (g.name.EndsWith("Image")) g.AddComponent<RawImage>();
        foreach (string child in children) Ui(g, child);
        if (name.StartsWith("-")) g.SetActive(false);
        return g;
    }

    static GameObject Find(GameObject root, string name)
    {
        if (root.name == name) return root;
        for (int i = 0; i < root.transform.childCount; i++)
        {
            GameObject found = Find(root.transform.GetChild(i).gameObject, name);
            if (found != null) return found;
        }
        return null;
    }

    // The inspector: each unset public field takes the object under root that has its name.
    static T Wire<T>(T script, params GameObject[] roots) where T : Component
    {
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
            foreach (GameObject root in roots)
            {
                GameObject g = f.GetValue(script) == null ? Find(root, f.Name) : null;
                if (g == null) continue;
                if (f.FieldType == typeof(GameObject)) f.SetValue(script, g);
                else if (typeof(Component).IsAssignableFrom(f.FieldType))
                    f.SetValue(script, typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(f.FieldType).Invoke(g, null));
            }
        return script;
    }

    static T Add<T>(string name) where T : Component { return Node(null, name).AddComponent<T>(); }

    static GameObject Sounds(params string[] names)
    {
        GameObject sounds = Node(null, "Sounds");
        foreach (string n in names) Node(sounds, n).AddComponent<AudioSource>();
        return sounds;
    }

    static GameObject MainCamera(Vector3 position)
    {
        GameObject cam = Node(null, "Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        cam.AddComponent<AudioListener>();
        cam.transform.position = position;
        cam.transform.LookAt(Vector3.zero);
        return cam;
    }

    static void Common(bool rewardedVideos)
    {
        Add<EventManager>("EventManager");
        if (rewardedVideos) Add<RewardedVideoManager>("RewardedVideoManager");
    }

    static void MainMenu()
    {
        Common(true);
        // The showroom: a swipe turns the pivot, a drag orbits the camera, the light drifts about.
        GameObject pivot = Node(null, "CameraPivot");
        pivot.AddComponent<RotateCamera_Mobile>();
        GameObject cam = MainCamera(new Vector3(0f, 3f, -8f));
        cam.transform.SetParent(pivot.transform, true);
        cam.AddComponent<RotateCamera>().speed = 5f;
        Add<SmoothRandomPosition>("ShowroomLight").transform.position = new Vector3(0f, 5f, 0f);

        GameObject canvas = Node(null, "Canvas");
        Ui(canvas, "highScore", "highscoreText");
        Ui(canvas, "currencyText");
        Ui(canvas, "stats", "accelSlider", "topSpeedSlider", "gripSlider", "fwdIcon", "rwdIcon");
        foreach (string n in new[] { "carPriceText", "-lockImg", "startBtn", "-buyBtn", "-rewardBtn", "quitBtn", "removeAdBtn", "-genderDialog" }) Ui(canvas, n);
        Ui(canvas, "-confirmLayer", "confirmText");
        Ui(canvas, "-rewardVideoLayer", "rewardText", "watchRewardBtn", "closeRewardPanelBtn");
        foreach (string n in new[] { "-notEnoughLayer", "-noVideoAvailable", "-loadingScreen" }) Ui(canvas, n);
        Ui(canvas, "-exitLayer", "exitPanelImage");

        MainMenu menu = Wire(Add<MainMenu>("MainMenu"), canvas);
        menu.prices = new[] { 0, 2500, 3000, 4000, 5000, 8000 };
        menu.exitpanelTexture = new Texture[6];
        for (int i = 0; i < 6; i++) menu.exitpanelTexture[i] = new Texture { name = "offer car " + i };
        menu.btnSound = new AudioClip();
        Wire(Add<MainMenuManager>("MainMenuManager"), canvas).btnSound = menu.btnSound;
    }

    static void DriftStage()
    {
        Common(true);
        TrackGenerator track = Add<TrackGenerator>("Track");
        track.straight = new[] { straightTile };
        track.leftCorner = cornerTile;
        track.tileSize = Tile;
        track.minRowLength = 3;
        track.maxRowLength = 6;

        GameObject canvas = Node(null, "Canvas");
        GameObject window = Ui(canvas, "gameWindow", "TouchArea", "driftScoreText", "cornersPassedText", "-countDownText", "coinText",
            "helpText", "-offerButton", "rewardTextPos", "removeAdsButton");
        window.transform.Find("offerButton").gameObject.AddComponent<Animator>();
        Ui(window, "-freRun", "freeRunSlider");
        Ui(canvas, "-gameOverWindow", "highscoreText", "distanceScoreText", "coinScoreText", "-newBestText", "-doubleCoinsButton");
        foreach (string n in new[] { "-noVideoDialog", "-pausePanel", "-rateUsPanel", "-offerDialog" }) Ui(canvas, n);
        GameObject revive = Ui(canvas, "-revivePanel", "reviveTimeText", "revivePanelSlider");
        Text distance = Ui(window, "distanceText").GetComponent<Text>();

        GameObject player = Node(null, "PlayerCar");
        player.transform.position = new Vector3(0f, 0.5f, 0f);
        player.AddComponent<Rigidbody>().isKinematic = true;
        player.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 2f);
        CarController_Mobile car = player.AddComponent<CarController_Mobile>();
        car.track = track;
        car.speed = 15f;
        car.tireParticles = tireSmoke;
        car.distance = distance;

        ChaseCamera chase = MainCamera(new Vector3(0f, 4f, -5f)).AddComponent<ChaseCamera>();
        chase.target = player.transform;

        GameManager gm = Add<GameManager>("GameManager");
        gm.cam = chase;
        gm.cont = car;
        gm.crashEffect = crashEffect;
        gm.rewardText = rewardText;
        Wire(gm, canvas, Sounds("btnSource", "carSource", "explosionSource", "driftSource", "coinPickUp"));
        gm.freeRunSlider.maxValue = 10f;
        gm.freeRunSlider.value = 10f;

        ReviveScript script = Wire(revive.AddComponent<ReviveScript>(), revive);
        script.controller_Mobile = car;
        script.gameOverPanel = gm.gameOverWindow;
        script.revivePanelSlider.maxValue = 5f;
    }

    static void LevelSelection()
    {
        Common(false);
        MainCamera(new Vector3(0f, 1f, -10f));
        GameObject canvas = Node(null, "Canvas");
        GameObject panel = Ui(canvas, "levelPanel1");
        foreach (string n in new[] { "-loading", "-unlockVideo", "-levelLocked" }) Ui(canvas, n);

        LevelSelectionController select = Add<LevelSelectionController>("LevelSelection");
        select.audioSourceComponent = select.gameObject.AddComponent<AudioSource>();
        // Level buttons named by their number: a highlight image first, then the lock.
        select.lockImg = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            GameObject button = Node(panel, (i + 1).ToString());
            Node(button, "Highlight").AddComponent<Image>().enabled = false;
            select.lockImg[i] = Node(button, "Lock");
        }
        select.levelImage = new GameObject[8];
        for (int i = 0; i < 8; i++) select.levelImage[i] = Ui(canvas, "-levelImage" + (i + 1));
        Wire(select, canvas);
    }

    static void GamePlay()
    {
        Common(false);
        GameObject player = Node(null, "playerCar");
        GameObject cam = MainCamera(new Vector3(0f, 3f, -6f));
        cam.name = "carCam";
        cam.transform.SetParent(player.transform, true);

        GameObject canvas = Node(null, "Canvas");
        GameObject ui = Ui(canvas, "main_UI", "car_controls", "carArrow", "timeText");
        GameObject timer = Ui(ui, "-timeObj");
        timer.AddComponent<Text>();
        Ui(canvas, "-objDialog", "dialogText").AddComponent<Animator>();
        Ui(canvas, "-levelCompletePanel", "nextBtn");
        Ui(canvas, "-skipPanel", "-rewardedVidText", "closeSkipBtn", "rewardedVideo");
        foreach (string n in new[] { "-pausePanel", "-levelFailPanel", "-rateUsPanel" }) Ui(canvas, n);

        LevelManager lm = Add<LevelManager>("LevelManager");
        lm.levels = new GameObject[10];
        lm.startingPositions = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            lm.levels[i] = Node(null, "Level" + (i + 1));
            lm.levels[i].SetActive(false);
            lm.startingPositions[i] = Node(null, "Start" + (i + 1));
            lm.startingPositions[i].transform.position = new Vector3(10f + i * 100f, 0f, 0f);
        }
        GamePlayManager gpm = Wire(Add<GamePlayManager>("GamePlayManager"), canvas, Sounds("btnSource", "fireSound", "gpSound"));
        gpm.playerCar = player;
        gpm.carCam = cam;
        gpm.listener = cam.GetComponent<AudioListener>();
        gpm.lm = lm;
        lm.gpm = gpm;
        timer.AddComponent<LevelTime>().gpm = gpm;
    }
}
