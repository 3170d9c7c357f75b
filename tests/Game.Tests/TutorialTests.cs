/*
 * Plays the tutorial in scene 3, both through simulated mouse input and by setting item state
 * directly, and reads the current step from the TaskId text. Drag chains a pointer move, a press,
 * a hold, a release, a pointer reset to 640,360 and a four-second wait, so that animations finish
 * before the next check. Focused tells whether any of an item's colorizators carries the
 * tutorialFocus aura.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : GameTest
{
    static string Task => Get<Text>("TaskId").text;

    static bool Focused(string name) => Get<Item>(name).myColorizators.Exists(c => c.auraType == Colorizator.AuraType.tutorialFocus);

    static void Drag(string what, string to, float hold = 1) =>
        Do("point " + what, "down", "point " + to, "wait " + hold, "up", "mouse 640 360", "wait 4");

    [Fact]
    public void StepsCompleteInTurnAndTheLastOpensTheWinPanel()
    {
        Load(3);
        Assert.Equal("Tutorial #1", Task);
        Assert.Equal("Open the hood.", Get<Text>("TaskText").text);
        Assert.Equal(GameObject.Find("TutorialView").transform.position, Camera.main.transform.position);
        Assert.True(Focused("Hood"));
        // The hood opens on a click, but the step advances only after NextButton.
        Do("point Hood", "down", "up", "wait 2", "call NextButton onClick");
        Assert.Equal("Tutorial #2", Task);
        Drag("Wrench", "Battery", 0.5f);
        Assert.Equal("Tutorial #3", Task);
        Assert.True(Focused("TableBattery"));
        Drag("Battery", "TableBattery");
        Assert.Equal("Tutorial #4", Task);
        Assert.False(Focused("TableBattery"));
        // Putting the battery back does not finish step 4; the final wrench drag onto the battery
        // does.
        Drag("Battery", "BatteryPlace");
        Assert.Equal("Tutorial #4", Task);
        Assert.Null(GameObject.Find("WinPanel"));
        Drag("Wrench", "Battery", 0.5f);
        Assert.NotNull(GameObject.Find("WinPanel"));
    }

    [Fact]
    public void AStepWaitsForItsTargetInPlaceAndItsFixateAndReleaseStates()
    {
        Load(3);
        TutorialManager tutorial = Get<TutorialManager>("TutorialManager");
        Item battery = Get<Item>("Battery");
        ItemPlace table = Get<ItemPlace>("TableBattery"), place = Get<ItemPlace>("BatteryPlace");
        // Calls the step check directly, so each step's condition is tested without any input.
        void Check(string expected)
        {
            tutorial.CheckIfStepCompleted();
            Assert.Equal(expected, Task);
        }
        Check("Tutorial #1");
        Get<itemSpecial>("Hood").Tap();
        Check("Tutorial #2");
        // A second check with nothing changed must not advance the step.
        Check("Tutorial #2");
        battery.isConnected = false;
        Check("Tutorial #3");
        battery.myLastPlace = table;
        Check("Tutorial #4");
        // Reconnecting the battery on the table does not finish step 4, because the battery must
        // be in BatteryPlace.
        battery.isConnected = true;
        Check("Tutorial #4");
        battery.myLastPlace = place;
        // In the right place but disconnected still does not finish the step; connected there, it
        // opens the win panel.
        battery.isConnected = false;
        Check("Tutorial #4");
        battery.isConnected = true;
        tutorial.CheckIfStepCompleted();
        Assert.NotNull(GameObject.Find("WinPanel"));
    }
}
