/*
 * Drives the menu scene and the first gameplay scene through the GameTest helpers Load, Do and
 * Get. It checks the developer console and its command history, the drive loading screen, the star
 * rating panel, the scrolling backgrounds and language selection. Commands go in through Send, and
 * results are read back from the console log text and from PlayerPrefs. The language tests run
 * inside WithLanguage, which sets three environment variables and clears LocalizationManager's
 * private static instance so that the next Load builds a new one. It then restores both
 * afterwards.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Reads the whole console log, so the assertions use EndsWith to look only at the latest line.
    /// </summary>
    static string ConsoleLog => Get<Text>("ConsoleLog").text;

    /// <summary>
    /// Submits a command the way pressing Enter would, by invoking onEndEdit on the ConsoleInput
    /// field.
    /// </summary>
    static void Send(string command) => Do("call ConsoleInput onEndEdit " + command);

    [Fact]
    public void ConsoleCommandsAndOneConsoleAcrossScenes()
    {
        Load(0);
        // BackQuote toggles the console: it opens it here, and the same key closes it at the end
        // of the test.
        Do("key BackQuote");
        Send("/givememymoney");
        Assert.Equal(5000, PlayerPrefs.GetInt("money"));
        Send("/danon");
        // In scene 0 the command is rejected with a scene tag instead of being applied.
        Assert.EndsWith("/danon [WRONG SCENE]", ConsoleLog);
        Do("load 1");
        // The console survives the scene load without a second copy being created.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<DeveloperConsole>());
        // Collects the item in each car place so that corruption can be checked before and after
        // the command.
        Item[] car = GameObject.Find("CarPlaces").GetComponentsInChildren<ItemPlace>().Select(p => p.item).ToArray();
        Assert.Contains(car, i => i.isCorrupted);
        Send("/danon");
        Assert.EndsWith("/danon [ON]", ConsoleLog);
        Assert.DoesNotContain(car, i => i.isCorrupted);
        // Clearing removes the money key entirely instead of setting it to zero.
        Send("/clearpisos");
        Assert.False(PlayerPrefs.HasKey("money"));
        Do("key UpArrow");
        Assert.Equal("/clearpisos", Get<InputField>("ConsoleInput").text);
        Do("key BackQuote");
        Assert.Null(GameObject.Find("ConsoleWindow"));
    }

    [Fact]
    public void UpArrowWalksBackThroughTheHistoryAndWraps()
    {
        Load(0);
        Do("key BackQuote");
        foreach (string c in new[] { "/a", "/b", "/c" }) Send(c);
        // Four presses over three entries give /c, /b, /a, then wrap back to the newest entry.
        string[] shown = Enumerable.Range(0, 4).Select(_ => { Do("key UpArrow"); return Get<InputField>("ConsoleInput").text; }).ToArray();
        Assert.Equal(new[] { "/c", "/b", "/a", "/c" }, shown);
        // A new command resets the history position, so the next UpArrow starts from it.
        Send("/d");
        Do("key UpArrow");
        Assert.Equal("/d", Get<InputField>("ConsoleInput").text);
    }

    [Fact]
    public void LoadDriveShowsTheBarFollowingTheLoadThenOpensDrive()
    {
        Load(0);
        Do("call DriveButton onClick");
        Assert.NotNull(GameObject.Find("LoadScreen"));
        Image bar = Get<Image>("LoadingBar");
        // Samples the bar at 0.1 s and again at 0.3 s. The first value must be at least 0.01 and
        // at least 0.01 below the later one, so the fill must be growing.
        Do("wait 0.1");
        float early = bar.fillAmount;
        Do("wait 0.2");
        Assert.InRange(early, 0.01f, bar.fillAmount - 0.01f);
        // The scene does not switch while the bar is filling; after another second, scene 2 is
        // active.
        Assert.Equal(0, EngineLoop.ActiveScene);
        Do("wait 1");
        Assert.Equal(2, EngineLoop.ActiveScene);
    }

    [Fact]
    public void StarNLightsTheFirstNStarsAndClosingClearsThem()
    {
        Load(0);
        RateAs rate = Get<RateAs>("RatePanel");
        Do("call Star3 onClick");
        // Star3 shows starsOn 0 to 2 and hides starsOff in the same slots, while the last two
        // slots show their off versions.
        Assert.Equal(new[] { true, true, true, false, false }, rate.starsOn.Select(s => s.activeSelf));
        Assert.Equal(new[] { false, false, false, true, true }, rate.starsOff.Select(s => s.activeSelf));
        // Deactivating the panel resets every star to off.
        rate.gameObject.SetActive(false);
        Assert.DoesNotContain(rate.starsOn, s => s.activeSelf);
        Assert.All(rate.starsOff, s => Assert.True(s.activeSelf));
    }

    [Fact]
    public void BackgroundsScrollAndTheWorldIsPutIn()
    {
        Load(0);
        Do("wait 1");
        // Offsets are compared with Time.time to 4 decimals: the borders move at -1 per second and
        // the background at -0.1 per second.
        Assert.Equal(-Time.time, Get<BordersOffset>("Borders").mat.mainTextureOffset.x, 4);
        Assert.Equal(-0.1f * Time.time, Get<Image>("ScrollBackground").material.GetTextureOffset("_MainTex").x, 4);
        Assert.NotNull(GameObject.Find("World(Clone)"));
    }

    /// <summary>
    /// The variables WithLanguage overrides and restores, in the same order as its saved array.
    /// </summary>
    static readonly string[] Vars = { "STEAM_LANGUAGE", "NO_STEAM", "LANG" };

    static void WithLanguage(string steam, string noSteam, string lang, Action test)
    {
        // Saves the current values, including null for unset ones, so that finally can put them
        // back.
        string[] saved = Vars.Select(Environment.GetEnvironmentVariable).ToArray();
        FieldInfo instance = typeof(LocalizationManager).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic);
        try
        {
            Environment.SetEnvironmentVariable("STEAM_LANGUAGE", steam);
            Environment.SetEnvironmentVariable("NO_STEAM", noSteam);
            Environment.SetEnvironmentVariable("LANG", lang);
            // Clearing the cached instance makes LocalizationManager read the variables again on
            // next use. It is cleared again in finally so that later tests are unaffected.
            instance.SetValue(null, null);
            test();
        }
        finally
        {
            for (int i = 0; i < Vars.Length; i++) Environment.SetEnvironmentVariable(Vars[i], saved[i]);
            instance.SetValue(null, null);
        }
    }

    /// <summary>
    /// The Steam language wins over LANG even when LANG names English.
    /// </summary>
    [Fact]
    public void TextsTakeTheSteamLanguage() => WithLanguage("russian", null, "en_US.UTF-8", () =>
    {
        Load(0);
        Assert.Equal("Играть", Get<Text>("PlayText").text);
    });

    /// <summary>
    /// An unsupported Steam language gives English rather than the LANG language. With NO_STEAM
    /// set, the Steam language is ignored and LANG picks Chinese. With NO_STEAM set and an
    /// unsupported LANG, the result is English again.
    /// </summary>
    [Theory]
    [InlineData("german", null, "ru_RU.UTF-8", "Play")]
    [InlineData("russian", "1", "zh_CN.UTF-8", "开始游戏")]
    [InlineData(null, "1", "de_DE.UTF-8", "Play")]
    public void LanguageFallsBackToEnglishThenToEmpty(string steam, string noSteam, string lang, string play) => WithLanguage(steam, noSteam, lang, () =>
    {
        Load(0);
        Assert.Equal(play, Get<Text>("PlayText").text);
        // The title text stays the same in every language.
        Assert.Equal("Garage Master", Get<Text>("TitleText").text);
        // An unknown key yields an empty string, not the key itself or null.
        Assert.Equal("", LocalizationManager.Instance.GetLocalText("_NO_SUCH_KEY"));
    });
}
