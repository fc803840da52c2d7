using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityPlayer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as the player does (Main scene, title) on new-game saves; Play types commands.
/// </summary>
public abstract class GameTest
{
    protected GameStatus status;
    protected StringWriter log = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(log);
        ScriptableObjectUtil.Recovery();
        ScriptableObjectUtil.GetGameSettings().recoverySettings();
        GlobalAction.canChangeBackpack = true;
        Host.Boot();
        status = ScriptableObjectUtil.GetGameStatus();
    }

    /// <summary>Runs each command and returns the last screen.</summary>
    protected string Play(params string[] commands)
    {
        string screen = "";
        foreach (var c in commands) screen = Host.Run(c);
        Assert.DoesNotContain("error:", screen);
        Assert.DoesNotContain("Exception", log.ToString());
        return screen;
    }

    /// <summary>Saves playerScene and continues into it from the title, as a player does.</summary>
    protected string Enter(SceneEnum scene)
    {
        status.playerScene = scene;
        return Play("click Continue_N", "wait 1.5");
    }

    /// <summary>Lets the line finish, then presses Return; n times. Returns the last screen.</summary>
    protected string Next(int n = 1)
    {
        string screen = "";
        while (n-- > 0) screen = Play("wait 1", "press Return");
        return screen;
    }

    protected static bool Has(string ui) => UIManager.Instance.HasUI(ui);

    protected static T Room<T>() where T : AbstractStatus => ScriptableObjectUtil.GetRoomStatus<T>();

    protected static GameObject Widget(string panel, string name) => UIManager.Instance.GetWidget(panel, name);

    protected static bool Playing(string clip) => Engine.FindAll<AudioSource>().Any(s => s.isPlaying && s.clip != null && s.clip.name == clip);
}
