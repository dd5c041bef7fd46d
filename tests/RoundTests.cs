// A round's jobs, played through the example host in a fresh game: PlayBtn, the guide, drags to
// steer, and the screen to read life, positions and scores. A straight run on the shipped map eats
// the start food and the feast, hits the wall, the spike weed, the rockfall and falls into the
// hole of the sixth segment. Block and food values, the track's mirroring and the rival vary from
// run to run, so the tests check what happens where, not exact numbers.
using System.Linq;
using Xunit;

/// <summary>
/// This class has no collection, because each GameRun starts its own game.
/// </summary>
public class RoundTests
{
    /// <summary>
    /// Every round waits a second, presses PlayBtn and dismisses the guide.
    /// </summary>
    private static readonly string[] start = { "wait 1", "click PlayBtn", "click Guide(Clone)" };

    private static string[] round(params string[] commands)
    {
        return start.Concat(commands).ToArray();
    }

    [Fact]
    public void theRunStartsAfterTheGuideSpeedsUpAndTheTrackStreams()
    {
        // The first screen is taken with the guide still up, then four more at 1, 2, 7 and 8
        // seconds after it.
        var output = new GameRun().play("wait 1", "click PlayBtn", "wait 1", "screen", "click Guide(Clone)",
            "wait 1", "screen", "wait 1", "screen", "wait 5", "screen", "wait 1", "screen");

        Assert.Contains("Battle/Guide(Clone)", output.screens[0]);
        Assert.Contains("Battle_MaxScore(Clone): 历史最高: 0", output.screens[0]);
        Assert.DoesNotContain("OS_WHall", output.screens[0]);
        // player returns life, x, y and z at indexes 0 to 3, and the player's z is still 0 under
        // the guide.
        Assert.Equal(0, GameRun.Output.player(output.screens[0])[3]);
        Assert.DoesNotContain("Guide", output.screens[1]);
        float[] z = output.screens.Skip(1).Select(s => GameRun.Output.player(s)[3]).ToArray();
        // The first second covers 4 to 4.1, and a later second covers at least 0.08 more, so the
        // run has sped up.
        Assert.InRange(z[1] - z[0], 4, 4.1f);
        Assert.True(z[3] - z[2] > z[1] - z[0] + 0.08f);
        // At the start every map piece lies before z 48. Eight seconds on, none lies before 16 and
        // some reach 48, so the track has streamed forward.
        Assert.All(GameRun.Output.textMeshes(output.screens[0], "GameMap/"), piece => Assert.True(piece[3] < 48));
        var later = GameRun.Output.textMeshes(output.screens[4], "GameMap/");
        Assert.DoesNotContain(later, piece => piece[3] < 16);
        Assert.Contains(later, piece => piece[3] >= 48);
    }

    [Fact]
    public void aDragSteersScaledByAgility()
    {
        // The same drag moves a player with agility 2 by about 0.4 and one with agility 10 by
        // about 2.
        float[] slow = GameRun.Output.player(new GameRun("User_Agility#2").play(round("wait 0.5", "drag 4 0 0.5", "screen")).screens[0]);
        float[] fast = GameRun.Output.player(new GameRun("User_Agility#10").play(round("wait 0.5", "drag -4 0 0.5", "screen")).screens[0]);
        Assert.InRange(slow[1], 0.3f, 0.5f);
        Assert.InRange(fast[1], -2.1f, -1.9f);
    }

    [Fact]
    public void foodAddsItsValueToLifeAndShowsIt()
    {
        var output = new GameRun().play(round("wait 1", "screen", "wait 0.5", "screen"));
        // Life is 4 at the start, with a food worth 5 at x 0 and z 10. Half a second later life is
        // 9, +5 flies up and that food is gone from its place.
        Assert.Equal(4, GameRun.Output.player(output.screens[0])[0]);
        Assert.Contains(GameRun.Output.textMeshes(output.screens[0], "Food_0"), food => food[0] == 5 && food[1] == 0 && food[3] == 10);
        Assert.Equal(9, GameRun.Output.player(output.screens[1])[0]);
        Assert.Contains("Battle/FlyWord(Clone): +5", output.screens[1]);
        Assert.DoesNotContain(GameRun.Output.textMeshes(output.screens[1], "Food_0"), food => food[1] == 0 && food[3] == 10);
    }

    [Fact]
    public void blocksBurnOneHpPerHitAndBreakAtZero()
    {
        var output = new GameRun().play(round(new[] { "wait 8" }.Concat(GameRun.sample(0.1f, 40)).ToArray()));
        string before = output.screens[0];
        // textMeshes gives value, x, y and z, and the block in lane 0 is the one the straight run
        // hits.
        float hp = GameRun.Output.textMeshes(before, "Block_0").Single(b => b[1] == 0)[0];
        float life = GameRun.Output.player(before)[0];
        Assert.DoesNotContain("历史最高: 1", before);

        string hitting = output.screens.First(s => GameRun.Output.textMeshes(s, "Block_0").Any(b => b[1] == 0 && b[0] < hp));
        float left = GameRun.Output.textMeshes(hitting, "Block_0").Single(b => b[1] == 0)[0];
        float[] snake = GameRun.Output.player(hitting);
        // Life falls by exactly the hp burned so far, and the best score equals it. For example,
        // hp 14 with 11 left means life is down 3 and the best is 3.
        Assert.Equal(life - (hp - left), snake[0]);
        Assert.Contains("历史最高: " + (hp - left), hitting);
        // The head is about 1 short of the block at 42 while hitting it.
        Assert.InRange(snake[3], 40.5f, 41.5f);

        string broken = output.screens.First(s => !GameRun.Output.textMeshes(s, "Block_0").Any(b => b[1] == 0));
        // Once the lane-0 block breaks, life is down by its full hp, and the lane-1 block at z 42
        // still stands.
        Assert.Equal(life - hp, GameRun.Output.player(broken)[0]);
        Assert.Contains("历史最高: " + hp, broken);
        Assert.Contains(GameRun.Output.textMeshes(broken, "Block_0"), b => b[1] == 1 && b[3] == 42);
    }

