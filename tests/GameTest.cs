using System;
using System.Collections.Generic;
using System.Reflection;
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
        // A fresh launch: game time starts at 0 again, and so does the sound gap BallInfo keeps in a static.
        typeof(BallInfo).GetField("lastSoundPlayed", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);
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

    /// <summary>
    /// Presses the corner's creature and drags it at a world point: until it leaves the launch circle, or
    /// with a step, three drags of that size and a release inside the circle. Returns the creature.
    /// </summary>
    protected static GameObject FlickAt(int corner, Vector3 target, float step = 0)
    {
        GameObject creature = Squid.Corners[corner].ballCreator.currentObject;
        Vector3 from = LevelScenes.LaunchCentre(corner);
        string[] steps = { "press", "drag", "drag", "drag", "release" };
        float[] along = step == 0 ? new float[] { 0, 25, 55, 150, 150 } : new[] { 0, step, 2 * step, 3 * step, 3 * step };
        for (int i = 0; i < 5; i++)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(from + (target - from).normalized * along[i]);
            Game.Run(steps[i] + " " + Math.Round(p.x) + " " + Math.Round(p.y));
        }
        return creature;
    }

    protected static GameObject FlickAtMiddle(int corner = 0) { return FlickAt(corner, Vector3.zero); }

    protected static bool Heard(string sound)
    {
        return Engine.Events.Exists(e => e.StartsWith("Sound " + sound));
    }
}
