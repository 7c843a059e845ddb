// Splash, prologue, save data, labels, settings, starting point, quit and pause, reset, server time;
// then the rules they rest on: the INITIALIZE steps, the starting-point bounds, the quit states.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests cover the start-up path from splash and prologue into the game, then what a start writes
/// to or reads from the prefs: save data, language, settings, starting point, quit and pause
/// states, reset and server time. Tests start scenes on new devices and read prefs through Pref.
/// Times are stored as colon-separated fields that Parse turns back into a DateTime, so the tests
/// can compare them with the local clock within a few minutes. Sounds clears what each sound
/// channel has played, then runs one command, so only that command's clips are returned.
/// </summary>
public class StartUpTests
{
    static csGameController Gc => csGameController.Inst;
    static string Pref(string key) => csData.Inst.GetString(key);

    // The clips the game controller's sound channels play for one host command.
    static string Sounds(string command)
    {
        AudioSource[] channels = GameObject.Find("GameController").GetComponents<AudioSource>();
        // Clearing first leaves only this command's clips.
        foreach (AudioSource c in channels) c.played.Clear();
        Play.Do(command);
        // No clip played gives an empty string.
        return string.Join(",", channels.SelectMany(c => c.played));
    }

    static UILabel Setting(string name) => Gc.settingBox.transform.Find(name).GetComponent<UILabel>();

    static DateTime Parse(string saved)
    {
        // Takes six integer fields in the order year, month, day, hour, minute, second; fewer
        // fields or non-numbers throw.
        int[] x = saved.Split(':').Select(int.Parse).ToArray();
        return new DateTime(x[0], x[1], x[2], x[3], x[4], x[5]);
    }

    // --- the game's features ---

    [Fact]
    public void SplashShowsTheGenuineNoticeOpensTheHomepageAndEscapeQuits()
    {
        Play.NewDevice();
        // Scene 0 is the splash, run for 40 frames.
        Play.Start(0, 40);
        Assert.StartsWith("Get Genuine", Play.Label("BarLabel"));
        Assert.NotNull(GameObject.Find("version"));
        Assert.EndsWith("...", Play.Label("StateLabel"));
        Assert.Contains("OpenURL: " + csWords.APP_HOMEPAGE, Play.Do("click Splash Download"));
        // Thirty more frames still show no game controller, so the splash has not moved on to the
        // game.
        Engine.Run(30);
        Assert.Null(UnityEngine.Object.FindObjectOfType<csGameController>());
        Assert.Contains("Quit", Play.Do("key escape"));
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void TappingThroughThePrologueSetsTheFlagAndLoadsTheGame()
    {
        Play.NewDevice();
        Play.Start(3);
        Assert.False(csData.Inst.GetBool(csWords.PROLOGUE));
        Play.Do("tap");
        Engine.Run(2);
        Assert.True(csData.Inst.GetBool(csWords.PROLOGUE));
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<csGameController>());
    }

    [Theory]
    [InlineData(true, 2)]
    [InlineData(false, 0)]
    public void SaveDataIsWrittenOnceAndSurvivesARestartLaunchesCountedOnline(bool online, int launches)
    {
        Play.NewDevice(online);
        // Scene 3 is the prologue; five frames are enough for the first-run initialisation.
        Play.Start(3, 5);
        Assert.Equal(4, csData.Inst.GetInt(csWords.INITIALIZE));
        Assert.Equal(1, csData.Inst.GetInt(csWords.HERO_LEVEL + 0));
        // The stored value is kept to show the second start does not rewrite it.
        string crypto = Pref(csWords.CRYTO);
        csData.Inst.Set(csWords.MUSIC_VOL, 0.4f);
        Play.Start(3, 5);
        Assert.Equal(0.4f, csData.Inst.GetFloat(csWords.MUSIC_VOL));
        Assert.Equal(crypto, Pref(csWords.CRYTO));
        // Only online starts are counted: two starts give 2, and offline gives 0.
        Assert.Equal(launches, csData.Inst.GetInt(csWords.NUMBEROFLAUNCH));
    }

