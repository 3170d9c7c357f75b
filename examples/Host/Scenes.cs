// The host's scenes, built as a scene file would wire them: the game's real classes, their fields and
// UI events, with blank placeholder art. 0 menu, 1 garage, 2 drive, 3 tutorial garage.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// Builds every scene in code. Each builder creates its objects fresh, and scenes 1 and 3 share one
/// garage builder that differs only in its tutorial flag.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Box puts parts on layer 8 and the floor on layer 9. GameController's masks are shifted from
    /// these numbers: 1 &lt;&lt; 8 is 256 and 1 &lt;&lt; 9 is 512.
    /// </summary>
    public const int DetailsLayer = 8, FloorLayer = 9;

    /// <summary>The garage's MissionController.difficulty.</summary>
    public static int Difficulty = 1;

    public static void Register()
    {
        EngineLoop.RegisterScene(0, Menu);
        // Lambdas let the two garage scenes pass their flag. The call happens on every load, so
        // each load rebuilds the scene.
        EngineLoop.RegisterScene(1, () => Garage(false));
        EngineLoop.RegisterScene(2, Drive);
        EngineLoop.RegisterScene(3, () => Garage(true));
        GameObject capture = EngineLoop.Prefab("TransparentCaptureHelper");
        capture.AddComponent<CaptureHelper>();
        // Registered under the same name as the prefab, so a Resources lookup by that name finds
        // the object carrying CaptureHelper.
        Resources.Register("TransparentCaptureHelper", capture);
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // Parenting keeps the local transform. Callers that set transform.position afterward are
        // placing objects in world coordinates. Objects created inactive are not found by
        // GameObject.Find, so Commands.Find cannot reach them.
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component =>
        Obj(name, parent, active).AddComponent<T>();

    /// <summary>
    /// Every call makes a new material, so no two objects share one, and a texture offset set on
    /// one image shows only on that image.
    /// </summary>
    static Material Mat(string name) => new Material { name = name };

    /// <summary>A blank box: a mesh, a material and, on a layer, a box collider.</summary>
    static GameObject Box(string name, Vector3 position, Vector3 size, int layer, Transform parent = null)
    {
        GameObject go = Obj(name, parent);
        go.transform.position = position;
        go.layer = layer;
        // The mesh holds no geometry. Only the collider size gives the box an extent, and its
        // center stays at zero.
        go.AddComponent<MeshFilter>().sharedMesh = new Mesh(name);
        go.AddComponent<MeshRenderer>().sharedMaterial = Mat(name);
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    static Text Localized(string name, Transform parent, string key)
    {
        Text t = Add<Text>(name, parent);
        // The text stays empty; only the localization key is set on a TextLocalizator.
        t.gameObject.AddComponent<TextLocalizator>().key = key;
        return t;
    }

    static Button Button(string name, Transform parent, Action onClick)
    {
        Button b = Add<Button>(name, parent);
        // The action is wrapped in a lambda, so method groups such as loader.LoadDrive can be
        // passed as the click handler.
        b.onClick.AddListener(() => onClick());
        return b;
    }

    static GameObject Camera(string name, Vector3 position, Vector3 lookAt)
    {
        GameObject go = Obj(name);
        go.transform.position = position;
        // LookAt sets the rotation once, from the position assigned just before.
        go.transform.LookAt(lookAt);
        go.AddComponent<Camera>();
        return go;
    }

    static ItemPlace Place(string name, Transform parent, Vector3 position, int itemId, ItemPlace.PlaceType type)
    {
        ItemPlace place = Add<ItemPlace>(name, parent);
        // The world position is set after parenting, so the place sits at the given point whatever
        // its parent is.
        place.transform.position = position;
        place.itemId = itemId;
        place.placeType = type;
        return place;
    }

    static T Part<T>(string name, ItemPlace place, string itemName, Item.InstrumentType tool, bool connected, AudioClip take, AudioClip put) where T : Item
    {
        // The part is a 0.8 by 0.4 by 0.8 box on the details layer, at its place's position. It
        // takes the place's itemId, so it matches every place with the same id. place.item links
        // the place back to the part. myLastPlace is left unset here; callers set it where they
        // need it.
        T item = Box(name, place.transform.position, new Vector3(0.8f, 0.4f, 0.8f), DetailsLayer).AddComponent<T>();
        item.itemId = place.itemId;
        item.itemName = itemName;
        item.instrumentType = tool;
        item.isConnected = connected;
        item.soundTake = take;
        item.soundPut = put;
        place.item = item;
        return item;
    }

    static void DeveloperConsole()
    {
        GameObject canvas = Obj("ConsoleCanvas");
        DeveloperConsole console = Add<DeveloperConsole>("DevConsole", canvas.transform);
        // The console window starts inactive. Text committed in the input field goes to
        // SendConsoleText through onEndEdit.
        console.console = Obj("ConsoleWindow", console.transform, false);
        console.consoleText = Label("ConsoleLog", console.console.transform);
        console.inputField = Add<InputField>("ConsoleInput", console.console.transform);
        console.inputField.onEndEdit.AddListener(console.SendConsoleText);
    }

    static Texture2D[] Cursors() =>
        Enum.GetNames(typeof(CursorController.CursorType)).Select(n => new Texture2D(32, 32) { name = "Cursor" + n }).ToArray();

    static void Menu()
    {
        Camera("MainCamera", new Vector3(0, 1, -10), Vector3.zero);
        Add<SteamworksClient>("SteamworksClient");
        DeveloperConsole();
        Transform canvas = Obj("Canvas").transform;
        Localized("TitleText", canvas, "_TITLE");
        Localized("PlayText", canvas, "_PLAY");

        SceneLoader loader = Add<SceneLoader>("SceneLoader", canvas);
        loader.loadScreen = Obj("LoadScreen", canvas, false);
        loader.loadingProcess = Add<Image>("LoadingBar", loader.loadScreen.transform);
        // The load screen starts hidden with an empty progress bar.
        loader.loadingProcess.fillAmount = 0;
        Button("DriveButton", canvas, loader.LoadDrive);

        RateAs rate = Add<RateAs>("RatePanel", canvas);
        rate.starsOn = new GameObject[5];
        rate.starsOff = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // A C# for loop shares one i across all iterations. Capturing i directly would make
            // every star rate i + 1 as evaluated after the loop, which is 6. The copy n gives the
            // stars ratings 1 to 5.
            int n = i + 1;
            // Lit stars start inactive and unlit stars start active, so the panel opens showing no
            // rating.
            rate.starsOn[i] = Add<Image>("StarOn" + n, rate.transform, false).gameObject;
            rate.starsOff[i] = Add<Image>("StarOff" + n, rate.transform).gameObject;
            Button("Star" + n, rate.transform, () => rate.RateAsButton(n));
        }
        Button("RateButton", canvas, () => rate.gameObject.SetActive(true));
        Button("CloseRateButton", rate.transform, () => rate.gameObject.SetActive(false));

        Image borders = Add<Image>("Borders", canvas);
        // Each UI image gets its own material, which is the object handed to BordersOffset and
        // whose offset Show reports.
        borders.material = Mat("BordersMat");
        borders.gameObject.AddComponent<BordersOffset>().mat = borders.material;
        Image background = Add<Image>("ScrollBackground", canvas);
        background.material = Mat("ScrollMat");
        background.gameObject.AddComponent<ScrollUI>().speed = 0.1f;

        GameObject world = EngineLoop.Prefab("World");
        world.AddComponent<MeshRenderer>().sharedMaterial = Mat("World");
        // The World prefab is handed to InitWorld instead of being placed in the scene directly.
        Add<InitWorld>("WorldInit").world = world;
    }

    static void Drive()
    {
        // This one profile is shared by both cameras' PostProcessingBehaviour and by SpeedView, so
        // every camera reports the same aberration and motion blur values.
        PostProcessingProfile profile = new PostProcessingProfile { name = "DriveProfile" };
        GameObject mainCamera = Camera("MainCamera", new Vector3(0, 2, -6), Vector3.zero);
        mainCamera.AddComponent<PostProcessingBehaviour>().profile = profile;

        RCC_CarControllerV3 car = Add<RCC_CarControllerV3>("PlayerCar");
        DriveController drive = Add<DriveController>("DriveController");
        // Both car bodies start inactive under the car.
        drive.cars = new[] { Obj("CarBody0", car.transform, false), Obj("CarBody1", car.transform, false) };
        SpeedView speedView = mainCamera.AddComponent<SpeedView>();
        speedView.rcc = car;
        speedView.cam = mainCamera.GetComponent<Camera>();
        speedView.profile = profile;

        Transform canvas = Obj("Canvas").transform;
        drive.pauseWindow = Obj("PauseWindow", canvas, false);
        // Resume and the canvas's own pause button both call TogglePause.
        Button("ResumeButton", drive.pauseWindow.transform, drive.TogglePause);
        Button("MenuButton", drive.pauseWindow.transform, drive.Menu);
        Button("QuitButton", drive.pauseWindow.transform, drive.Quit);
        Button("PauseButton", canvas, drive.TogglePause);

        RCC_DashboardColors dashboard = Add<RCC_DashboardColors>("Dashboard", canvas);
        dashboard.huds = new[] { Add<Image>("Speedometer", dashboard.transform), Add<Image>("Tachometer", dashboard.transform) };
        dashboard.hudColor_R = Add<Slider>("SliderR", dashboard.transform);
        dashboard.hudColor_G = Add<Slider>("SliderG", dashboard.transform);
        dashboard.hudColor_B = Add<Slider>("SliderB", dashboard.transform);

        GameObject fly = Camera("FlyCamera", new Vector3(0, 5, -10), Vector3.zero);
        // The fly camera starts with its Camera disabled, but it carries the same profile and a
        // FlyCamera.
        fly.GetComponent<Camera>().enabled = false;
        fly.AddComponent<PostProcessingBehaviour>().profile = profile;
        fly.AddComponent<FlyCamera>();

        Add<CursorController>("CursorController").cursors = Cursors();
        Add<SteamworksClient>("SteamworksClient");
        DeveloperConsole();
    }

    static void Garage(bool tutorial)
    {
        // The camera starts at the first zoom point, (0, 9, -8), looking just behind the origin.
        GameObject cameraObject = Camera("MainCamera", new Vector3(0, 9, -8), new Vector3(0, 0, -0.5f));
        CameraMovement cameraMovement = cameraObject.AddComponent<CameraMovement>();
        cameraMovement.targetTransform = cameraObject.transform;
        cameraMovement.limitL = Obj("CameraLimitL").transform;
        // The side limits sit at x = -3 and x = 3.
        cameraMovement.limitL.position = new Vector3(-3, 0, 0);
        cameraMovement.limitR = Obj("CameraLimitR").transform;
        cameraMovement.limitR.position = new Vector3(3, 0, 0);
        // Three zoom points move down and in, from height 9 to 5 and from z = -8 to -4. Each
        // becomes a root Transform named ZoomPoint0 to ZoomPoint2.
        cameraMovement.zoomPoints = new[] { new Vector3(0, 9, -8), new Vector3(0, 7, -6), new Vector3(0, 5, -4) }
            .Select((p, i) => { Transform t = Obj("ZoomPoint" + i).transform; t.position = p; return t; }).ToArray();

        // The floor is 40 by 40 and 0.1 thick. Its center at y = -0.05 puts its top surface at y =
        // 0.
        Box("Floor", new Vector3(0, -0.05f, 0), new Vector3(40, 0.1f, 40), FloorLayer);
        GameObject[] carBodies = { Obj("CarBody0", null, false), Obj("CarBody1", null, false) };

        AudioClip take = new AudioClip("Take"), put = new AudioClip("Put");
        GameObject carPlaces = Obj("CarPlaces");
        // The car places use ids 1 to 4, and the table places below reuse them.
        // MissionController.Start matches a broken car part to an empty OnTable place with the
        // same id, and puts the replacement copy there.
        ItemPlace batteryPlace = Place("BatteryPlace", carPlaces.transform, new Vector3(-4, 0.6f, 1), 1, ItemPlace.PlaceType.insideCar);
        ItemPlace radiatorPlace = Place("RadiatorPlace", carPlaces.transform, new Vector3(-2, 0.6f, 1), 2, ItemPlace.PlaceType.insideCar);
        ItemPlace filterPlace = Place("FilterPlace", carPlaces.transform, new Vector3(0, 0.6f, 0.5f), 3, ItemPlace.PlaceType.insideCar);
        ItemPlace coverPlace = Place("CoverPlace", carPlaces.transform, new Vector3(0, 0.6f, 1.7f), 4, ItemPlace.PlaceType.insideCar);
        // ConsoleController.AddText names a blocker only while its place holds an item, so the
        // filter reports the cover while the cover is in place.
        filterPlace.blockedBy = new[] { coverPlace };
        // Every car part starts connected. The battery reference is kept for the tutorial steps.
        Item battery = Part<Item>("Battery", batteryPlace, "_BATTERY", Item.InstrumentType._WRENCH, true, take, put);
        Part<Item>("Radiator", radiatorPlace, "_RADIATOR", Item.InstrumentType._DRILL, true, take, put);
        Part<Item>("AirFilter", filterPlace, "_AIR_FILTER", Item.InstrumentType._WRENCH, true, take, put);
        Part<Item>("FilterCover", coverPlace, "_FILTER_COVER", Item.InstrumentType._HAMMER, true, take, put);

        Transform table = Obj("Table").transform;
        // The table places start empty, which lets them receive replacements. The trash id 99
        // matches no part.
        ItemPlace tableBattery = Place("TableBattery", table, new Vector3(-4, 0.6f, -3), 1, ItemPlace.PlaceType.OnTable);
        Place("TableRadiator", table, new Vector3(-2.5f, 0.6f, -3), 2, ItemPlace.PlaceType.OnTable);
        Place("TableFilter", table, new Vector3(-1, 0.6f, -3), 3, ItemPlace.PlaceType.OnTable);
        Place("TableCover", table, new Vector3(0.5f, 0.6f, -3), 4, ItemPlace.PlaceType.OnTable);
        Place("Trash", table, new Vector3(5.5f, 0.3f, -1), 99, ItemPlace.PlaceType.Trash);

        // The parent is inactive, so every tool-level look under it is inactive in the hierarchy.
        Transform levels = Obj("ToolLevels", null, false).transform;
        string[] tools = { "Wrench", "Drill", "Hammer" };
        Item.InstrumentType[] toolTypes = { Item.InstrumentType._WRENCH, Item.InstrumentType._DRILL, Item.InstrumentType._HAMMER };
        for (int i = 0; i < tools.Length; i++)
        {
            string n = tools[i], key = n.ToUpperInvariant();
            // Tool places use ids 11, 12 and 13, at x = 2, 3.2 and 4.4.
            ItemPlace toolPlace = Place(n + "Place", table, new Vector3(2 + 1.2f * i, 0.6f, -3), 11 + i, ItemPlace.PlaceType.OnTable);
            // Tools start loose (not connected), and their last place is set to the table place
            // they sit on.
            Instrument tool = Part<Instrument>(n, toolPlace, "_" + key, toolTypes[i], false, take, put);
            tool.myLastPlace = toolPlace;
            // Two work times and two characteristics are built per tool, one of each for level 0
            // and level 1.
            tool.workTimeLevels = new[] { 2f, 1f };
            tool.allCharacteristics = Enumerable.Range(0, 2).Select(level =>
            {
                GameObject look = Obj(n + "Level" + level, levels);
                look.AddComponent<MeshFilter>().sharedMesh = new Mesh(n + "Mesh" + level);
                Renderer rend = look.AddComponent<MeshRenderer>();
                rend.sharedMaterial = Mat(n + "Material" + level);
                return new Instrument.Characteristic { icon = new Sprite(n + "Icon" + level), rend = rend };
            }).ToArray();
            tool.soundsWork = new[] { new AudioClip(n + "Work0"), new AudioClip(n + "Work1") };
            // The keys are built from the upper-cased tool name, for example "_FIXATING_WRENCH".
            tool.textFixating = "_FIXATING_" + key;
            tool.textReleasing = "_RELEASING_" + key;
        }

        // Both hood places share one position and id 20, and the open one is tilted -70 degrees
        // about x. They have no parent, so they are not under CarPlaces, and MissionController
        // never picks the hood to break.
        ItemPlace hoodOpen = Place("HoodOpen", null, new Vector3(-2, 1.2f, 3), 20, ItemPlace.PlaceType.OnTable);
        hoodOpen.transform.rotation = Quaternion.Euler(-70, 0, 0);
        ItemPlace hoodClosed = Place("HoodClosed", null, new Vector3(-2, 1.2f, 3), 20, ItemPlace.PlaceType.OnTable);
        itemSpecial hood = Box("Hood", hoodClosed.transform.position, new Vector3(3, 0.1f, 1), DetailsLayer).AddComponent<itemSpecial>();
        hood.itemId = 20;
        hood.itemName = "_HOOD";
        hood.hoodOpen = hoodOpen;
        hood.hoodClose = hoodClosed;
        // The hood starts at the closed place.
        hood.myLastPlace = hoodClosed;

        // UI
        Transform canvas = Obj("Canvas").transform;
        Transform gameWindow = Obj("GameWindow", canvas).transform;
        ConsoleController console = Add<ConsoleController>("InfoConsole", gameWindow);
        console.consoleHoverText = Label("HoverText", console.transform);
        console.consoleText = Label("InfoText", console.transform);
        TimerManager timer = Add<TimerManager>("TimerManager");
        timer.timerGo = Obj("Timer", gameWindow);
        timer.timerText = Label("TimerText", timer.timerGo.transform);
        WorkingWithInstrument working = Add<WorkingWithInstrument>("WorkingWithInstrument");
        // The progress bar starts hidden.
        working.barGo = Obj("ProgressBar", gameWindow, false);
        working.progressBar = Add<Image>("ProgressFill", working.barGo.transform);
        working.instrumentIcon = Add<Image>("ToolIcon", working.barGo.transform);
        working.progressText = Label("ProgressText", working.barGo.transform);
        GameObject detailsList = Obj("DetailsList", gameWindow);

        GameController game = Add<GameController>("GameController");
        // Parts are picked on layer 8, or 256. Both the drag-plane mask and the ignore mask are
        // the floor layer, 9, or 512.
        game.detailsOnly = 1 << DetailsLayer;
        game.raycastPlaneOnly = 1 << FloorLayer;
        game.ignoring = 1 << FloorLayer;
        game.planeForItemsInHands = Obj("PlaneForItems").transform;
        game.hood = hood;
        game.carsObj = carBodies;
        game.gameWindow = gameWindow.gameObject;
        // The warning and confirmation panels start hidden. Yes finishes through Win, and No only
        // hides the panel.
        game.wrongInstrumentWarning = Obj("WrongToolWarning", canvas, false);
        Localized("WrongToolText", game.wrongInstrumentWarning.transform, "_WRONG_TOOL");
        game.areYouSureFinishPanel = Obj("AreYouSurePanel", canvas, false);
        Localized("SureText", game.areYouSureFinishPanel.transform, "_SURE_FINISH");
        Button("YesButton", game.areYouSureFinishPanel.transform, () => game.Win());
        Button("NoButton", game.areYouSureFinishPanel.transform, () => game.areYouSureFinishPanel.SetActive(false));
        Button("PauseButton", gameWindow, game.BTN_Pause);
        game.pauseWindow = Obj("PauseWindow", canvas, false);
        Button("ResumeButton", game.pauseWindow.transform, game.BTN_Resume);
        Button("RestartButton", game.pauseWindow.transform, game.BTN_Restart);
        Button("MenuButton", game.pauseWindow.transform, game.BTN_BackToMenu);

        // The win panel starts inactive. Only its header has fixed text; the other labels start
        // empty.
        WinPanel win = Add<WinPanel>("WinPanel", canvas, false);
        game.winPanel = win;
        win.textHeader = Label("WinHeader", win.transform, "Car repaired");
        win.textPartsReplaced = Label("PartsReplaced", win.transform);
        win.textPartsForgotten = Label("PartsForgotten", win.transform);
        win.textPartsNotFixed = Label("PartsNotFixed", win.transform);
        win.textPartsReplacedReward = Label("ReplacedReward", win.transform);
        win.textPartsForgottenReward = Label("ForgottenReward", win.transform);
        win.textPartsNotFixedReward = Label("NotFixedReward", win.transform);
        win.textThisCarReward = Label("CarReward", win.transform);
        win.textTotalCash = Label("TotalCash", win.transform);

        // Controllers
        GameObject arrow = EngineLoop.Prefab("PointerArrow");
        arrow.AddComponent<Pointer>();
        // The PointerArrow prefab, carrying a Pointer, becomes ItemPlacesController's pointing
        // arrow.
        Add<ItemPlacesController>("ItemPlacesController").pointingArrow = arrow;
        AllColors colors = Add<AllColors>("AllColors");
        colors.transpar = new Color(1, 1, 1, 0);
        // One entry is built per AuraType value. blockerDetail and detailConnected get
        // glowingOnce, corruptedDetail and tutorialFocus get glowing, and every other type gets
        // rising; thisAuraIsDying, for example, is rising.
        colors.auras = Enum.GetValues(typeof(Colorizator.AuraType)).Cast<Colorizator.AuraType>().Select(type => new AllColors.Aura
        {
            auraType = type,
            material = Mat("Aura_" + type),
            paintType = type == Colorizator.AuraType.blockerDetail || type == Colorizator.AuraType.detailConnected
                ? Colorizator.PaintType.glowingOnce
                : type == Colorizator.AuraType.corruptedDetail || type == Colorizator.AuraType.tutorialFocus
                    ? Colorizator.PaintType.glowing
                    : Colorizator.PaintType.rising
        }).ToArray();

        MissionController mission = Add<MissionController>("MissionController");
        mission.isTutorial = tutorial;
        // The tutorial forces 0, so Start breaks no part. Otherwise it uses Difficulty, which is 1
        // unless the second command-line argument changed it. Only the four occupied car places
        // can break, so any value above 4 still breaks four. At 2, two random car parts are
        // corrupted, and two clean copies appear on the matching table places.
        mission.difficulty = tutorial ? 0 : Difficulty;
        mission.carPlases = carPlaces;
        mission.detailsInfoParent = detailsList.transform;
        // This template is what MissionController holds as its detail-info prefab.
        GameObject detailInfo = EngineLoop.Prefab("DetailInfo");
        DetailInfo info = detailInfo.AddComponent<DetailInfo>();
        info.itemName = Label("DetailName", detailInfo.transform);
        info.itemStatus = Label("DetailStatus", detailInfo.transform);
        info.fixedColor = Color.green;
        info.corruptedColor = Color.red;
        info.notInstalledColor = Color.yellow;
        mission.detailInfoPrefab = detailInfo;

        // After MissionController, so its Start sees the replacement parts.
        Add<ItemsController>("ItemsController");
        // Each scene that uses CursorController gets a fresh set of cursor textures.
        Add<CursorController>("CursorController").cursors = Cursors();
        SoundsManager sounds = Add<SoundsManager>("SoundsManager");
        // Two separate sources let a long sound play alongside short ones.
        sounds.audioSource = sounds.gameObject.AddComponent<AudioSource>();
        sounds.longSource = sounds.gameObject.AddComponent<AudioSource>();
        sounds.trashed = new AudioClip("Trashed");
        Add<EventSystem>("EventSystem");
        Add<SteamworksClient>("SteamworksClient");
        DeveloperConsole();

        if (tutorial)
        {
            // The tutorial manager and its panel exist only in scene 3.
            TutorialManager manager = Add<TutorialManager>("TutorialManager");
            manager.cameraMovement = cameraMovement;
            manager.tutorialPanel = Obj("TutorialPanel", canvas, false);
            manager.taskId = Label("TaskId", manager.tutorialPanel.transform);
            manager.taskText = Label("TaskText", manager.tutorialPanel.transform);
            manager.buttonHelp = Obj("HelpButton", manager.tutorialPanel.transform);
            Button("NextButton", manager.tutorialPanel.transform, manager.BTN_Next);
            Transform view = Obj("TutorialView").transform;
            view.position = new Vector3(-2, 8, -7);
            view.LookAt(new Vector3(-2, 0, -1));
            // Each Step takes a camera view, the target item, the place it should reach, the item
            // to release and the item to fixate. Step 1 opens the hood from the tutorial view.
            // Step 2 releases the battery. Step 3 moves the battery to the table. Step 4 returns
            // it to its car place and fixates it.
            manager.steps = new[]
            {
                Step("Step1", manager.transform, "Open the hood.", view, hood, hoodOpen, null, null),
                Step("Step2", manager.transform, "Release the battery with the wrench.", null, null, null, battery, null),
                Step("Step3", manager.transform, "Put the battery on the table.", null, battery, tableBattery, null, null),
                Step("Step4", manager.transform, "Put the battery back and fixate it.", null, battery, batteryPlace, null, battery),
            };
        }
    }

    static Step Step(string name, Transform parent, string message, Transform view, Item target, ItemPlace place, Item release, Item fixate)
    {
        // Arguments passed as null leave those fields of the step null.
        Step step = Add<Step>(name, parent);
        step.missionInfo = message;
        step.cameraPosition = view;
        step.targetItem = target;
        step.whereItShouldBe = place;
        step.whatMustBeReleased = release;
        step.whatMustBeFixated = fixate;
        return step;
    }
}
