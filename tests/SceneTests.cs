/*
 * Smoke tests that open each menu scene for one second, then start a match in every build-list
 * scene whose name contains "Level", assert it truly started, and play five seconds.
 */
using UnityEngine;
using Xunit;

public class SceneTests : GameTest
{
    [Fact]
    public void EveryMenuSceneRunsASecond()
    {
        foreach (string scene in new[] { "SplashScreen", "MainMenu", "ClassicMenu", "SoccerMenu", "PuzzleMenu", "Help", "Credits" })
        {
            Game.Start(scene);
            Play("wait 1");
        }
    }

    [Fact]
    public void EveryLevelRunsAStartedMatch()
    {
        foreach (string scene in Engine.BuildList)
        {
            if (!scene.Contains("Level")) { continue; }
            // SimonLevel9 is the only level that passes 1 as the second argument; every other
            // level passes 0.
            StartMatch(scene, scene == "SimonLevel9" ? 1 : 0);
            Assert.True(Squid.GameTrulyStarted(), scene);
            Play("wait 5");
        }
    }
}
