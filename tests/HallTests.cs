// The hall's jobs, each played through the example host in a fresh game: clicks in, screen out.
using System;
using System.Linq;
using Xunit;

/// <summary>
/// Each test starts a GameRun seeded with profile entries written as key#value, then plays a script
/// of clicks, waits and "screen" commands through the example host. It checks the collected screen
/// dumps, the log and the saved profile and prefs. A run can be played again, and the second play
/// starts from whatever the first one saved, which makes the quit-and-restart checks possible.
/// </summary>
public class HallTests
{
    /// <summary>
    /// Screen lines give the full path of each object, so this prefix marks objects inside the hall
    /// window.
    /// </summary>
    private const string hall = "OS_WHall(Clone)/";

    [Fact]
    public void startOpensTheHallWithBestScoreAndGold()
    {
        // At 0.1 s the gold counter is already shown but the hall buttons are not; by 0.3 s the
        // hall, its best score and the snake are on screen.
        var output = new GameRun("User_TopScore#120", "User_Gold#300").play("wait 0.1", "screen", "wait 0.2", "screen");

        Assert.Contains("GoldNum/Num: 300", output.screens[0]);
        Assert.DoesNotContain("PlayBtn", output.screens[0]);
        Assert.Contains(hall + "PlayBtn", output.screens[1]);
        Assert.Contains(hall + "Bottom/ShopBtn", output.screens[1]);
        Assert.Contains(hall + "Score/num: 120", output.screens[1]);
        Assert.Contains("Snake(Clone)/Lift: 4", output.screens[1]);
        Assert.Contains("Food_0(Clone)/Life", output.screens[1]);
    }

    [Fact]
    public void settingsToggleSoundAndKeepAgilityWithinOneToTen()
    {
        GameRun run = new GameRun("User_Agility#9");
        // Starting from agility 9, the two Add clicks stop at 10.
        var first = run.play("wait 1", "click SettingBtn", "screen", "click Sound/On", "click Agility/Add", "click Agility/Add", "screen", "click Bg/CloseBtn", "screen");

        Assert.Contains("Sound/On", first.screens[0]);
        Assert.Contains("Agility/Value: 9", first.screens[0]);
        Assert.Contains("Sound/Off", first.screens[1]);
        Assert.DoesNotContain("Sound/On", first.screens[1]);
        Assert.Contains("Agility/Value: 10", first.screens[1]);
        Assert.DoesNotContain("OS_WSetting", first.screens[2]);
        // Sound off is saved to prefs as 0, and agility is saved in the profile.
        Assert.Contains("ppSoundPlayState\t0", run.prefs);
        Assert.Contains("User_Agility#10", run.profile);

        // This second play on the same run starts from the saved state: sound is still off and
        // agility is 10. Ten Subtract clicks go 10 to 1 in nine steps, and the tenth stays at 1.
        var second = run.play("wait 1", "click SettingBtn", "screen",
            "click Agility/Subtract", "click Agility/Subtract", "click Agility/Subtract", "click Agility/Subtract", "click Agility/Subtract",
            "click Agility/Subtract", "click Agility/Subtract", "click Agility/Subtract", "click Agility/Subtract", "click Agility/Subtract", "screen");
        Assert.Contains("Sound/Off", second.screens[0]);
        Assert.Contains("Agility/Value: 10", second.screens[0]);
        Assert.Contains("Agility/Value: 1", second.screens[1]);
        Assert.Contains("User_Agility#1", run.profile);
    }

    [Fact]
    public void lotteryPaysRaisesThePriceAndUnlocksTheHeaviestLockedSkin()
    {
        GameRun run = new GameRun("User_Gold#2000");
        var output = run.play("wait 1", "click Bottom/ShopBtn", "click LotteryBtn", "screen", "wait 5.2", "screen",
            "click SkinObtain(Clone)/Bg/CloseBtn", "screen", "click OS_WShop(Clone)/CloseBtn", "screen");

        // The first draw costs 500 (2000 to 1500), and the price shown for the next draw rises to
        // 600.
        Assert.Contains("GoldNum/Num: 1500", output.screens[0]);
        Assert.Contains("LotteryBtn/Gold: 600", output.screens[0]);
        Assert.DoesNotContain("SkinObtain", output.screens[0]);
        Assert.Contains("New GA Event:SkinUse-2", output.log);
        // The skin window shows up only after the 5.2 s wait, not right after the draw.
        Assert.Contains("SkinObtain(Clone)/Bg/CloseBtn", output.screens[1]);
        Assert.DoesNotContain("SkinObtain", output.screens[2]);
        Assert.DoesNotContain("OS_WShop", output.screens[3]);
        // Skin 2 joins skin 1 in the profile, becomes the equipped skin, and the raised price is
        // saved.
        Assert.Contains("User_Skins#1:2", run.profile);
        Assert.Contains("User_EquipSkin#2", run.profile);
        Assert.Contains("User_Lottery#600", run.profile);
    }

