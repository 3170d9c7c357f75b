/*
 * Plays the garage, scene 1, through GarageTest's helpers: Garage seeds Random before loading so a
 * seed gives the same damaged parts every run, Open clicks the hood, and Drag presses on one
 * object, moves to another, releases and waits. Tests then read items, places, auras, texts,
 * sounds and saved preferences to check taking and placing parts, tool work, the hood, damage and
 * replacements, the timer, payment, pause, saved car and tool levels, the camera and the items
 * controller.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Aura = Colorizator.AuraType;

public abstract class GarageTest : GameTest
{
    /// <summary>The garage; seed 3 breaks the radiator at difficulty 1.</summary>
    protected static void Garage(int difficulty, int seed = 3)
    {
        Random.InitState(seed);
        Load(1, difficulty);
    }

    protected static void Open() => Do("point Hood", "down", "up");

    /// <summary>Takes what is under one object, carries it to another, lets go and waits.</summary>
    protected static void Drag(string what, string where, float settle = 3) =>
        Do($"point {what}", "down", $"point {where}", "wait 1", "up", $"wait {settle}");

    protected static string Text(string name) => Get<Text>(name).text;
    /// <summary>
    /// Name of the last clip played as a one-shot, so only the latest such sound is seen.
    /// </summary>
    protected static string Sound => Get<SoundsManager>("SoundsManager").audioSource.lastOneShot.name;
    /// <summary>
    /// True when any of the item's auras has the given type, however many it has.
    /// </summary>
    protected static bool Has(string item, Aura type) => Get<Item>(item).myColorizators.Any(c => c.auraType == type);
}

public class GarageTests : GarageTest
{
    [Fact]
    public void HoverNamesThePartAndShowsTheClickCursor()
    {
        Load(1);
        Do("point Radiator");
        Assert.Equal("Hover: Radiator;", Get<Text>("HoverText").text);
        Assert.Equal("CursorClick", Cursor.current.name);
        // The pointer at (5, 700) is over no part, which resets the hover text and the cursor.
        Do("mouse 5 700");
        Assert.Equal("Hover:None", Get<Text>("HoverText").text);
        Assert.Equal("CursorDefault", Cursor.current.name);
    }

    [Fact]
    public void ALoosePartIsTakenCarriedAndDroppedOnTheNearestPlace()
    {
        Garage(0);
        Open();
        // A settle of 4 instead of 3 gives the drill, whose level-0 work time is 2 s, time to
        // finish unscrewing the radiator.
        Drag("Drill", "Radiator", 4);
        Item radiator = Get<Item>("Radiator");
        ItemPlacesController places = Get<ItemPlacesController>("ItemPlacesController");
        Do("point Radiator", "down");
        Assert.Equal("Take", Sound);
        // Every offered place must glow as a possible place while the part is held.
        Assert.All(places.currentItemPlaces, p => Assert.True(Has(p.name, Aura.possibleDetailPlace)));
        Assert.Equal(2, places.pointers.Count);
        Do("point TableRadiator", "wait 1");
        Assert.True(Has("TableRadiator", Aura.correctDetailPlace));
        Do("up");
        Assert.Equal("Put", Sound);
        Assert.Null(Get<ItemPlace>("RadiatorPlace").item);
        Assert.Same(radiator, Get<ItemPlace>("TableRadiator").item);
        Do("wait 3");
        // After 3 s the radiator sits exactly on the table slot's position.
        Assert.Equal(Get<ItemPlace>("TableRadiator").transform.position, radiator.transform.position);
        // everDetail is cleared in GameTest's constructor, so this move set it.
        Assert.True(SteamworksClient.everDetail);
    }

    [Fact]
    public void ConnectedPartsOnlyGlowAndBlockedOnesNameTheirBlockers()
    {
        Garage(0);
        Do("point Hood", "down", "up", "point Radiator", "down", "up");
        Assert.True(Has("Radiator", Aura.detailConnected));
        // A connected part only glows; no places are offered for it.
        Assert.Empty(Get<ItemPlacesController>("ItemPlacesController").currentItemPlaces);
        Do("point AirFilter", "down", "up");
        Assert.True(Has("FilterCover", Aura.blockerDetail));
        // The air filter stays in its place while its blocker, the filter cover, glows and is
        // named in the info text.
        Assert.EndsWith("Air filter: Filter cover", Text("InfoText"));
        Assert.Same(Get<Item>("AirFilter"), Get<ItemPlace>("FilterPlace").item);
    }

    [Fact]
    public void TheRightToolFlipsThePartAndAWrongOneWarns()
    {
        Garage(0);
        Open();
        Do("point Drill", "down", "point Radiator", "wait 0.5");
        Assert.True(Has("Radiator", Aura.detailFitsInstrument));
        Do("up");
        Assert.Equal("DrillIcon0", Get<Image>("ToolIcon").sprite.name);
        Assert.Equal("Unscrewing with the drill...", Text("ProgressText"));
        AudioSource work = Get<SoundsManager>("SoundsManager").longSource;
        Assert.True(work.isPlaying && work.clip.name.StartsWith("DrillWork"));
        // 2.5 s covers the drill's 2 s work time at level 0.
        Do("wait 2.5");
        Assert.False(Get<Item>("Radiator").isConnected);
        Assert.Null(GameObject.Find("ProgressBar"));
        Do("point Hammer", "down", "point Radiator", "wait 0.5");
        Assert.True(Has("Radiator", Aura.wrongInstrument));
        Do("up", "wait 3");
        // A wrong tool does no work: the warning shows and the long drill sound has stopped.
        Assert.NotNull(GameObject.Find("WrongToolWarning"));
        Assert.False(work.isPlaying);
        foreach (string tool in new[] { "Drill", "Hammer" })
            Assert.Equal(Get<Item>(tool + "Place").transform.position, Get<Item>(tool).transform.position);
    }

    [Fact]
    public void TheHoodTurnsOpenAndClosingItAsksToFinish()
    {
        Garage(0);
        itemSpecial hood = Get<itemSpecial>("Hood");
        Do("point Hood", "down", "up", "wait 2");
        Assert.True(hood.isOpen);
        // A dot above 0.99 means the hood nearly matches HoodOpen's rotation; q and −q are the
        // same rotation but give −1, so this also needs the same sign.
        Assert.True(Quaternion.Dot(hood.transform.rotation, Get<Item>("HoodOpen").transform.rotation) > 0.99f);
        Assert.Null(GameObject.Find("AreYouSurePanel"));
        Do("point Hood", "down", "up", "wait 2");
        Assert.False(hood.isOpen);
        // Answering yes after the hood closes finishes with the win panel.
        Do("call YesButton onClick");
        Assert.NotNull(GameObject.Find("WinPanel"));
    }

    [Fact]
    public void DifficultyBreaksThatManyPartsWithReplacementsAndSetsTheTimer()
    {
        const int difficulty = 3;
        Garage(difficulty);
        // Broken parts are counted through the places holding them, so only installed parts count.
        Item[] broken = Object.FindObjectsOfType<ItemPlace>().Where(p => p.item && p.item.isCorrupted).Select(p => p.item).ToArray();
        Assert.Equal(difficulty, broken.Length);
        Assert.All(broken, i => Assert.True(Has(i.name, Aura.corruptedDetail)));
        DetailInfo[] lines = Object.FindObjectsOfType<DetailInfo>();
        Assert.Equal(broken.Select(i => i.itemName).OrderBy(n => n), lines.Select(l => l.currentItem.item.itemName).OrderBy(n => n));
        Assert.All(lines, l => Assert.Equal(("Damaged", LocalizationManager.Instance.GetLocalText(l.currentItem.itemName)), (l.itemStatus.text, l.itemName.text)));
        // Each replacement must be undamaged, lie on its own table place and share that place's
        // itemId.
        Assert.All(Get<MissionController>("MissionController").goodItems, i => Assert.True(
            !i.isCorrupted && i.myLastPlace.placeType == ItemPlace.PlaceType.OnTable && i.myLastPlace.item == i && i.itemId == i.myLastPlace.itemId));
        Assert.Equal(difficulty, Get<MissionController>("MissionController").goodItems.Count);
        // Load runs one frame, so the 300-second timer has already lost one FrameTime.
        Assert.Equal(300, Get<TimerManager>("TimerManager").timer + EngineLoop.FrameTime, 3);
    }

    [Fact]
    public void ADamagedPartInTheTrashIsDestroyedAndItsPlaceFreed()
    {
        Garage(1);
        Open();
        Assert.True(Get<Item>("Radiator").isCorrupted);
        Drag("Drill", "Radiator", 4);
        Drag("Radiator", "Trash");
        Assert.Null(GameObject.Find("Radiator"));
        Assert.Equal("Trashed", Sound);
        // The radiator's place and the trash both end empty, freeing the slot for a replacement.
        Assert.Null(Get<ItemPlace>("RadiatorPlace").item);
        Assert.Null(Get<ItemPlace>("Trash").item);
    }

    [Fact]
    public void TheTimerCountsDownAndRunsOutIntoTheWinPanel()
    {
        Garage(1);
        Do("wait 10");
        // 02:49 after 10 s and a time-out 171 s later put the difficulty-1 start near 180 s: about
        // 169.98 s remain here.
        Assert.Equal("02:49", Text("TimerText"));
        Assert.Null(GameObject.Find("WinPanel"));
        Do("wait 171");
        Assert.Equal("Out of time", Text("WinHeader"));
    }

    [Fact]
    public void FinishingARepairedCarPaysItsTotal()
    {
        Do("pref money 50");
        Garage(1);
        Open();
        Drag("Drill", "Radiator", 4);
        Drag("Radiator", "Trash");
        Drag("TableRadiator", "RadiatorPlace");
        Drag("Drill", "RadiatorPlace", 4);
        Do("point Hood", "down", "up", "wait 2", "call YesButton onClick");
        string[] texts = { "PartsReplaced", "ReplacedReward", "PartsForgotten", "ForgottenReward", "PartsNotFixed", "NotFixedReward", "CarReward", "TotalCash" };
        // 50 saved plus a car reward of 100 gives 150; with nothing forgotten or left damaged the
        // car reward equals the replaced reward.
        Assert.Equal(new[] { "Parts replaced: 1/1", "+100", "Parts forgotten: 0", "0", "Not fixated: 0", "0", "+100", "150" }, texts.Select(Text));
        Assert.Equal(150, PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void PauseStopsTimeAndTheButtonsResumeRestartOrQuit()
    {
        Garage(1);
        Do("key Escape");
        float left = Get<TimerManager>("TimerManager").timer;
        Do("wait 1");
        // With time scale 0, a second of waiting leaves the timer where it was.
        Assert.Equal((0f, left), (Time.timeScale, Get<TimerManager>("TimerManager").timer));
        Assert.True(GameObject.Find("PauseWindow") && !GameObject.Find("GameWindow"));
        Do("key Escape");
        Assert.True(Time.timeScale == 1 && !GameObject.Find("PauseWindow") && GameObject.Find("GameWindow"));
        Do("call PauseButton onClick", "call ResumeButton onClick");
        Assert.Equal(1, Time.timeScale);
        Do("call PauseButton onClick", "call RestartButton onClick");
        // Restart here leads to scene 0 with time running again.
        Assert.Equal((0, 1f), (EngineLoop.ActiveScene, Time.timeScale));
        Garage(1);
        Do("call PauseButton onClick", "call MenuButton onClick");
        // In the garage the Menu button requests quitting, with the time scale restored.
        Assert.True(Application.quitRequested && Time.timeScale == 1);
    }

    [Fact]
    public void TheSavedCarIdPicksTheCarHereAndInTheDrive()
    {
        Do("pref CarId 1");
        Garage(0);
        Assert.True(GameObject.Find("CarBody1") && !GameObject.Find("CarBody0"));
        Do("load 2");
        Assert.True(GameObject.Find("CarBody1") && !GameObject.Find("CarBody0"));
    }

    [Fact]
    public void ToolsTakeTheirSavedLevels()
    {
        // Drill and hammer get level 1; the wrench has no preference and stays at level 0.
        Do("pref DrillId 1", "pref HammerId 1");
        Garage(0);
        foreach ((string tool, int level) in new[] { ("Wrench", 0), ("Drill", 1), ("Hammer", 1) })
        {
            Instrument t = Get<Instrument>(tool);
            // Work time drops by a second per level: 2 s at level 0, 1 s at level 1.
            Assert.Equal(2f - level, t.workTime);
            Assert.Equal(tool + "Icon" + level, t.characteristic.icon.name);
            Assert.Equal(tool + "Mesh" + level, t.GetComponent<MeshFilter>().sharedMesh.name);
            // StartsWith allows anything the material's name carries after the level.
            Assert.StartsWith(tool + "Material" + level, t.GetComponent<Renderer>().sharedMaterial.name);
        }
    }

    [Fact]
    public void TheCameraPansAtTheEdgesZoomsAndMovesBetweenItsLimits()
    {
        Garage(0);
        CameraMovement cam = Get<CameraMovement>("MainCamera");
        Transform t = cam.transform;
        // The pointer at x 1279 makes the camera pan sideways; with freeMove off the same pointer
        // no longer moves it.
        Do("mouse 1279 360", "wait 1");
        Vector3 panned = t.position;
        Assert.NotEqual(0, panned.x);
        cam.freeMove = false;
        Do("wait 1");
        Assert.Equal(panned, t.position);
        Do("mouse 640 360", "call MainCamera StartZooming True", "wait 0.5", "call MainCamera StopZooming True");
        Assert.True(t.position.y < 9);
        Assert.Equal(1, t.position.y + t.position.z, 3); // every point between the zoom points has y + z = 1
        Do("call MainCamera MoveHorizontal 6");
        Assert.Equal(0.6f, t.position.x, 3);
    }

    [Fact]
    public void AurasGlowFadeAndKeepOneOfAType()
    {
        Garage(1);
        Open();
        Do("point Battery", "down", "up", "down", "up");
        // Clicking the battery twice still leaves one aura, since only one of a type is kept.
        Assert.Single(Get<Item>("Battery").myColorizators);
        Do("point Drill", "down", "wait 0.5");
        Colorizator place = Get<Item>("DrillPlace").myColorizators.Single(c => c.auraType == Aura.possibleDetailPlace);
        // Alpha between 0.1 and 0.9 catches the place's aura partway, neither clear nor fully
        // opaque.
        Assert.InRange(place.GetComponent<Renderer>().sharedMaterial.color.a, 0.1f, 0.9f);
        Do("up", "wait 1");
        Assert.Empty(Get<Item>("Battery").myColorizators);
        // A second after letting go, the battery's aura is gone and the place's aura is marked
        // dying; it disappears 1.5 s later.
        Assert.Equal(Aura.thisAuraIsDying, place.auraType);
        Do("wait 1.5");
        Assert.Empty(Get<Item>("DrillPlace").myColorizators);
        Colorizator damaged = Get<Item>("Radiator").myColorizators.Single();
        // The damaged radiator's own aura remains, at least half opaque.
        Assert.InRange(damaged.GetComponent<Renderer>().sharedMaterial.color.a, 0.5f, 1f);
    }

    [Fact]
    public void TheDetailsLineFollowsItsPlace()
    {
        Garage(1);
        Open();
        // The status follows the place: Damaged with the broken radiator, Not installed once it is
        // trashed, Normal after the table radiator goes in.
        Assert.Equal("Damaged", Text("DetailStatus"));
        Drag("Drill", "Radiator", 4);
        Drag("Radiator", "Trash");
        Assert.Equal("Not installed", Text("DetailStatus"));
        Drag("TableRadiator", "RadiatorPlace");
        Assert.Equal("Normal", Text("DetailStatus"));
    }

    [Fact]
    public void TheItemsControllerListsEveryItemAndClearsThem()
    {
        Garage(1);
        // Sorted by name because the two lists need not share an order.
        Assert.Equal(Object.FindObjectsOfType<Item>().OrderBy(i => i.name), Get<ItemsController>("ItemsController").items.OrderBy(i => i.name));
        Do("call ItemsController ClearItems");
        Assert.Empty(Object.FindObjectsOfType<Item>());
    }
}
