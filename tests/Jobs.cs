/*
 * Plays the game end to end through Scene, pulling tissues, tapping named objects, pressing back
 * and letting seconds pass, then checks screens, script fields, player prefs and printed lines.
 * Each test gets its own temporary prefs file and sends the console into a string writer, so
 * sounds, ads, store results and opened links are checked as text. The prefs path, the console and
 * statics such as menuScript.inGame and Host.quit are shared by the whole process, hence parallel
 * test runs are turned off. Calling Start again reloads the scene but keeps the prefs file, so
 * saved scores and unlocks carry over within a test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Billing;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job of the game, run through the start program's scene as a player would.</summary>
public class Jobs : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance per test, so each test starts from its own empty file with
    /// nothing saved by another test; Dispose deletes it.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();
    readonly StringWriter output = new StringWriter();

    public Jobs()
    {
        PlayerPrefs.FilePath = prefs;
        Console.SetOut(output);
    }

    public void Dispose() => File.Delete(prefs);

    /// <summary>
    /// Loads a fresh scene and lets one second pass before the test acts on it.
    /// </summary>
    static Scene Start()
    {
        Scene game = Scene.Load();
        game.Wait(1);
        return game;
    }

    /// <summary>
    /// Asserts each pull succeeds, so a refused pull fails the test at that step.
    /// </summary>
    static void Pull(Scene game, int times)
    {
        for (int i = 0; i < times; i++) Assert.True(game.Pull());
    }

    /// <summary>
    /// Single throws unless exactly one object is in the box; gives its renderer's material name,
    /// or null when it has no Renderer.
    /// </summary>
    static string InBoxLook() => Scene.InBox().Single().GetComponent<Renderer>()?.material.name;

    /// <summary>
    /// Escaping makes the dots and question marks in printed links match literally; all output
    /// captured so far is counted.
    /// </summary>
    int Count(string printed) => Regex.Matches(output.ToString(), Regex.Escape(printed)).Count;

    [Fact]
    public void J01_MenuAtStartAndHighScoreAfterRestart()
    {
        Scene game = Start();
        menuScript menu = game.Menu;
        Assert.Contains("[Menu canvas] Title: Tissue Box | UnlockHint: Survive the earthquake", game.Screen());
        Assert.Equal("", menu.bestTimeScore.text);
        Assert.True(menu.Arrow != null);
        Assert.Equal(-1.7f, Scene.InBox().Single().transform.position.y);
        Assert.Contains("sound: menu music", output.ToString());
        // Reading the z angle half a second apart checks that the music icon keeps turning on the
        // menu.
        float tilt = menu.MusicIco.transform.rotation.eulerAngles.z;
        game.Wait(0.5f);
        Assert.NotEqual(tilt, menu.MusicIco.transform.rotation.eulerAngles.z);

        Pull(game, 2);
        Assert.True(menu.Arrow == null);
        game.Back();
        game = Start();
        Assert.Equal("High Score 2", game.Menu.bestTimeScore.text);
        Assert.True(game.Menu.Arrow == null);
    }

    [Fact]
    public void J02_TimedGameCountsDownToTheFinishScreen()
    {
        Scene game = Start();
        float plane = game.Menu.FakeTissuePlane.transform.position.y;
        Pull(game, 3);
        game.Wait(0.5f);
        Assert.True(menuScript.inGame);
        // 87 is 90 minus the 3 pulls made; J04 expects the first clock on the 90th pull.
        Assert.Contains("[In-game canvas] Count: 3 | Time: 30s | ToNextClock: 87", game.Screen());
        Assert.True(game.Menu.FakeTissuePlane.transform.position.y < plane);
        // Counting from the pulls, 24.9 s have gone, leaving 5.1 shown as 06s and, a second later,
        // 4.1 as 05s, so the shown time rounds up.
        game.Wait(24.4f);
        Assert.Equal("06s", game.Menu.TimeText.text);
        Assert.Equal(255, game.Menu.TimeText.color.g);
        game.Wait(1);
        Assert.Equal("05s", game.Menu.TimeText.text);
        Assert.Equal(0, game.Menu.TimeText.color.g);
        // The round ends between 29.4 and 30.4 s after the pulls, saving the 3 tissues.
        game.Wait(3.5f);
        Assert.True(menuScript.inGame);
        game.Wait(1);
        Assert.False(menuScript.inGame);
        Assert.Equal("3\nTissues", game.Menu.FinalScore.text);
        Assert.Equal(3, PlayerPrefs.GetInt("score"));
        game.Wait(1);
        Assert.Empty(Scene.InBox());
        Assert.False(game.Pull());
    }

    [Fact]
    public void J03_ColouredToyFigureAndGoldenTissues()
    {
        Scene game = Start();
        // Pulls 25 to 34 each show one of color2 to color7, never the same twice running; pulls 24
        // and 35 are white.
        Pull(game, 24);
        Assert.Equal("white", InBoxLook());
        var colours = new List<string>();
        for (int n = 25; n <= 34; n++)
        {
            Pull(game, 1);
            colours.Add(InBoxLook());
        }
        Assert.All(colours, c => Assert.Matches("^color[2-7]$", c));
        Assert.All(colours.Skip(1).Zip(colours), p => Assert.NotEqual(p.First, p.Second));
        Pull(game, 1);
        Assert.Equal("white", InBoxLook());

        // After 50 pulls the toy figure is in the box and stays through a wait; pulling it counts
        // as the 51st tissue.
        Pull(game, 15);
        Assert.Equal("TeddyTag", Scene.InBox().Single().tag);
        game.Wait(1);
        Assert.Equal("TeddyTag", Scene.InBox().Single().tag);
        Pull(game, 1);
        Assert.Equal("51", game.Menu.CountText.text);
        Assert.Equal("white", InBoxLook());

        // After 80 pulls the gold material shows with its particles playing; the 81st pull ends
        // the output with the gold sound.
        Pull(game, 29);
        Assert.Equal("goldMAT", InBoxLook());
        Assert.True(game.GoldenParticle.activeSelf && game.GoldenParticle.GetComponent<ParticleSystem>().isPlaying);
        Pull(game, 1);
        Assert.EndsWith("sound: golds", output.ToString().Trim());
        string[] sounds = output.ToString().Split('\n').Where(l => l.StartsWith("sound: music")).ToArray();
        Assert.Equal(79, sounds.Length);
        Assert.All(sounds.Skip(1).Zip(sounds), p => Assert.NotEqual(p.First, p.Second));

        // Done-tissue objects exist after 99 pulls and are gone after the 100th; after 150 the toy
        // figure is back in the box.
        Pull(game, 18);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("TissueDoneTag"));
        Pull(game, 1);
        Assert.Empty(GameObject.FindGameObjectsWithTag("TissueDoneTag"));
        Pull(game, 50);
        Assert.Equal("TeddyTag", Scene.InBox().Single().tag);
    }

    [Fact]
    public void J04_ClockTappedGivesTenSecondsInGreen()
    {
        Scene game = Start();
        Pull(game, 89);
        Assert.False(game.Clock.activeSelf);
        Pull(game, 1);
        Assert.True(game.Clock.activeSelf);
        Assert.Equal("0", game.Menu.timeBonusWhen.GetComponent<UnityEngine.UI.Text>().text);
        // A tap hides the clock, raises the time above 30 s and zeroes the red channel until 1.5 s
        // later.
        game.Tap("Clock");
        Assert.False(game.Clock.activeSelf);
        Assert.True(int.Parse(game.Menu.TimeText.text.TrimEnd('s')) > 30);
        Assert.Equal(0, game.Menu.TimeText.color.r);
        game.Wait(1.5f);
        Assert.Equal(255, game.Menu.TimeText.color.r);
    }

    [Fact]
    public void J04_ClockLeftAloneGoesAndTheNextComesAt205()
    {
        Scene game = Start();
        Pull(game, 90);
        game.Wait(8.4f);
        Assert.True(game.Clock.activeSelf);
        game.Wait(0.2f);
        Assert.False(game.Clock.activeSelf);
        Assert.True(int.Parse(game.Menu.TimeText.text.TrimEnd('s')) < 20);
        // 90 + 114 = 204 pulls show no clock; the 205th brings the next one.
        Pull(game, 114);
        Assert.False(game.Clock.activeSelf);
        Pull(game, 1);
        Assert.True(game.Clock.activeSelf);
    }

    [Fact]
    public void J05_BackToMenuSavesOnlyABetterScore()
    {
        Scene game = Start();
        Pull(game, 51);
        game.Wait(3);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("TissueDoneTag"));
        game.Back();
        Assert.False(menuScript.inGame);
        Assert.Equal("High Score 51", game.Menu.bestTimeScore.text);
        Assert.True(game.MenuCanvas.enabled && !game.InGameCanvas.enabled);
        Assert.Empty(GameObject.FindGameObjectsWithTag("TissueDoneTag"));

        // A one-pull game left through the Back button does not replace the saved 51.
        Pull(game, 1);
        game.Wait(1);
        game.Tap("Back");
        Assert.Equal("High Score 51", game.Menu.bestTimeScore.text);

        // 33 s outlasts the 30 s round, so Restart on the finish screen saves the better 60.
        Pull(game, 60);
        game.Wait(33);
        game.Tap("Restart");
        Assert.Equal("High Score 60", game.Menu.bestTimeScore.text);
        Assert.True(game.MenuCanvas.enabled && !game.FinishCanvas.enabled);
    }

    [Fact]
    public void J06_BackKeyOnTheMenuAndInHelp()
    {
        Scene game = Start();
        // The prompt clears within 2 s; two presses in a row then do not quit, but one more a
        // second later does.
        game.Back();
        Assert.Equal("Press back\nagain to exit", game.Menu.pressbackagain.text);
        game.Wait(2);
        Assert.Equal("", game.Menu.pressbackagain.text);
        game.Back();
        game.Back();
        Assert.False(Host.quit);
        game.Wait(1);
        game.Back();
        Assert.True(Host.quit);

        game = Start();
        game.Tap("Help");
        game.Back();
        Assert.True(game.MenuCanvas.enabled && !game.HelpCanvas.enabled);
        Assert.False(Host.quit);
    }

    [Fact]
    public void J07_HelpOpensAndCloses()
    {
        Scene game = Start();
        game.Tap("Help");
        Assert.True(game.HelpCanvas.enabled && !game.MenuCanvas.enabled);
        game.Tap("HelpBack");
        Assert.True(game.MenuCanvas.enabled && !game.HelpCanvas.enabled);
    }

    [Fact]
    public void J08_FreeModeNeverCountsNorTimes()
    {
        Scene game = Start();
        // In free mode the game is still on after 31 s with nothing counted and no in-game canvas;
        // a second tap turns it off and restores the menu music.
        game.Tap("FreeMode");
        Assert.Equal("Free mode on", game.Menu.FreeModeText.text);
        Assert.EndsWith("sound: free mode music", output.ToString().Trim());
        Pull(game, 3);
        game.Wait(31);
        Assert.True(menuScript.inGame);
        Assert.Equal(0, menuScript.TissueCount);
        Assert.False(game.InGameCanvas.enabled);
        Pull(game, 1);
        game.Back();
        Assert.False(menuScript.inGame);
        game.Tap("FreeMode");
        Assert.Equal("Free mode off", game.Menu.FreeModeText.text);
        Assert.EndsWith("sound: menu music", output.ToString().Trim());
    }

    [Fact]
    public void J09_RollEarthquakeAndTheGoldenBoxUnlock()
    {
        Scene game = Start();
        // The pull totals reach 90, 205, 335 and 480, each tapping the clock shown there, so the
        // gaps grow by 15: 115, 130, 145.
        foreach (int pulls in new[] { 90, 115, 130, 145 })
        {
            Pull(game, pulls);
            game.Tap("Clock");
        }
        Assert.NotEqual(0, game.CameraParent.transform.rotation.eulerAngles.z);
        Pull(game, 20);
        Assert.False(game.Lights.activeSelf);
        game.Wait(4);
        Assert.True(game.Lights.activeSelf);
        Assert.InRange(game.Camera.fieldOfView, 59.8f, 60f);
        Assert.Equal(5, game.CameraParent.transform.rotation.eulerAngles.x, 0.1f);
        Assert.True(game.Camera.transform.position.magnitude > 0);
        Assert.Equal(0, PlayerPrefs.GetInt("goldenBoxUnlocked"));
        // 21.5 s later, still in the round, the golden box is unlocked and saved; 8 s after that
        // the camera is back at rest.
        game.Wait(21.5f);
        Assert.True(menuScript.inGame);
        Assert.Equal("Unlocked Golden\nTissue Box", game.Menu.InGameHint.text);
        Assert.Equal(1, PlayerPrefs.GetInt("goldenBoxUnlocked"));
        game.Wait(8);
        Assert.InRange(game.Camera.fieldOfView, 75f, 75.2f);
        Assert.Equal(0, game.Camera.transform.position.magnitude);
    }

    [Fact]
    public void J10_GoldenBoxSwitchesOnlyOnceUnlocked()
    {
        Scene game = Start();
        // Locked, the tap keeps the wooden box; unlocked, it switches to golden, the choice
        // survives a reload, and another tap restores wooden.
        game.Tap("GoldenBox");
        Assert.Equal("wooden", game.Box.GetComponent<MeshRenderer>().material.name);
        PlayerPrefs.SetInt("goldenBoxUnlocked", 1);
        game = Start();
        Assert.Equal("", game.Menu.Unlockedwhen.text);
        game.Tap("GoldenBox");
        Assert.Equal("golden", game.Box.GetComponent<MeshRenderer>().material.name);
        game = Start();
        Assert.Equal("golden", game.Box.GetComponent<MeshRenderer>().material.name);
        game.Tap("GoldenBox");
        Assert.Equal("wooden", game.Box.GetComponent<MeshRenderer>().material.name);
    }

    [Fact]
    public void J11_LightCyclesBlueRedPlain()
    {
        Scene game = Start();
        var seen = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            game.Tap("Light");
            seen.Add(game.BlueLight.activeSelf ? "blue" : game.RedLight.activeSelf ? "red" : game.MainLight.GetComponent<Light>().enabled ? "plain" : "none");
        }
        Assert.Equal(new[] { "blue", "red", "plain" }, seen);
        Assert.Equal(3, Count("sound: click"));
    }

    [Fact]
    public void J12_SoundOffAndOn()
    {
        Scene game = Start();
        game.Tap("Music");
        Assert.True(AudioListener.pause);
        Assert.Equal(0.5f, game.MusicIcon.color.a);
        game.Tap("Light");
        Assert.Equal(0, Count("sound: click"));
        game.Tap("Music");
        Assert.False(AudioListener.pause);
        Assert.Equal(0.9f, game.MusicIcon.color.a);
    }

    [Fact]
    public void J13_BannerAtTheMenuInterstitialEveryOtherGame()
    {
        Scene game = Start();
        Assert.Contains("ad: banner shown at the top", output.ToString());
        // Each round is one pull and 30.2 s to the finish; rounds 1 and 3 show an interstitial,
        // hiding Back and Restart meanwhile, so the count goes 1, 1, 2.
        for (int round = 1; round <= 3; round++)
        {
            Pull(game, 1);
            game.Wait(30.2f);
            Assert.True(game.FinishCanvas.enabled);
            bool ad = round != 2;
            Assert.True(ad == (!game.BackButton.activeSelf && !game.Menu.restartIco.activeSelf), "round " + round);
            game.Wait(2);
            Assert.Equal(round == 3 ? 2 : 1, Count("ad: interstitial shown"));
            Assert.True(game.BackButton.activeSelf && game.Menu.restartIco.activeSelf);
            game.Tap("Restart");
        }
    }

    class PayingStore : IStore
    {
        /// <summary>
        /// Reports every purchase as paid by calling the callback at once with true.
        /// </summary>
        public void Purchase(string productId, Action<bool> paid) => paid(true);
    }

    [Fact]
    public void J14_RemoveAdsOnlyWhenPaid()
    {
        Scene game = Start();
        // The store the game starts with reports the purchase as not paid, so the ads stay.
        game.Tap("NoAds");
        Assert.Contains("store: remove_ads not paid", output.ToString());
        Assert.True(AdManager.Instance != null && GameObject.Find("NoAds") != null);

        IAPManager.Instance.store = new PayingStore();
        game.Tap("NoAds");
        Assert.True(AdManager.Instance == null && GameObject.Find("NoAds") == null);
        // Clearing the output leaves the checks below only the reloaded game, which prints no ad.
        output.GetStringBuilder().Clear();
        game = Start();
        Assert.DoesNotContain("ad: banner", output.ToString());
        Pull(game, 1);
        game.Wait(32);
        Assert.DoesNotContain("ad: interstitial", output.ToString());
    }

    [Fact]
    public void J15_LinksOpenInTheBrowser()
    {
        Scene game = Start();
        // Google Play and Rate open the same store page, so it is printed twice.
        foreach (string link in new[] { "GooglePlay", "Rate", "Facebook", "Privacy" }) game.Tap(link);
        Assert.Equal(2, Count("open https://play.google.com/store/apps/details?id=com.example.tissuegame"));
        Assert.Equal(1, Count("open https://www.facebook.com/examplegamepage"));
        Assert.Equal(1, Count("open https://docs.google.com/document/d/EXAMPLE_DOCUMENT_ID/edit?usp=sharing"));
    }

    [Fact]
    public void J16_PausedTimeIsNeverCounted()
    {
        Scene game = Start();
        Pull(game, 1);
        game.Wait(2);
        // Five paused seconds add nothing; after resuming, 1.7 to 2.01 s of the next 2 s must be
        // counted.
        Timer.Instance.Pause();
        float elapsed = Timer.Instance._elapsedSeconds;
        game.Wait(5);
        Assert.Equal(elapsed, Timer.Instance._elapsedSeconds);
        Timer.Instance.Resume();
        game.Wait(2);
        Assert.InRange(Timer.Instance._elapsedSeconds - elapsed, 1.7f, 2.01f);
    }
}