    [Fact]
    public void shopRefusesWhatCannotBeHad()
    {
        var poor = new GameRun("User_Gold#100").play("wait 1", "click Bottom/ShopBtn", "screen", "click LotteryBtn", "screen",
            "wait 1.1", "click Content/Item(Clone)", "screen");
        // The shop is read before the draw to check the video count shown on a locked skin.
        Assert.Contains("Item(Clone)/Lock/video/Num: 3", poor.screens[0]);
        // With 100 gold the draw is refused with a tooltip, and the gold stays at 100.
        Assert.Contains("Tooltip", GameRun.Output.line(poor.screens[1], "Lack of gold COINS"));
        Assert.Contains("GoldNum/Num: 100", poor.screens[1]);
        // The 1.1 s wait lets the first tooltip go, so this screen shows the tooltip raised by the
        // item click.
        Assert.Contains("Bg/Text: Video is loading", poor.screens[2]);

        GameRun rich = new GameRun("User_Gold#2000", "User_Skins#1:2:3:4:5:6");
        // With all six skins owned, the click on Item(Clone) 2 equips skin 3, and the draw after
        // it is refused without taking gold.
        var all = rich.play("wait 1", "click Bottom/ShopBtn", "click Content/Item(Clone) 2", "click LotteryBtn", "screen", "click OS_WShop(Clone)/CloseBtn");
        Assert.Contains("New GA Event:SkinUse-3", all.log);
        Assert.Contains("Bg/Text: All skin has been unlocked", all.screens[0]);
        Assert.Contains("GoldNum/Num: 2000", all.screens[0]);
        Assert.Contains("User_EquipSkin#3", rich.profile);

        // A fresh profile has not unlocked the skin behind Item(Clone) 1.
        var locked = new GameRun().play("wait 1", "click Bottom/ShopBtn", "click Content/Item(Clone) 1", "screen");
        Assert.Contains("Bg/Text: not unlock", locked.screens[0]);
    }

    [Fact]
    public void challengeRowsShowTheirStateAndAClaimPaysTheReward()
    {
        // Tasks 1 and 2 are done and task 1 is already claimed, so only task 2 can be claimed,
        // which lights the "!" on the award button.
        GameRun run = new GameRun("User_Gold#10", "User_FulfilTasks#1:2", "User_TaskAward#1");
        var output = run.play("wait 1", "screen", "click Bottom/AwardBtn", "screen", "click CanReceive/GetAward", "screen", "wait 3", "screen");

        Assert.Contains(hall + "Bottom/AwardBtn/Signal: !", output.screens[0]);
        string rows = output.screens[1];
        Assert.Contains("Content/Task/Label/Text: Scorer", rows);
        Assert.DoesNotContain("Content/Task/Unfinished", rows);
        Assert.DoesNotContain("Content/Task/CanReceive", rows);
        Assert.Contains("Task(Clone)/CanReceive/Gold/Text: 60", rows);
        Assert.Single(rows.Split('\n'), l => l.EndsWith("CanReceive/GetAward"));
        // Besides the one claimable row, five rows are unfinished.
        Assert.Equal(5, rows.Split('\n').Count(l => l.Contains("Unfinished/Gold/Text")));
        Assert.DoesNotContain("GetAward", output.screens[2]);
        Assert.DoesNotContain("Signal", output.screens[2]);
        // Right after the claim the counter still shows 10; it shows 70 (10 + 60) only after the 3
        // s wait.
        Assert.Contains("GoldNum/Num: 10\n", output.screens[2]);
        Assert.Contains("GoldNum/Num: 70\n", output.screens[3]);
        Assert.Contains("User_TaskAward#1:2", run.profile);
    }

    [Fact]
    public void loginAwardShowsAtTheNextHallOnceDueAndSignPaysTheDay()
    {
        string yesterday = DateTime.Now.AddDays(-1).ToString();
        // With the next award due yesterday, the window stays hidden on the first hall and shows
        // on the hall reached after a round.
        GameRun run = new GameRun("User_LoginAwardId#2", "User_LoginAwardTime#" + yesterday);
        var output = run.play("wait 1.5", "screen", "click PlayBtn", "click Guide(Clone)", "wait 60", "click RetrunBtn", "screen", "click Bg/SignBtn", "wait 3", "screen");

        Assert.DoesNotContain("OS_WLoginAward", output.screens[0]);
        string award = output.screens[1];
        Assert.Contains("OS_WLoginAward(Clone)/Bg/SignBtn", award);
        // After day 2 was taken, the sign pays day 3's +100, and the award id moves to 3.
        Assert.Contains("Row1/Day3/Num/Text: +100", award);
        Assert.Contains("Row2/Day7/Day/Text: Day 7", award);
        int goldBefore = int.Parse(GameRun.Output.line(award, "GoldNum/Num").Split(": ")[1]);
        Assert.DoesNotContain("OS_WLoginAward", output.screens[2]);
        Assert.Contains("GoldNum/Num: " + (goldBefore + 100) + "\n", output.screens[2]);
        Assert.Contains("User_LoginAwardId#3", run.profile);
        string next = run.profile.First(pair => pair.StartsWith("User_LoginAwardTime#")).Substring(20);
        // The next due time is saved about one day ahead, checked as between 23 and 24 hours from
        // now.
        Assert.InRange(Convert.ToDateTime(next), DateTime.Now.AddHours(23), DateTime.Now.AddDays(1));
    }