    [Theory]
    [InlineData("English", LanguageUID.ENGLISH, "Restart")]
    [InlineData("Korean", LanguageUID.KOREAN, "재시작")]
    public void LocalisedLabelsShowTheSystemLanguage(string system, LanguageUID language, string restart)
    {
        Play.NewDevice(language: system);
        Play.Start(2, 2);
        Assert.Equal(language, Linguist.Inst.currentLanguage);
        Assert.Equal(restart, Play.Label("RestartBtnLabel"));
        // Every localised label matches its string in the chosen language.
        foreach (csLocalize l in UnityEngine.Object.FindObjectsOfType<csLocalize>())
            Assert.Equal(Linguist.Inst.GetString(l.id, language), l.GetComponent<UILabel>().text);
    }

    [Fact]
    public void SettingsFlipAndAreReadBackNextStart()
    {
        Play.NewDevice();
        Play.Start(2, 2);
        foreach (string mode in new[] { "AutoMode", "ShakeMode", "BatteryMode" })
        {
            // Each mode starts off, and one click turns it on.
            Assert.Equal("off", Setting(mode + "Label").text);
            Play.Do("click GameController " + mode + " " + mode + "Label");
            Assert.Equal("on", Setting(mode + "Label").text);
        }
        // Sound stopped and resumed leaves no channel muted, the idle ones included.
        csSoundManager sfx = GameObject.Find("GameController").GetComponent<csSoundManager>();
        sfx.StopSound();
        sfx.ResumeSound();
        Assert.DoesNotContain(sfx.GetComponents<AudioSource>(), c => c.mute);
        Play.Do("click GameController SFXSpeaker");
        Play.Do("click GameController MusicSpeaker");
        // Each VolumeDown takes 0.2 off: music 1 becomes 0.8 after one step, and sound 1 becomes
        // 0.6 after two.
        Play.Do("click Music VolumeDown");
        Play.Do("click GameController VolumeDown");
        Play.Do("click GameController VolumeDown");
        Assert.Equal("audioOff", Gc.sfxSpr.spriteName);
        Assert.Equal("musicOff", Gc.mscSpr.spriteName);

        // A new run on the same prefs must show every setting as it was left.
        Play.Start(2, 2);
        foreach (string mode in new[] { "AutoMode", "ShakeMode", "BatteryMode" })
            Assert.Equal("on", Setting(mode + "Label").text);
        Assert.True(csData.Inst.isIdle && csData.Inst.isShake && csData.Inst.isBatterySave);
        Assert.Equal("audioOff", Gc.sfxSpr.spriteName);
        Assert.Equal("musicOff", Gc.mscSpr.spriteName);
        Assert.Equal(0.8f, Gc.mscVolBarSpr.fillAmount, 3);
        Assert.Equal(0.6f, Gc.sfxVolBarSpr.fillAmount, 3);
        // With sound off, even an accepted step plays no clip.
        Assert.Equal("", Sounds("click GameController StartingPointPlus"));
    }

    [Fact]
    public void StartingPointStepsUpToTheSavedPointAndRefusesPastIt()
    {
        Play.NewDevice();
        Play.Start(2, 2);
        // Two saved points allow 0 m, 1000 m and 3000 m.
        csData.Inst.Set(csWords.STARTING_POINT, 2);
        // sound7 marks a refused step, here below zero; sound6 marks an accepted one.
        Assert.Equal("sound7", Sounds("click GameController StartingPointMinus"));
        Assert.Equal("sound6", Sounds("click GameController StartingPointPlus"));
        Assert.Equal("1000 m", Gc.startingMoveXLbl.text);
        Play.Do("click GameController StartingPointPlus");
        Assert.Equal("3000 m", Gc.startingMoveXLbl.text);
        // Past the saved point the step is refused and the label stays.
        Assert.Equal("sound7", Sounds("click GameController StartingPointPlus"));
        Assert.Equal("3000 m", Gc.startingMoveXLbl.text);
        Play.Do("click GameController StartingPointMinus");
        Play.Do("click GameController StartingPointMinus");
        Assert.Equal("0 m", Gc.startingMoveXLbl.text);
        Play.Do("click GameController StartingPointMax");
        Assert.Equal("3000 m", Gc.startingMoveXLbl.text);
        Play.Do("click Tutorial ShowBattleUI BattleUI");
        Play.Do("click GameController StartToBattle");
        // The battle begins a little past the chosen point.
        Assert.InRange(csMove.Inst.MoveX, 3001, 3100);
    }

