using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a fresh player (prefs in memory) through the scenes of example/ with typed
/// commands, and fails if any script threw on the way.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Game.Setup(seed: 7);
        Engine.Output = null;
    }

    public virtual void Dispose()
    {
        Assert.Empty(Engine.Errors);
    }

    protected static void Play(params string[] commands)
    {
        foreach (string command in commands) { Game.Run(command); }
    }

    protected static T Find<T>() where T : Component
    {
        return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    }

    protected static List<T> FindAll<T>() where T : Component
    {
        var list = new List<T>();
        foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(T))) { list.Add((T)o); }
        return list;
    }

    protected static SquidFlick Squid { get { return Find<SquidFlick>(); } }

    /// <summary>The screen point of a corner's launch centre, as "X Y".</summary>
    protected static string Launch(int corner)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(LevelScenes.LaunchCentre(corner));
        return Math.Round(p.x) + " " + Math.Round(p.y);
    }

    /// <summary>Loads the level and joins the corner (on this build the join starts the match), then waits out the intro.</summary>
    protected static void StartMatch(string level, int corner = 0)
    {
        Game.Start(level);
        Play("wait 0.5", "click " + Launch(corner), "wait 3.1");
    }

    /// <summary>Presses the corner's creature and drags it straight at the middle until it leaves the launch circle.</summary>
    protected static void FlickAtMiddle(int corner = 0)
    {
        Vector3 from = LevelScenes.LaunchCentre(corner);
        string[] steps = { "press", "drag", "drag", "drag", "release" };
        float[] along = { 0, 25, 55, 150, 150 };
        foreach (int i in new[] { 0, 1, 2, 3, 4 })
        {
            Vector3 p = Camera.main.WorldToScreenPoint(from - from.normalized * along[i]);
            Game.Run(steps[i] + " " + Math.Round(p.x) + " " + Math.Round(p.y));
        }
    }

    protected static bool Heard(string sound)
    {
        return Engine.Events.Exists(e => e.StartsWith("Sound " + sound));
    }
}
