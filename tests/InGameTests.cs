// Jobs of the started game that the screen does not show: the clock, the scenery, sound,
// analytics and saving on pause or focus loss.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs against the one game that GameFixture started, shared by every test in the Game collection,
/// so state left by one test is seen by the next. The tests drive the clock with Host.run and
/// clicks with Host.click, and some send application messages straight to the game. They then read
/// the scene, the sound sources, the log or the prefs file, and several tests put back the settings
/// they change.
/// </summary>
[Collection("Game")]
public class InGameTests
{
    private readonly GameFixture game;

    public InGameTests(GameFixture game)
    {
        this.game = game;
    }

    [Fact]
    public void alarmsTickEverySecondAndReportDueOnce()
    {
        List<string> reports = new List<string>();
        // An alarm two hours ahead reports every second: after 2 s there are two reports, the last
        // not yet due and with 01:59:5x left.
        BaseManage<TimeManager>.Manage.addAlarmClock(TimeManager.AlarmClockType.onlineGift, DateTime.Now.AddHours(2), (due, hhmmss) => reports.Add(due + " " + hhmmss));
        Host.run(2);
        Assert.Equal(2, reports.Count);
        Assert.Matches("^False 01:59:5[0-9]$", reports[1]);

        reports.Clear();
        // An alarm already past reports due just once, at 00:00:00, even though 3 s pass.
        BaseManage<TimeManager>.Manage.addAlarmClock(TimeManager.AlarmClockType.onlineGift, DateTime.Now.AddSeconds(-5), (due, hhmmss) => reports.Add(due + " " + hhmmss));
        Host.run(3);
        Assert.Equal("True 00:00:00", Assert.Single(reports));
    }

    [Fact]
    public void anAccountChangeDoesNotBuildTheGameAgain()
    {
        Transform canvas = GameObject.Find("OSGame/GameCanvas").transform;
        int children = canvas.childCount;
        NativeConnect.Connect.callChangeAccount("");
        Host.run(0.5f);
        // The account change must neither add canvas children nor a second camera manager.
        Assert.Equal(children, canvas.childCount);
        Assert.Single(GameObject.Find("OSGame/GameCamera").transform.GetComponentsInChildren<OS_CameraManager>());
    }

