using UnityEngine;
using Xunit;

public class MenuSceneTests : GameTest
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
}
