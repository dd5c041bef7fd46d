// One game started in this test process the way the example host starts it (with a profile that
// owns every skin), for the tests that look at what the screen listing does not show. The tests of the "Game" collection share it, one
// after another; each leaves it in the hall.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameFixture
{
    public readonly string prefsFile = Path.GetTempFileName();

    public GameFixture()
    {
        File.WriteAllText(prefsFile, "playerData\tUser_Skins#1:2:3:4:5:6\n");
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        ExampleHost.buildScene();
        Host.run(1);
    }

    /// <summary>
    /// The lines the game logs while action runs.
    /// </summary>
    public static string[] logOf(Action action)
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString().Trim().Split('\n');
    }

    public static OS_Snake player
    {
        get { return BaseManage<OS_MainSnake>.Manage.snake; }
    }

    public static bool running
    {
        get { return BaseManage<OS_MainSnake>.Manage.couldBeRunning; }
    }

    /// <summary>
    /// The active children of a scene node that hold a T.
    /// </summary>
    public static List<T> under<T>(string path)
    {
        Transform tm = GameObject.Find(path).transform;
        return Enumerable.Range(0, tm.childCount).Select(tm.GetChild).Where(child => child.gameObject.activeSelf)
            .Select(child => child.GetComponent<T>()).Where(t => t != null).ToList();
    }

    /// <summary>
    /// Drags sideways until the snake's head is in lane x.
    /// </summary>
    public static void steerTo(float x)
    {
        for (int i = 0; i < 20 && running && Math.Abs(x - player.headPoint.x) > 0.1f; i++)
        {
            float distance = x - player.headPoint.x;
            Host.drag(Math.Sign(distance) * 10, 0, Math.Max(0.02f, Math.Abs(distance) / SingleClass<OS_User>.Manage.agility - 0.02f));
        }
    }

    /// <summary>
    /// Steers out of the lane of a hole or hinder just ahead, so that a round lasts.
    /// </summary>
    public static void dodgeHolesAndHinders()
    {
        OS_MapObj danger = !running ? null : under<OS_Map>("OSGame/GameMap").SelectMany(map => map.mapObjList)
            .FirstOrDefault(o => (o is OS_Hole || o is OS_Hinder) && Math.Abs(o.transform.position.x - player.headPoint.x) < 0.6f && o.transform.position.z - player.headPoint.z > 0 && o.transform.position.z - player.headPoint.z < 4);
        if (danger != null)
        {
            steerTo(danger.transform.position.x == 0 ? 1 : 0);
        }
    }

    /// <summary>
    /// Plays a round from the hall's PlayBtn until the results, then goes home.
    /// </summary>
    public static void playRound(Action duringRound = null)
    {
        Assert.True(Host.click("PlayBtn"));
        Host.click("Guide(Clone)");
        try
        {
            if (duringRound != null)
            {
                duringRound();
                steerTo(0);
            }
        }
        finally
        {
            finishRound();
        }
    }

    /// <summary>
    /// Waits for the round's results, then goes home.
    /// </summary>
    public static void finishRound()
    {
        Host.click("Guide(Clone)");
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
