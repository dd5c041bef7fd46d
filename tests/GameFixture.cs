// One game started in this test process the way the example host starts it, for the tests that
// look at what the screen listing does not show. The tests of the "Game" collection share it, one
// after another; each leaves it in the hall.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GameFixture
{
    public readonly string prefsFile = Path.GetTempFileName();

    public GameFixture()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        ExampleHost.buildScene();
        Host.run(1);
    }

    /// <summary>
    /// Plays a round from the hall's PlayBtn until the results, then goes home.
    /// </summary>
    public static void playRound(Action duringRound = null)
    {
        Assert.True(Host.click("PlayBtn"));
        Host.click("Guide(Clone)");
        if (duringRound != null)
        {
            duringRound();
        }
        for (int i = 0; i < 300 && !Host.click("Clearing/RetrunBtn"); i++)
        {
            Host.run(1);
        }
        Host.run(0.5f);
        Assert.True(OS_GameManager.Interface.currentState.Equals(GameState.Hall));
    }
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
