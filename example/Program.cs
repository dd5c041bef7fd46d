// The example host: it does the Unity player's part for the game. It builds the scene objects the
// scripts find by path and one object holding OS_GameManager, then reads commands from standard
// input, one a line, and prints Debug.Log lines as they come:
//     wait S          run S seconds of game time
//     click PATH [N]  click the active Button whose path ends with PATH (the Nth where several do)
//     drag DX DY S    hold the left button, move the mouse DX, DY pixels each frame for S seconds
//     screen          list the active Buttons, Texts and TextMeshes
//     quit            OnApplicationQuit, then exit (as does the end of input)
using System;
using System.Globalization;
using UnityEngine;

public static class ExampleHost
{
    public static void buildScene()
    {
        Transform game = node("OSGame", null);
        node("GameSnake", game);
        node("GameMap", game);
        Transform canvas = node("GameCanvas", game);
        node("GameWindow", canvas);
        node("Battle", canvas);
        node("BG", node("GameCamera", game));
        node("GameEffects", game);
        node("GameProps", game);
        node("GameManager", null).gameObject.AddComponent<OS_GameManager>();
    }

    private static Transform node(string name, Transform parent)
    {
        GameObject go = new GameObject();
        go.name = name;
        go.transform.SetParent(parent, false);
        return go.transform;
    }

    /// <summary>
    /// Runs one command line; false once the game has quit.
    /// </summary>
    public static bool runCommand(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        Console.WriteLine("> " + line.Trim());
        switch (words[0])
        {
            case "wait":
                Host.run(number(words[1]));
                break;
            case "click":
                string path = line.Trim().Substring(6).Trim();
                int nth = 0;
                if (words.Length > 2 && int.TryParse(words[words.Length - 1], out nth))
                {
                    path = path.Substring(0, path.LastIndexOf(' ')).Trim();
                }
                if (!Host.click(path, nth))
                {
                    Console.WriteLine("no active button at " + path);
                }
                break;
            case "drag":
                Host.drag(number(words[1]), number(words[2]), number(words[3]));
                break;
            case "screen":
                Host.screen().ForEach(Console.WriteLine);
                break;
            case "quit":
                Host.sendApplicationMessage("OnApplicationQuit");
                return false;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
        return true;
    }

    private static float number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    public static void Main()
    {
        buildScene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!runCommand(line))
            {
                return;
            }
        }
        runCommand("quit");
    }
}
