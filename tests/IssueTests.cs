/*
 * Each class pins one game behaviour, checked by driving the game with typed commands through Play
 * and then reading scene objects directly. The behaviours are the FlickBuddy=1 submission when a
 * level starts, seating across a restart, touch flicks and the mute button, spawn intervals when a
 * corner is off, an idle creature's shrink and removal, camera turning, and a tap splitting a
 * small creature. As GameTest subclasses, all start from a freshly set-up game with seed 7 and
 * fail if any script reported an error.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AchievementTests : GameTest
{
    [Fact]
    public void StartingALevelReportsFlickBuddyToKongregate()
    {
        Game.Start("SimonLevel1");
        Play("wait 0.1");
        Assert.Contains("FlickBuddy=1", Kongregate.Submitted);
    }
}

public class PlayerPositionTests : GameTest
{
    [Fact]
    public void ARestartKeepsTheSeatingForThatRestartOnly()
    {
        StartMatch("SimonLevel1", 2);
        // After these two clicks the same level is loaded and corner 2 alone is still a player.
        Play("click 512 734", "wait 0.5", "click 512 324", "wait 0.2");
        Assert.Equal("SimonLevel1", Application.loadedLevelName);
        Assert.Equal(new List<int> { 2 }, Squid.PlayerCorners());

        Play("wait 3.1");
        // A second plain Game.Start, after the intro wait, drops the kept seating: no corners are
        // seated and no match has started.
        Game.Start("SimonLevel1");
        Play("wait 0.2");
        Assert.Empty(Squid.PlayerCorners());
        Assert.False(Squid.gameStarted);
    }
}

public class TouchTests : GameTest
{
    [Fact]
    public void ATouchFlicksANewCreatureOutOfItsLaunchArea()
    {
        StartMatch("PuzzleLevel1");
        GameObject creature = Squid.Corners[0].ballCreator.currentObject;
        Assert.True(creature.GetComponent<BallInfo>().IsInArea);
        Play("touch 1 began 180 180", "touch 1 moved 180 195", "touch 1 moved 180 215", "touch 1 moved 180 330", "touch 1 ended 180 330", "wait 0.5");
        Assert.False(creature.GetComponent<BallInfo>().IsInArea);
        Assert.True(creature.rigidbody.velocity.magnitude > 0);
    }

    [Fact]
    public void ATouchOnTheMuteButtonTogglesMute()
    {
        Game.Start("MainMenu");
        Play("wait 0.1", "touch 3 began MuteButton", "touch 3 ended MuteButton");
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefStrings.MuteButton));
    }
}

public class SpawnIntervalTests : GameTest
{
    [Fact]
    public void CornersAfterAnOffCornerGetTheIntervalForTheirCount()
    {
        Game.Start("SimonLevel9");
        Play("wait 0.1");
        Assert.Null(Squid.Corners[0]);
        // Corner 0 is off on this level, and each of the other three gets spawnEvery 3.
        for (int i = 1; i < 4; i++) { Assert.Equal(3, Squid.Corners[i].ballCreator.spawnEvery); }
    }
}

public class RemovalTests : GameTest
{
    [Fact]
    public void AnIdleCreatureShrinksOnceAndIsGoneATenthOfASecondLater()
    {
        StartMatch("PuzzleLevel1");
        GameObject creature = Squid.Corners[0].ballCreator.currentObject;
        Play("press 180 180", "drag 180 200", "drag 180 230", "drag 180 330", "release 180 330");
        AnimationState shrink = creature.animation["ShrinkOnDeath"];
        int frames = 0;
        // Steps at most 900 frames until the idle creature starts playing its shrink.
        while (!creature.animation.isPlaying && frames++ < 900) { Engine.Step(); }
        Assert.True(creature.animation.isPlaying);
        float last = -1;
        // From here the shrink time may never go backwards, and the creature must be destroyed
        // within 5 to 7 frames, about a tenth of a second at the 60 frames per second that Until
        // in LevelObjectTests also assumes.
        for (frames = 0; creature != null && frames < 20; frames++)
        {
            Assert.True(shrink.time >= last, "the shrink restarted");
            last = shrink.time;
            Engine.Step();
        }
        // == null is true once the object is destroyed, through Unity's overloaded equality, even
        // though the reference itself is kept.
        Assert.True(creature == null);
        Assert.InRange(frames, 5, 7);
    }
}

public class OrientationTests : GameTest
{
    [Fact]
    public void TurningTheDeviceTurnsTheCamera()
    {
        Game.Start("MainMenu");
        Play("orient LandscapeLeft");
        Assert.True((Camera.main.transform.up - new Vector3(0, 0, -1)).magnitude < 1e-3f);
        Play("orient LandscapeRight");
        Assert.True((Camera.main.transform.up - new Vector3(0, 0, 1)).magnitude < 1e-3f);
    }
}

public class LaunchAreaTapTests : GameTest
{
    [Fact]
    public void ATapOnTheLaunchAreaSplitsAFlickedSmallCreature()
    {
        StartMatch("PuzzleLevel1");
        BallCreator creator = Squid.Corners[0].ballCreator;
        // Flicks and waits until the creature waiting at the corner is a SmallGuy, giving up after
        // ten spawns.
        for (int i = 0; i < 10 && creator.currentObject.GetComponent<BallInfo>().ballType != BallType.SmallGuy; i++)
        {
            Play("press 180 180", "drag 180 200", "drag 180 230", "drag 180 330", "release 180 330", "wait 2.5");
        }
        GameObject small = creator.currentObject;
        Play("press 180 180", "drag 180 200", "drag 180 230", "drag 180 330", "release 180 330", "wait 0.6");
        Assert.False(creator.waitingForLeave);
        // A tap on the launch area while the small creature is out destroys it and leaves two
        // SmallGuys outside the area.
        Play("touch 1 began 180 180", "touch 1 ended 180 180");
        Assert.True(small == null);
        Assert.Equal(2, FindAll<BallInfo>().FindAll(b => b.ballType == BallType.SmallGuy && !b.IsInArea).Count);
    }
}
