// Plays a level through host/, as a new start of the program, and keeps what it printed.
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
    readonly StringWriter seen = new StringWriter();
    public readonly Game Game;

    /// <summary>Starts at the level; a test that gives no PlayerPrefs file gets a new one of its own.</summary>
    public Play(string level, string prefs = null)
    {
        PlayerLoop.Output = PlayerLoop.Errors = seen;
        PlayerPrefs.path = prefs ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        CharacterMotor.canControl = touchLook.canLook = true;
        MenuGame.adOff = AdMobUnityPlugin.adsShown = false;
        Game = new Game(level);
    }

    /// <summary>Runs the command lines and gives what they printed.</summary>
    public string Do(params string[] lines)
    {
        seen.GetStringBuilder().Clear();
        foreach (var line in lines) Game.Do(line);
        return seen.ToString();
    }

    /// <summary>Puts the player in front of each object in turn and touches the centre button over the crosshair.</summary>
    public string Use(params string[] names) => Do(names.SelectMany(n => new[] { "aim " + n, "touch 400 240" }).ToArray());

    public static GameObject Obj(string name) => PlayerLoop.Objects.First(o => o.name == name);
    public static T Get<T>(string name) where T : Component => Obj(name).GetComponent<T>();

    public void Dispose() => File.Delete(PlayerPrefs.path);
}