    [Fact]
    public void EscapeInTownOpensTheQuitBoxNoClosesItYesSavesAndQuits()
    {
        Play.Town();
        Play.Do("key escape");
        Engine.Run(20);
        Assert.Equal(csGameController.UI_STATE.QUIT, Gc.uState);
        // The box slides in over 20 frames: y 0 is shown, y 1000 is hidden.
        Assert.Equal(0f, Gc.quitBox.transform.localPosition.y, 1);
        Assert.True(Gc.warnBox.activeSelf);
        Play.Do("click GameController QuitNoBtn");
        Engine.Run(20);
        Assert.Equal(csGameController.UI_STATE.IDLE, Gc.uState);
        Assert.Equal(1000f, Gc.quitBox.transform.localPosition.y, 1);
        // With never-show-again set, a later escape skips the warning box.
        Play.Do("click GameController OnNeverShowAgain true");
        Play.Do("key escape");
        Assert.False(Gc.warnBox.activeSelf);
        Assert.Contains("Quit", Play.Do("click GameController QuitYesBtn"));
        Assert.True(Application.QuitRequested);
        // The quit writes the exit time over the value an unset save holds.
        Assert.NotEqual("2100:1:1:0:0:0", Pref(csWords.EXIT_TIME));
    }

    [Fact]
    public void EscapeInBattleOpensTheStopBoxAndYesRestartsTheRoad()
    {
        Play.Town();
        Play.Do("click GameController StartToBattle");
        Play.Do("key escape");
        // In battle, escape opens the stop box instead of the quit box.
        Assert.Equal(csGameController.UI_STATE.UPDOWN, Gc.uState);
        Play.Do("click GameController QuitNoBtn");
        Engine.Run(20);
        Assert.Equal(1000f, Gc.stopBox.transform.localPosition.y, 1);
        Play.Do("key escape");
        Engine.Run(20);
        Assert.Equal(0f, Gc.stopBox.transform.localPosition.y, 1);
        csGameController before = Gc;
        Play.Do("click GameController QuitYesBtn");
        Engine.Run(2);
        // Yes reloads the scene, so a new controller starts in town and the app keeps running.
        Assert.NotSame(before, Gc);
        Assert.Equal(csGameController.GAME_STATE.TOWN, Gc.gState);
        Assert.False(Application.QuitRequested);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SaveAndQuitNeedsTheInternetThenSavesToTheCloudAndQuits(bool online)
    {
        Play.Town(online);
        Engine.Run(10);
        Play.Do("key escape");
        string said = Play.Do("click GameController SaveAndQuit");
        // The app quits, and the ad manager is ready to close, only when online.
        Assert.Equal(online, Application.QuitRequested);
        Assert.Equal(online, csAdmobManager.Inst.isCloseReady);
        if (!online)
        {
            // Offline, the info label asks for the internet and nothing is saved.
            Assert.Equal(Linguist.Inst.GetString(StringUID.INTERNET_REACHABLITY), Gc.infoLbl.text);
            return;
        }
        Assert.Contains("snapshot", said);
        Assert.StartsWith("saving", Play.Label("QuitBoxLabel"));
        // The exit time written is the current time, within five minutes.
        Assert.InRange((Parse(Pref(csWords.EXIT_TIME)) - DateTime.Now).TotalMinutes, -5, 5);
        // a quit under way ignores No
        Play.Do("click GameController QuitNoBtn");
        Assert.Equal(csGameController.UI_STATE.QUIT, Gc.uState);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PausingWritesTheExitTimeOnlyOnline(bool online)
    {
        // Offline, the pause leaves the unset value in place.
        Play.NewDevice(online);
        Play.Start(2, 10);
        Engine.ApplicationPause(true);
        Engine.Run(1);
        if (online) Assert.InRange((Parse(Pref(csWords.EXIT_TIME)) - DateTime.Now).TotalMinutes, -5, 5);
        else Assert.Equal("2100:1:1:0:0:0", Pref(csWords.EXIT_TIME));
    }

    [Fact]
    public void ResetClearsTheSaveButTheKeptPrefsAndLoadsThePrologue()
    {
        Play.Town(true);
        Play.Do("click GameController MusicSpeaker");
        Play.Do("click GameController AutoMode AutoModeLabel");
        csData.Inst.Set(csWords.STARTING_POINT, 3);
        // FULL_SPEED survives the reset, while STARTING_POINT is cleared.
        csData.Inst.Set(csWords.FULL_SPEED, 2);
        Play.Do("click GameController Reset");
        Engine.Run(1);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<csPrologue>());
        Assert.Null(UnityEngine.Object.FindObjectOfType<csGameController>());
        Assert.False(csData.Inst.GetBool(csWords.PROLOGUE));
        Assert.False(csData.Inst.GetBool(csWords.IDLE));
        Assert.Equal(0, csData.Inst.GetInt(csWords.STARTING_POINT));
        // The launch count goes back to zero.
        Assert.Equal(0, csData.Inst.GetInt(csWords.NUMBEROFLAUNCH));
        Assert.True(csData.Inst.GetBool(csWords.MUSIC));
        Assert.True(csData.Inst.GetBool(csWords.GOOGLE_PLAY));
        Assert.Equal(4, csData.Inst.GetInt(csWords.INITIALIZE));
        Assert.Equal(2, csData.Inst.GetInt(csWords.FULL_SPEED));
        // The hero starts again at level 1.
        Assert.Equal(1, csData.Inst.GetInt(csWords.HERO_LEVEL + 0));
    }

    [Fact]
    public void FirstLaunchWritesTheServerTimeLaterLaunchesKeepIt()
    {
        Play.NewDevice(true);
        Play.Start(2, 10);
        // The first online start takes its time from the server, which here is close to the local
        // clock.
        Assert.InRange((Parse(Pref(csWords.FIRST_PLAY_TIME)) - DateTime.Now).TotalMinutes, -5, 5);
        Assert.InRange((csTimer.Inst.GetCurrentTime() - DateTime.Now).TotalMinutes, -5, 5);
        csData.Inst.Set(csWords.FIRST_PLAY_TIME, "2020:1:1:0:0:0");
        Play.Start(2, 10);
        // A later start keeps whatever first-play time is saved.
        Assert.Equal("2020:1:1:0:0:0", Pref(csWords.FIRST_PLAY_TIME));
    }

    [Fact]
    public void WithTheServerDownTheGameStillStarts()
    {
        Play.NewDevice(true);
        // Nothing listens on port 1, so every server call fails.
        Environment.SetEnvironmentVariable("GAME_HOSTS", "time.example=127.0.0.1:1;games.publisher.example=127.0.0.1:1");
        Play.Start(2, 10);
        Assert.Equal("0", Gc.goldLbl.text);
        Assert.Equal("off", Setting("AutoModeLabel").text);
        // With no server time the first-play time falls back to a fixed value.
        Assert.Equal("2016:1:1:0:0:0", Pref(csWords.FIRST_PLAY_TIME));
        Play.Do("click Tutorial ShowBattleUI BattleUI");
        Play.Do("click GameController StartToBattle");
        Assert.Equal(csGameController.GAME_STATE.BATTLE, Gc.gState);
    }

    // --- the rules ---

    // A save that stopped at step s runs the steps after it, once, in order: 1 defaults, 2 look unlocks copied to the
    // hero's keys, 3 the saved times, 4 the starting point from the bosses beaten.
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void InitializeRunsOnlyTheStepsNotYetReached(int step)
    {
        Play.NewDevice();
        // The first start brings INITIALIZE up to 4.
        Play.Start(3, 1);
        // Rewinds the save to the given step, then sets a value each later step would overwrite.
        csData.Inst.Set(csWords.INITIALIZE, step);
        csData.Inst.Set(csWords.MUSIC_VOL, 0.4f);
        csData.Inst.Set(csWords.HERO_LOOK_UNLOCK + 3, true);
        csData.Inst.Set(csWords.EXIT_TIME, "2020:1:1:0:0:0");
        csData.Inst.Set(csWords.NUMBER_OF_BOSS, 5);
        // For example, step 2 runs steps 3 and 4 only: the volume stays 0.4, hero 0's look stays
        // locked, the exit time is reset, and the starting point becomes 5 from the five bosses.
        Play.Start(3, 1);
        Assert.Equal(4, csData.Inst.GetInt(csWords.INITIALIZE));
        Assert.Equal(step < 1 ? 1f : 0.4f, csData.Inst.GetFloat(csWords.MUSIC_VOL));
        Assert.Equal(step < 2, csData.Inst.GetBool(csWords.HERO_LOOK_UNLOCK + 0 + 3));
        Assert.Equal(step < 3 ? "2100:1:1:0:0:0" : "2020:1:1:0:0:0", Pref(csWords.EXIT_TIME));
        Assert.Equal(step < 4 ? 5 : 0, csData.Inst.GetInt(csWords.STARTING_POINT));
    }

    [Fact]
    public void WithNoPointSavedTheStartingPointStaysAtZero()
    {
        Play.NewDevice();
        Play.Start(2, 2);
        // With no point saved, plus and minus are both refused.
        Assert.Equal("sound7", Sounds("click GameController StartingPointPlus"));
        Assert.Equal("sound7", Sounds("click GameController StartingPointMinus"));
        // Max is accepted but stays at 0 m.
        Assert.Equal("sound6", Sounds("click GameController StartingPointMax"));
        Assert.Equal("0 m", Gc.startingMoveXLbl.text);
        Play.Do("click Tutorial ShowBattleUI BattleUI");
        Play.Do("click GameController StartToBattle");
        // The battle begins just past zero.
        Assert.InRange(csMove.Inst.MoveX, 1, 100);
    }

    [Fact]
    public void QuitBoxStates()
    {
        Play.Town(true);
        // Play Games connected: the middle (save and quit) button shows
        Play.Do("key escape");
        Assert.True(Gc.quitBtns[1].gameObject.activeSelf);
        // Escape again is No
        Play.Do("key escape");
        Assert.Equal(csGameController.UI_STATE.IDLE, Gc.uState);
        // a box already down: Escape leaves the quit box alone
        Play.Do("click GameController ShowBtn SettingBox");
        Play.Do("key escape");
        Engine.Run(20);
        // Escape neither changes the state nor moves the quit box while the settings box is down.
        Assert.Equal(csGameController.UI_STATE.IDLE, Gc.uState);
        Assert.Equal(1000f, Gc.quitBox.transform.localPosition.y, 1);
        // once a quit is under way, Yes does not save a second time
        Play.Do("click GameController QuitYesBtn");
        // Overwrites the time the first Yes wrote, so the second Yes is seen not to write it
        // again.
        csData.Inst.Set(csWords.EXIT_TIME, "2020:1:1:0:0:0");
        Play.Do("click GameController QuitYesBtn");
        Assert.Equal("2020:1:1:0:0:0", Pref(csWords.EXIT_TIME));
    }
}
