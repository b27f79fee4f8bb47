using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh, as the example does, with its saved progress in a new
/// temporary file and a fixed random seed, and plays it through the example's typed commands.
/// </summary>
public abstract class GameTests
{
    static GameTests()
    {
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
    }

    public GameTests()
    {
        PlayerPrefs.filePath = Path.GetTempFileName();
        UnityEngine.Random.InitState(7);
        Program.Boot();
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            Program.Run(command);
        }
    }

    protected static string Capture(params string[] commands) => Capture(() => Run(commands));

    protected static string Capture(Action action)
    {
        var old = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return writer.ToString();
    }

    protected static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    protected static string TextOf(string name) => Get<Text>(name).text;

    protected static GameUiManager Ui => Singleton<GameUiManager>.Instance;

    protected static PlayerManager Players => Singleton<PlayerManager>.Instance;

    protected static GameObject Human => Players.humanPlayer;

    protected static GameObject[] Bots => Players.playerList.Where(p => p != Human).ToArray();

    /// <summary>
    /// Starts a match with players that stand still, and waits until every player has landed.
    /// </summary>
    protected static void StartStillMatch()
    {
        Singleton<Config>.Instance.PlayerMoveSpeed = 0;
        Run("click StartBtn", "wait 9");
    }

    /// <summary>
    /// Moves the bot against the human, so the two bump.
    /// </summary>
    protected static void Bump(GameObject bot)
    {
        bot.transform.position = Human.transform.position + new Vector3(0.6f, 0, 0);
        Run("wait 0.05");
    }

    /// <summary>
    /// The human bumps the bot, which then drops into the DestroyTrigger.
    /// </summary>
    protected static void Kill(GameObject bot)
    {
        Bump(bot);
        // Apart from earlier fallen bots, which would bump it on the way down.
        bot.transform.position = new Vector3(10 * Players.playerList.Count, -20, 0);
        Run("wait 0.05");
    }

    protected static void Fall(GameObject player)
    {
        player.transform.position = new Vector3(0, -20, 0);
        Run("wait 0.05");
    }
}
