/*
 * Checks the achievement flow of SteamworksClient and the ControlUnit input events against a
 * Steamworks layer whose stats and LoggedOn state the test sets directly. Each test starts and
 * ends with ResetSteam, which wipes the stored stats, logs the user on and clears the ever flags.
 * A test raises a flag and then lets frames run so that the client unlocks the matching
 * achievement. Results are counted in the captured log with Count, so each unlock and store
 * message must appear exactly as often as expected.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Steamworks;
using UnityEngine;
using Xunit;

public class PlatformTests : GameTest, IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this runs before every test.
    /// </summary>
    public PlatformTests() => ResetSteam();

    static void ResetSteam()
    {
        SteamUserStats.ResetAllStats(true);
        SteamUser.LoggedOn = true;
        SteamworksClient.everStarted = SteamworksClient.everBuy = SteamworksClient.everCar = false;
    }

    /// <summary>
    /// Explicit implementation, so xUnit's disposal also resets Steam and the two flags that
    /// ResetSteam leaves alone, before calling the class's public Dispose.
    /// </summary>
    void IDisposable.Dispose()
    {
        ResetSteam();
        SteamworksClient.everDetail = SteamworksClient.everDrive = false;
        Dispose();
    }

    /// <summary>
    /// Escapes the text so that it is matched literally, and counts its non-overlapping occurrences
    /// in the whole log.
    /// </summary>
    int Count(string text) => Regex.Matches(log.ToString(), Regex.Escape(text)).Count;

    [Fact]
    public void FlaggedAchievementsUnlockOnceAndAreStored()
    {
        Load(0);
        Do("wait 0.1");
        Assert.Equal(1, Count("Received stats and achievements from Steam"));
        // The flag is raised after the stats arrive; the unlock follows within the next frames and
        // is stored once.
        SteamworksClient.everDetail = true;
        Do("wait 0.2");
        Assert.True(SteamUserStats.GetAchievement("DETAIL", out bool detail) && detail);
        Assert.Equal(1, Count("Achievement 'DETAIL' unlocked!"));
        Assert.Equal(1, Count("StoreStats - success"));
        SteamworksClient.everDrive = true;
        // After the scene load, DETAIL is not unlocked again and only DRIVE is, so the DETAIL
        // count stays at 1 and a second store happens.
        Do("load 1", "wait 0.2");
        Assert.Equal(1, Count("Achievement 'DRIVE' unlocked!"));
        Assert.Equal(1, Count("Achievement 'DETAIL' unlocked!"));
        Assert.Equal(2, Count("StoreStats - success"));
    }

    [Fact]
    public void AnAchievementAlreadyOnSteamIsNotUnlockedAgain()
    {
        SteamworksClient.everDetail = true;
        Load(0);
        Do("wait 0.2");
        // Resetting the engine and registering the scenes again acts as a restart. Stats are not
        // reset, so DETAIL is already set and the second session receives stats without unlocking
        // or storing it again.
        EngineLoop.Reset();
        Scenes.Register();
        Load(0);
        Do("wait 0.2");
        Assert.Equal(2, Count("Received stats and achievements from Steam"));
        Assert.Equal(1, Count("Achievement 'DETAIL' unlocked!"));
        Assert.Equal(1, Count("StoreStats - success"));
    }

    [Fact]
    public void StatsAreAskedForAgainAndStoringIsRetriedWhileLoggedOff()
    {
        // While logged off no stats arrive; they come within 0.1 s of logging on.
        SteamUser.LoggedOn = false;
        SteamworksClient.everCar = true;
        Load(0);
        Do("wait 0.2");
        Assert.Equal(0, Count("Received stats"));
        SteamUser.LoggedOn = true;
        Do("wait 0.1");
        Assert.Equal(1, Count("Achievement 'CAR' unlocked!"));
        // BUY raised while logged off is not unlocked until the user logs on again, which makes
        // two stores in total.
        SteamUser.LoggedOn = false;
        SteamworksClient.everBuy = true;
        Do("wait 0.2");
        Assert.Equal(0, Count("Achievement 'BUY' unlocked!"));
        SteamUser.LoggedOn = true;
        Do("wait 0.1");
        Assert.Equal(1, Count("Achievement 'BUY' unlocked!"));
        Assert.Equal(2, Count("StoreStats - success"));
    }

    [Fact]
    public void ControlUnitFeedsItsSubscribersUntilPaused()
    {
        Load(1);
        ControlUnit unit = ControlUnit.Instance;
        int enter = 0, cancel = 0, main = 0;
        bool hold = false;
        float yaw = 0, throttle = 0;
        unit.OnEnter += () => enter++;
        unit.OnCancel += () => cancel++;
        unit.OnMainAction += () => main++;
        unit.OnMainActionHold += b => hold = b;
        unit.OnYawValue += v => yaw = v;
        unit.OnThrottleValue += v => throttle = v;
        // The expected yaw of 0.4 and throttle of -0.05 differ from the raw axis values, so
        // ControlUnit transforms the axes before raising the events.
        foreach (string axis in new[] { "Enter", "Cancel", "Main Action", "Horizontal" }) Input.SetAxis(axis, 1);
        Input.SetAxis("Horizontal Joystick", 0.5f);
        Input.SetAxis("Throttle", -0.5f);
        Do("wait 0.05");
        Assert.Equal((3, 3, 3, true), (enter, cancel, main, hold));
        Assert.Equal(0.4f, yaw, 5);
        Assert.Equal(-0.05f, throttle, 5);
        // Escape pauses input. The counters must stay at zero, and hold, yaw and throttle are sent
        // false and zero, since the handlers change them only when invoked.
        Do("key Escape");
        enter = cancel = main = 0;
        Do("wait 0.1");
        Assert.Equal((0, 0, 0, false), (enter, cancel, main, hold));
        Assert.Equal((0f, 0f), (yaw, throttle));
    }

    [Fact]
    public void ScreenshotWritesCaptureInPlayModeAndOnlyHintsOutside()
    {
        // Starts with no file so that the existence checks mean something.
        File.Delete("capture.png");
        try
        {
            // Before any scene is loaded, the command logs a hint and writes nothing.
            Do("screenshot");
            Assert.Contains("Надо нажать Play", log.ToString());
            Assert.False(File.Exists("capture.png"));
            Load(0);
            Do("screenshot");
            // Compares the first four bytes of the written file with an expected header, then
            // checks that the capture helper object has been removed.
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes("capture.png")[..4]);
            Assert.Null(GameObject.Find("TransparentCaptureHelper(Clone)"));
        }
        finally
        {
            File.Delete("capture.png");
        }
    }
}