    [Fact]
    public void theSeventhLoginGiftIsTheLast()
    {
        GameRun run = new GameRun("User_LoginAwardId#6", "User_LoginAwardTime#" + DateTime.Now.AddDays(-1));
        var output = run.play("wait 1", "click PlayBtn", "click Guide(Clone)", "wait 60", "click RetrunBtn", "screen", "click Bg/SignBtn", "wait 3", "screen",
            "click PlayBtn", "wait 60", "click RetrunBtn", "screen");

        int goldBefore = int.Parse(GameRun.Output.line(output.screens[0], "GoldNum/Num").Split(": ")[1]);
        // Day 7 pays 500, and after it no award window opens on the next hall, even though a round
        // has been played.
        Assert.Contains("GoldNum/Num: " + (goldBefore + 500) + "\n", output.screens[1]);
        Assert.Contains(hall + "PlayBtn", output.screens[2]);
        Assert.DoesNotContain("OS_WLoginAward", output.screens[2]);
        Assert.Contains("User_LoginAwardId#7", run.profile);
    }

    [Fact]
    public void adButtonsAnswerThatNoVideoIsLoaded()
    {
        var output = new GameRun().play("wait 1", "click SuperPlayBtn", "screen", "wait 1.1", "screen", "click VideoBtn", "screen",
            "wait 1.1", "click Bottom/ADBtn", "screen");
        // The tooltip has gone again after 1.1 s, so each ad button's answer can be checked on its
        // own.
        Assert.Contains("TooltipManager(Clone)/Bg/Text: Video is loading", output.screens[0]);
        Assert.Contains(hall + "PlayBtn", output.screens[0]);
        Assert.DoesNotContain("TooltipManager", output.screens[1]);
        Assert.Contains("Bg/Text: Video is loading", output.screens[2]);
        Assert.DoesNotContain("TooltipManager", output.screens[3]);

        GameRun noAds = new GameRun();
        // Prefs are written as key, tab, value, one per line; ADS 1 marks the ads as already
        // removed.
        System.IO.File.AppendAllText(noAds.prefsFile, "ADS\t1\n");
        Assert.Contains("Bg/Text: Already have", noAds.play("wait 1", "click Bottom/ADBtn", "screen").screens[0]);
    }

    [Fact]
    public void profileSurvivesAQuitAndANewStart()
    {
        GameRun run = new GameRun("User_FulfilTasks#1");
        // The claim of task 1 and one Add click must survive the quit: gold goes from 0 to 50, and
        // agility to 6.
        run.play("wait 1", "click Bottom/AwardBtn", "click CanReceive/GetAward", "click OS_WChallenge(Clone)/CloseBtn",
            "click SettingBtn", "click Agility/Add", "click Bg/CloseBtn", "wait 3", "quit");

        var output = run.play("wait 1", "screen", "click SettingBtn", "screen", "click Bg/CloseBtn", "click Bottom/AwardBtn", "screen");
        Assert.Contains("GoldNum/Num: 50\n", output.screens[0]);
        Assert.Contains("Agility/Value: 6", output.screens[1]);
        Assert.DoesNotContain("GetAward", output.screens[2]);
        Assert.DoesNotContain("Content/Task/Unfinished", output.screens[2]);
    }

    [Fact]
    public void aNewDayResetsTheOnlineGift()
    {
        // The result never equals today: 45 gives 46, 299 gives 300, 300 gives 1 and 366 gives 67.
        int otherDay = DateTime.Now.DayOfYear % 300 + 1;
        GameRun run = new GameRun("User_GameDayOfYear#" + otherDay, "User_OnlineAwardId#4");
        run.play("wait 1.5");
        Assert.Contains("User_GameDayOfYear#" + DateTime.Now.DayOfYear, run.profile);
        // At start the stored day is set to today, and the online gift goes back to 1.
        Assert.Contains("User_OnlineAwardId#1", run.profile);
    }
}