    [Fact]
    public void eachHallShowsOneSceneryAndSnowOrSunDropsItems()
    {
        Transform bg = GameObject.Find("OSGame/GameCamera/BG").transform;
        HashSet<string> seen = new HashSet<string>();
        // Sceneries are picked at random, so the switch repeats until all three have been seen, up
        // to 60 tries.
        for (int i = 0; i < 60 && seen.Count < 3; i++)
        {
            SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.SwitchScenery);
            Transform shown = Enumerable.Range(0, bg.childCount).Select(bg.GetChild).Single(child => child.gameObject.activeSelf);
            seen.Add(shown.name);
            if (shown.name != "Night(Clone)")
            {
                // Items fall from y 20 to -15 in 10 s: those above 13 dropped in the last 2 s.
                Host.run(2);
                SpriteRenderer[] dropped = shown.Find("Effect").GetComponentsInChildren<SpriteRenderer>().Where(item => item.transform.localPosition.y > 13).ToArray();
                // Items fall from y 20 to -15 in 10 s, so those still above 13 fell in the last 2
                // s: 3 to 5 drops in 2 s.
                Assert.InRange(dropped.Length, 3, 5);
                Assert.All(dropped, item => Assert.StartsWith(shown.name.Replace("(Clone)", "_"), item.sprite.name));
            }
        }
        Assert.Equal(new[] { "Night(Clone)", "Snowy(Clone)", "Sunny(Clone)" }, seen.OrderBy(name => name));
    }

    [Fact]
    public void roundMusicPlaysInARoundAndNothingPlaysWithSoundOff()
    {
        AudioSource bgm = SoundManager.Manage.GetComponentsInChildren<AudioSource>()[0];
        bool musicInRound = false;
        // The callback is run during the round, so it catches music that stops once the round
        // ends.
        GameFixture.playRound(() => musicInRound = bgm.isPlaying && bgm.clip.name == "clip_2001");
        Assert.True(musicInRound);
        Assert.False(bgm.isPlaying);
        Assert.Contains(SoundManager.Manage.GetComponentsInChildren<AudioSource>(), source => source.clip != null && source.clip.name == "clip_1001");

        // The button shows the current state, so clicking On turns the sound off.
        Host.click("SettingBtn");
        Host.click("Sound/On");
        Host.click("Bg/CloseBtn");
        Host.run(1.5f);
        GameFixture.playRound(() => musicInRound = bgm.isPlaying);
        Assert.False(musicInRound);
        Assert.DoesNotContain(SoundManager.Manage.GetComponentsInChildren<AudioSource>(), source => source.isPlaying);

        Host.click("SettingBtn");
        Host.click("Sound/Off");
        Host.click("Bg/CloseBtn");
        // After sound is turned back on, the close click plays the button sound.
        Assert.True(SoundManager.Manage.clipIsPlayIng((int)SoundClip.Button));
    }

    [Fact]
    public void soundSavedOffStaysOffInANewSoundManager()
    {
        // As at a new start: sound saved off by an earlier run, and the SoundManager built anew.
        PlayerPrefs.SetInt("ppSoundPlayState", 0);
        UnityEngine.Object.Destroy(SoundManager.Manage.gameObject);
        bool musicInRound = true;
        GameFixture.playRound(() => musicInRound = SoundManager.Manage.GetComponentsInChildren<AudioSource>()[0].isPlaying);
        Assert.False(musicInRound);
        Assert.DoesNotContain(SoundManager.Manage.GetComponentsInChildren<AudioSource>(), source => source.isPlaying);

        // Turned on the way the settings window does it (its buttons still show the state it opened with).
        SoundManager.Manage.SavePlayState = 1;
        // Opening and closing the window applies the state without pressing a sound button, and
        // the close click should then make a sound.
        Host.click("SettingBtn");
        Host.click("Bg/CloseBtn");
        Assert.True(SoundManager.Manage.clipIsPlayIng((int)SoundClip.Button));
    }

    [Fact]
    public void analyticsEventsAreLoggedAndEmptyFieldsRefused()
    {
        string[] log = GameFixture.logOf(() =>
        {
            Host.click("Bottom/ShareBtn");
            Host.click("Bottom/ADBtn");
            GA_Ctrl.click_Challenge("", true);
        });
        // The share button logs one event, the ad button logs none, and the empty field is refused
        // with an error line.
        Assert.Equal(new[] { "New GA Event:HomeScreen-Click", "Error: PostEvent parameter have null" }, log);
    }

    [Fact]
    public void profileIsSavedOnPauseAndOnFocusLoss()
    {
        Host.click("SettingBtn");
        int agility = SingleClass<OS_User>.Manage.agility;
        // The step is chosen so that agility really changes within 1 to 10.
        Host.click(agility < 10 ? "Agility/Add" : "Agility/Subtract");
        string changed = "User_Agility#" + SingleClass<OS_User>.Manage.agility;
        Assert.DoesNotContain(changed, File.ReadAllText(game.prefsFile));
        // Losing pause and gaining focus do not save, but a pause does.
        Host.sendApplicationMessage("OnApplicationPause", false);
        Host.sendApplicationMessage("OnApplicationFocus", true);
        Assert.DoesNotContain(changed, File.ReadAllText(game.prefsFile));
        Host.sendApplicationMessage("OnApplicationPause", true);
        Assert.Contains(changed, File.ReadAllText(game.prefsFile));

        Host.click(agility < 10 ? "Agility/Subtract" : "Agility/Add");
        // Losing focus also saves, which is how the undone step reaches the file.
        Host.sendApplicationMessage("OnApplicationFocus", false);
        Assert.Contains("User_Agility#" + agility, File.ReadAllText(game.prefsFile));
        Host.click("Bg/CloseBtn");
    }
}
