/*
 * Checks garage rules by loading scene 1 with a chosen difficulty and Random seed, scripting
 * pointer and drag commands, and reading back state: the places offered for a picked part, what
 * the closed hood allows, how the win panel sums and pays rewards, how the timer is shown, and
 * where the main camera ends after zoom and move calls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GarageRuleTests : GarageTest
{
    /// <summary>Seeded garage, hood open, the named parts loosened, then each "part:place" move.</summary>
    static void Setup(int difficulty, int seed, string loose, string moves)
    {
        Garage(difficulty, seed);
        Open();
        // RemoveEmptyEntries turns an empty string into no parts and no moves, so rows with ""
        // skip that step.
        foreach (string part in loose.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)) Get<Item>(part).isConnected = false;
        foreach (string[] m in moves.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(m => m.Split(':'))) Drag(m[0], m[1]);
    }

    /// <summary>
    /// At difficulty 1 with seed 3 the loosened radiator is damaged and is offered its own place
    /// and the trash; undamaged at difficulty 0 it gets its own place and its table slot. The cover
    /// on the table gets CoverPlace back only while the air filter is still attached.
    /// </summary>
    [Theory]
    [InlineData(0, 0, "Radiator", "", "Radiator", "RadiatorPlace TableRadiator")]
    [InlineData(1, 3, "Radiator", "", "Radiator", "RadiatorPlace Trash")]
    [InlineData(1, 3, "", "", "TableRadiator", "TableRadiator")]
    [InlineData(0, 0, "FilterCover", "", "FilterCover", "CoverPlace TableCover")]
    [InlineData(0, 0, "FilterCover", "FilterCover:TableCover", "TableCover", "CoverPlace TableCover")]
    [InlineData(0, 0, "FilterCover AirFilter", "FilterCover:TableCover", "TableCover", "TableCover")]
    [InlineData(0, 0, "FilterCover AirFilter", "FilterCover:TableCover AirFilter:TableFilter", "TableCover", "TableCover")]
    public void APartMayGoToAnEmptyOrItsOwnPlaceOfItsIdWhoseDependentsAreFixedAndOnlyADamagedOneToTheTrash(int difficulty, int seed, string loose, string moves, string pick, string places)
    {
        Setup(difficulty, seed, loose, moves);
        // Pressing on the part picks it up; place names are sorted so the controller's order does
        // not matter.
        Do($"point {pick}", "down");
        Assert.Equal(places, string.Join(" ", Get<ItemPlacesController>("ItemPlacesController").currentItemPlaces.Select(p => p.name).OrderBy(n => n)));
    }

    [Fact]
    public void WithTheHoodClosedOnlyPartsOutsideTheCarAndTheHoodCanBeSelected()
    {
        Garage(1);
        ItemPlacesController places = Get<ItemPlacesController>("ItemPlacesController");
        Do("point Battery", "down", "up", "point AirFilter", "down", "up");
        Assert.Empty(Get<Item>("Battery").myColorizators);
        Assert.Empty(Get<Item>("FilterCover").myColorizators);
        Assert.Equal("", Text("InfoText"));
        Do("point Drill", "down", "point Radiator", "wait 0.5", "up");
        Assert.Equal(new[] { "DrillPlace" }, places.currentItemPlaces.Select(p => p.name));
        Assert.DoesNotContain(Get<Item>("Radiator").myColorizators, c => c.auraType == Colorizator.AuraType.detailFitsInstrument);
        Assert.Null(GameObject.Find("ProgressBar"));
        Do("point TableRadiator", "down", "up");
        Assert.Equal(new[] { "TableRadiator" }, places.currentItemPlaces.Select(p => p.name));
        Do("point Hood", "down", "up", "point Battery", "down", "up");
        Assert.True(Get<itemSpecial>("Hood").isOpen);
        Assert.True(Has("Battery", Colorizator.AuraType.detailConnected));
    }

    [Fact]
    public void APartWithNoSlotGlowsTakesAToolAndIsCarriedAndAChildMeshAuraGoesWhole()
    {
        Garage(0);
        Open();
        Item spare = Object.Instantiate(Get<Item>("Radiator"), new Vector3(-5.5f, 0.6f, -1), Quaternion.identity);
        spare.name = "Spare";
        Object.Destroy(spare.GetComponent<MeshRenderer>());
        // The spare is a radiator copy away from every slot with its mesh renderer only on a
        // child, so the connected aura is checked on a part whose mesh sits below it.
        new GameObject("SpareMesh").AddComponent<MeshRenderer>().transform.SetParent(spare.transform);
        int items = Object.FindObjectsOfType<Item>().Length;
        Do("point Spare", "down", "up");
        Assert.True(Has("Spare", Colorizator.AuraType.detailConnected));
        Do("wait 3");
        Assert.Equal(items, Object.FindObjectsOfType<Item>().Length);
        spare.isConnected = false;
        Do("point Drill", "down", "point Spare", "wait 0.5", "up", "wait 3");
        Assert.Same(Get<Item>("Drill"), Get<ItemPlace>("DrillPlace").item);
        Drag("Spare", "TableRadiator");
        Assert.Same(spare, Get<ItemPlace>("TableRadiator").item);
    }

    [Theory]
    [InlineData(1, 3, "", "", 0, "Parts replaced: 0/1 0 -50 0 -50 0")]
    [InlineData(1, 3, "Battery", "", 100, "Parts replaced: 0/1 0 -50 -25 -75 25")]
    [InlineData(0, 0, "Battery FilterCover", "", 30, "Parts replaced: 0/1 0 0 -50 -50 0")]
    [InlineData(0, 0, "Radiator", "Radiator:TableRadiator", 80, "Parts replaced: 0/1 0 -50 0 -50 30")]
    [InlineData(2, 5, "Radiator", "Radiator:Trash TableRadiator:RadiatorPlace", 0, "Parts replaced: 1/2 +100 -50 -25 +25 25")]
    public void TheWinPanelSumsTheCarAndPaysItOnceNeverBelowZero(int difficulty, int seed, string loose, string moves, int money, string panel)
    {
        PlayerPrefs.SetInt("money", money);
        Setup(difficulty, seed, loose, moves);
        Do("call GameController Win False");
        // The car reward is the sum of the replaced, forgotten and not-fixed rewards, and the
        // total is the saved money plus it, floored at zero: in the second row 0 − 50 − 25 = −75
        // and 100 − 75 = 25; in the third 30 − 50 = −20 shows as 0.
        Assert.Equal(panel, string.Join(" ", new[] { "PartsReplaced", "ReplacedReward", "ForgottenReward", "NotFixedReward", "CarReward", "TotalCash" }.Select(Text)));
        int total = PlayerPrefs.GetInt("money");
        // "Parts replaced: 0/1" holds spaces, so only the last token of the joined text is the
        // total, which must equal the saved money.
        Assert.Equal(panel.Split(' ').Last(), total.ToString());
        Do("call GameController Win False");
        Assert.Equal(total, PlayerPrefs.GetInt("money"));
    }

    [Theory]
    [InlineData(185.4f, "03:05")]
    [InlineData(0.9f, "00:00")]
    public void TheTimerShowsWholeMinutesAndSeconds(float left, string shown)
    {
        Garage(1);
        Get<TimerManager>("TimerManager").timer = left;
        EngineLoop.Frame();
        // 185.4 s less one frame is 185 whole seconds, shown as 03:05; 0.9 s shows as 00:00 and,
        // still above zero, opens no win panel.
        Assert.Equal(shown, Text("TimerText"));
        Assert.Null(GameObject.Find("WinPanel"));
    }

    [Fact]
    public void DifficultyZeroHasNoTimerAndNeverRunsOut()
    {
        Garage(0);
        Assert.Null(GameObject.Find("Timer"));
        Do("wait 400");
        Assert.Null(GameObject.Find("WinPanel"));
    }

    [Theory]
    [InlineData("ChangeZoom", "24 24", 0, 6.4f, -5.4f)]
    [InlineData("ChangeZoom", "24 24 -24", 0, 7.2f, -6.2f)]
    [InlineData("ChangeZoom", "60 60 60 -24", 0, 5.8f, -4.8f)]
    [InlineData("ChangeZoom", "-60 24", 0, 8.2f, -7.2f)]
    [InlineData("MoveHorizontal", "600 -6", 2.4f, 9, -8)]
    [InlineData("MoveHorizontal", "-600 6", -2.4f, 9, -8)]
    public void TheZoomCarriesIntoTheNextSegmentAndZoomAndMoveClampAtTheEnds(string method, string speeds, float x, float y, float z)
    {
        Garage(0);
        foreach (string speed in speeds.Split(' ')) Do($"call MainCamera {method} {speed}"); // each call moves speed / 60
        Vector3 p = Camera.main.transform.position;
        // Every row keeps y + z = 1. In "-60 24" the first call runs past the start and stops at y
        // 9, so only the 24 moves the camera, to 8.2; the MoveHorizontal rows go far past x ±2.4
        // and still end on that limit after stepping back.
        Assert.Equal((x, y, z), (Round(p.x), Round(p.y), Round(p.z)));
    }

    /// <summary>
    /// Rounding to three places lets float positions equal the decimal literals.
    /// </summary>
    static float Round(float f) => (float)System.Math.Round(f, 3);
}