    [Fact]
    public void aBrokenGodBlockStartsASpurt()
    {
        // Eight to the right reaches lane 2, where no Block_1 is left by the first screen, and the
        // spurt then covers about 10 in a second.
        var output = new GameRun().play(round("wait 6", "drag 8 0 0.5", "wait 4", "screen", "wait 1", "screen"));
        float[] spurt = output.screens.Select(GameRun.Output.player).Select(p => p[3]).ToArray();
        Assert.DoesNotContain(GameRun.Output.textMeshes(output.screens[0], "Block_1"), b => b[1] == 2);
        Assert.InRange(spurt[1] - spurt[0], 9.9f, 10.1f);
    }

    [Fact]
    public void hazardsHalveCutSwallowAndStop()
    {
        var output = new GameRun().play(round(new[] { "wait 12" }.Concat(GameRun.sample(0.2f, 75)).ToArray()));
        // Only screens still showing the snake's Lift are read.
        float[][] snake = output.screens.Where(s => s.Contains("Snake(Clone)/Lift")).Select(GameRun.Output.player).ToArray();
        // Spike weed at z 56 and the rock at z 73, with no food in lane 0 from z 53 to 59 or 69 to 77.
        float[][] spike = snake.Where(p => p[3] > 53 && p[3] < 59).ToArray();
        // Spike weed takes half the life, rounded up, so from 9 it leaves 4.
        Assert.Equal(spike[0][0] - System.Math.Ceiling(spike[0][0] / 2), spike.Last()[0]);
        float[][] rock = snake.Where(p => p[3] > 69 && p[3] < 77).ToArray();
        // The rock takes at least 2 and leaves at least 1.
        Assert.InRange(rock.Last()[0], 1, rock[0][0] - 2);
        float[] falling = snake.Last();
        // The last sample is falling, below y -1, into the hole at z 92, and the results screen
        // shows.
        Assert.True(falling[2] < -1);
        Assert.Equal(92, falling[3], 1);
        Assert.Contains("Clearing/RetrunBtn", output.screens.Last());

        // Steered left at 13 seconds, the snake stops at z 84.2 near x -2 and stays there for two
        // seconds.
        var stopped = new GameRun().play(round("wait 13", "drag -8 0 0.5", "wait 12", "screen", "wait 2", "screen"));
        float[] first = GameRun.Output.player(stopped.screens[0]);
        float[] second = GameRun.Output.player(stopped.screens[1]);
        Assert.Equal(84.2f, second[3], 0.1f);
        Assert.Equal(first[3], second[3], 0.01f);
        Assert.InRange(second[1], -2.3f, -1.9f);
    }

    [Fact]
    public void aPortalLeadsToTheBonusLevelAndBack()
    {
        // The start food first: nine nodes must all file into the portal.
        var output = new GameRun().play(round("wait 1.3", "drag 8 0 0.5", "wait 2.5", "screen", "wait 1.5", "screen", "drag 8 0 0.5", "wait 5", "screen"));
        // The player enters the bonus level at y 100 with all nine segments.
        float[] bonus = GameRun.Output.player(output.screens[0]);
        Assert.InRange(bonus[2], 100, 101);
        Assert.Equal(9, bonus[0]);
        // Five kinds of /TL piece make up the bonus level.
        Assert.Equal(5, output.screens[0].Split('\n').Select(l => l.Split("/TL")).Where(p => p.Length > 1).Select(p => p[1][0]).Distinct().Count());
        Assert.InRange(GameRun.Output.player(output.screens[1])[2], 100, 101);
        float[] back = GameRun.Output.player(output.screens[2]);
        // The player is back on the track near y 0, with no map piece left above y 50.
        Assert.InRange(back[2], 0, 1);
        Assert.DoesNotContain(GameRun.Output.textMeshes(output.screens[2], "GameMap/"), piece => piece[2] > 50);
    }

    [Fact]
    public void deathSettlesGoldBestScoreAndTasks()
    {
        // The profile starts with 10 gold.
        GameRun run = new GameRun("User_Gold#10");
        var output = run.play(round("wait 30", "screen", "click RetrunBtn", "screen"));
        string results = output.screens[0];
        // Dying at 16 gives a score and best of 16 and one gold, for 11 in all, with no revive. It
        // also shows a task event, the hall's score and award signal, and saves both to the
        // profile.
        Assert.Contains("Center/Score/Text: 16", results);
        Assert.Contains("Center/MaxScore/Text: 16", results);
        Assert.Contains("Clearing/Gold/Text: +1", results);
        Assert.DoesNotContain("Revive/", results);
        Assert.Contains("GoldNum/Num: 11", results);
        Assert.Contains("New GA Event:Task-1", output.log);
        Assert.Contains("OS_WHall(Clone)/Score/num: 16", output.screens[1]);
        Assert.Contains("Bottom/AwardBtn/Signal: !", output.screens[1]);
        Assert.DoesNotContain("Battle/", output.screens[1]);
        Assert.Contains("User_FulfilTasks#1:2", run.profile);
        Assert.Contains("User_TopScore#16", run.profile);
    }
}
