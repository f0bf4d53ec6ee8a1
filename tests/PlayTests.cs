/*
 * Plays flicks, abilities and goals with scripted mouse input through the shared GameTest driver,
 * and checks creature physics, score displays and goal state. NextCreature steps the engine until
 * corner 0 holds a new creature, so tests can flick one after another. Up is the standard upward
 * flick path. Most tests flick with corner 0 in a one-human match, then read rigidbodies,
 * renderers, the team scores and saved prefs. Some add goals or creatures by instantiating
 * existing ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Flicks, abilities and scoring (jobs 10, 12, 13) played with the mouse.</summary>
public class PlayTests : GameTest
{
    /// <summary>
    /// Presses at the centre of corner 0's circle and drags straight up in growing steps, which
    /// sends the current creature away.
    /// </summary>
    private static readonly string[] Up = { "press 180 180", "drag 180 200", "drag 180 230", "drag 180 330", "release 180 330" };

    /// <summary>Steps until corner 0 has a new creature in its launch area.</summary>
    private static GameObject NextCreature(GameObject old)
    {
        BallCreator creator = Squid.Corners[0].ballCreator;
        // Gives up after 600 steps. The result may then still be the old creature or null.
        for (int i = 0; i < 600 && (creator.currentObject == old || creator.currentObject == null); i++) { Engine.Step(); }
        return creator.currentObject;
    }

    /// <summary>
    /// Allows ±0.5 around the expected value.
    /// </summary>
    private static void Near(float expected, float actual) { Assert.InRange(actual, expected - 0.5f, expected + 0.5f); }

    [Fact]
    public void Job10_ADragInsideTheCircleFlicksWithTheSpeedOfTheLastMoves()
    {
        StartMatch("PuzzleLevel1");
        GameObject creature = Squid.Corners[0].ballCreator.currentObject;
        AudioSource drag = FindAll<BallMoverNew>().Find(m => m.cornerManager == Squid.Corners[0]).audio;
        Play("press 180 180", "drag 180 185");
        // The drag sound keeps playing while the finger moves.
        foreach (string step in new[] { "drag 180 190", "drag 180 195" }) { Play(step); Assert.True(drag.isPlaying); }
        Play("release 180 195");
        Assert.True(Heard("AudioTouches") && Heard("AudioFlicks"));
        // The release speed comes from the last drag moves. Steps of 5 give about 300 on z.
        Near(300, creature.rigidbody.velocity.z);
        Play("wait 1");
        Assert.True(creature.transform.position.z > -100);

        creature = NextCreature(creature);
        int flicks = Engine.Events.FindAll(e => e.StartsWith("Sound AudioFlicks")).Count;
        Play("press 180 180");
        // A slow sideways drag of 6 per step, then a 0.25 s hold before release, still counts as
        // one flick and sends the creature along +x.
        for (int x = 186; x <= 336; x += 6) { Play("drag " + x + " 180"); }
        Play("wait 0.25", "release 336 180", "wait 1");
        Assert.Equal(flicks + 1, Engine.Events.FindAll(e => e.StartsWith("Sound AudioFlicks")).Count);
        Assert.True(creature.transform.position.x > -100);
    }

    [Fact]
    public void Job12_TheAbilityButtonFiresTheFlownCreaturesAbilityOnce()
    {
        // The saved ability count starts at 17, so each ability fired must add exactly one.
        PlayerPrefs.SetInt(PlayerPrefStrings.ActivatedAbilityTimes, 17);
        StartMatch("PuzzleLevel1");
        GameObject hint = Squid.Corners[0].ballCreator.fingerAbility.FingerPressAnim;
        GameObject c = Squid.Corners[0].ballCreator.currentObject;
        for (int i = 1; i <= 5; i++)
        {
            // The ability hint stays hidden for the first five flicks and shows after the fifth.
            Assert.False(hint.renderer.enabled);
            Play(Up);
            Play("wait 0.5");
            if (i < 5) { c = NextCreature(c); }
        }
        Assert.True(hint.renderer.enabled);
        c = NextCreature(c);
        var fired = new HashSet<BallType>();
        // Tries up to ten creatures until one of each of the three kinds has fired its ability.
        for (int i = 0; i < 10 && fired.Count < 3; i++, c = NextCreature(c))
        {
            BallType type = c.GetComponent<BallInfo>().ballType;
            float mass = c.rigidbody.mass;
            Play(Up);
            Play("wait 0.5");
            // A kind that has already fired is only flicked out, not tested again.
            if (fired.Contains(type)) { continue; }
            // The button shows the flown creature's ability, with "Guy" replaced by "Ability", for
            // example SmallGuy → SmallAbility.
            Assert.Equal(type.ToString().Replace("Guy", "Ability"), Game.Find("AbilityButton").renderer.material.name);
            float speed = c.rigidbody.velocity.magnitude;
            // The button is clicked twice, but the count check below shows only one firing.
            Play("click AbilityButton", "click AbilityButton");
            if (type == BallType.SmallGuy)
            {
                Assert.True(c == null);
                // A small creature splits into two, each with a third of its mass.
                Assert.Equal(2, FindAll<BallInfo>().FindAll(b => b.rigidbody.mass == mass / 3).Count);
            }
            if (type == BallType.MediumGuy) { Assert.InRange(c.rigidbody.velocity.magnitude, speed + 1200, speed + 1500); }
            if (type == BallType.LargeGuy)
            {
                Assert.Equal(mass * 10, c.rigidbody.mass);
                Assert.Equal(10, c.rigidbody.drag);
                Play("wait 0.3");
                // A large creature gains ten times its mass and drag 10, and within 0.3 s it
                // reaches scale 120.
                Assert.Equal(new Vector3(120, 120, 120), c.transform.localScale);
            }
            fired.Add(type);
            Assert.Equal(17 + fired.Count, PlayerPrefs.GetInt(PlayerPrefStrings.ActivatedAbilityTimes));
        }
        Assert.Equal(3, fired.Count);
        Assert.Contains("FlickOff=1", Kongregate.Submitted);
    }

    [Fact]
    public void Job13_AGoalScoresForEveryDisplayOfTheTeamAndTheShownScoreFollows()
    {
        StartMatch("SoccerLevel1");
        Assert.True(Game.Find("Goal0Pointer").renderer.enabled && Game.Find("Goal1Pointer").renderer.enabled);
        // Team 0 has two score displays in soccer, and both must count the goal.
        List<ScoreScript> team0 = Squid.scores.FindAll(s => s != null && s.Team == 0);
        Assert.Equal(2, team0.Count);
        FlickAtMiddle(0);
        for (int i = 0; i < 300 && team0[0].Score == 0; i++) { Engine.Step(); }
        Assert.All(team0, s => Assert.Equal(1, s.Score));
        GameObject popup = Game.Find("ScorePopup");
        Vector3 target = Squid.scores[0].transform.position;
        float before = Vector3.Distance(popup.transform.position, target);
        Play("wait 0.6");
        // Within 0.6 s the popup covers more than half its distance to the first score display.
        Assert.True(Vector3.Distance(popup.transform.position, target) < before / 2);
        // The shown text still reads "0" at 0.6 s and turns to "1" by 0.8 s. The popup is then
        // destroyed.
        Assert.All(team0, s => Assert.Equal("0", s.GetComponent<TextMesh>().text));
        Play("wait 0.2");
        Assert.All(team0, s => Assert.Equal("1", s.GetComponent<TextMesh>().text));
        Assert.True(popup == null);
    }

    [Fact]
    public void BallMoverNewCapsEachDragStepAndTheFlickSpeedByMass()
    {
        StartMatch("PuzzleLevel1");
        GameObject creature = Squid.Corners[0].ballCreator.currentObject;
        Play("press 180 180", "drag 180 300");
        // One big drag step moves the creature only 2000/60 ≈ 33.3 from its start at -204, to
        // about -170.7.
        Near(-204 + 2000 / 60f, creature.transform.position.z);
        Play("drag 180 340");
        // The flick speed is capped at 200 times the creature's mass.
        Near(200 * creature.rigidbody.mass, creature.rigidbody.velocity.z);
        Play("release 180 340");
        Near(200 * creature.rigidbody.mass, creature.rigidbody.velocity.magnitude);
    }

    [Fact]
    public void ScoreScriptShowsEachPoint075sLaterOneAFrame()
    {
        StartMatch("PuzzleLevel1");
        GameObject c = Squid.Corners[0].ballCreator.currentObject;
        // Flicks creatures away until a small one comes up, because only its split gives two
        // scoring halves.
        while (c.GetComponent<BallInfo>().ballType != BallType.SmallGuy) { Play(Up); c = NextCreature(c); }
        // Every step on the line (83, 51) from the launch centre to the goal, so the halves meet it together.
        Play("press 180 180", "drag 263 231", "drag 263 231", "drag 263 231", "drag 346 282", "release 346 282");
        // The ability is used only after the creature leaves its launch area.
        while (c.GetComponent<BallInfo>().IsInArea) { Engine.Step(); }
        Play("click AbilityButton");
        ScoreScript score = Squid.scores[0];
        int scored = -1, first = -1, second = -1;
        for (int f = 0; f < 200; f++)
        {
            Engine.Step();
            // Both halves score in the same frame, so the score jumps straight to 2.
            if (scored < 0 && score.Score > 0) { scored = f; Assert.Equal(2, score.Score); }
            if (first < 0 && score.visibleScore > 0) { first = f; Assert.Equal(1, score.visibleScore); }
            if (second < 0 && score.visibleScore > 1) { second = f; }
        }
        // The first visible point comes 45 to 46 frames after the score changes, and the second
        // comes one frame later.
        Assert.InRange(first - scored, 45, 46);
        Assert.Equal(first + 1, second);
    }

    [Fact]
    public void GoalsHandOnToTheNextIndexAndWrapButALoneGoalStays()
    {
        StartMatch("SimonLevel6");
        GameObject first = Game.Find("Goal0"), second = Game.Find("Goal0_1");
        // Another team has a longer sequence.
        ((GameObject)UnityEngine.Object.Instantiate(Game.Find("Goal1_1"), new Vector3(0, 0, 1000), Quaternion.identity)).GetComponent<GoalTrigger>().GoalIndex = 2;
        GameObject c = Squid.Corners[0].ballCreator.currentObject;
        FlickAtMiddle(0);
        Play("wait 0.5");
        Assert.Equal(1, Squid.teamScores[0].Score);
        // Scoring hides goal 0 and shows the next goal in the sequence with its pointer.
        Assert.True(!first.renderer.enabled && second.renderer.enabled && Game.Find("Goal0_1Pointer").renderer.enabled);
        c = NextCreature(c);
        FlickAt(0, second.transform.position);
        Play("wait 1");
        Assert.Equal(2, Squid.teamScores[0].Score);
        // Scoring at the second goal wraps back to the first.
        Assert.True(first.renderer.enabled && !second.renderer.enabled);

        StartMatch("PuzzleLevel1");
        GameObject goal = Game.Find("Goal");
        FlickAtMiddle(0);
        Play("wait 2");
        Assert.Equal(1, Squid.teamScores[0].Score);
        // A level with one goal keeps it shown after a score.
        Assert.True(goal.renderer.enabled);
    }

    [Fact]
    public void ACreatureInAnotherTeamsGoalDoesNotScore()
    {
        StartMatch("SoccerLevel1");
        GameObject c = Squid.Corners[0].ballCreator.currentObject;
        GoalTrigger other = Game.Find("Goal1").GetComponent<GoalTrigger>();
        FlickAt(0, other.transform.position);
        Play("wait 2");
        // The creature is registered in the other team's goal, yet team 0 scores nothing.
        Assert.Contains(other, c.GetComponent<BallInfo>().inGoals);
        Assert.Equal(0, Squid.teamScores[0].Score);
    }

    [Fact]
    public void ADisappearingGoalReturnsAfterItsTimeAndRemovesCreaturesInside()
    {
        StartMatch("PuzzleLevel4");
        GameObject goal = Game.Find("Goal");
        GameObject first = Squid.Corners[0].ballCreator.currentObject;
        FlickAtMiddle(0);
        Play("wait 1");
        Assert.Equal(1, Squid.teamScores[0].Score);
        // After a score the goal hides and becomes a trigger, so creatures can pass through it.
        Assert.True(!goal.renderer.enabled && goal.collider.isTrigger);
        GameObject second = NextCreature(first);
        // The second creature is flicked into the hidden goal's area.
        FlickAt(0, Vector3.zero, 8.5f);
        Play("wait 1");
        Assert.True(second != null && !goal.renderer.enabled);
        Play("wait 1.5");
        // 2.5 s after the score the goal comes back solid, removes the creature inside it and
        // plays its sounds. The score stays at 1.
        Assert.True(goal.renderer.enabled && !goal.collider.isTrigger);
        Assert.True(second == null);
        Assert.True(Heard("AudioDestroyed") && Heard("GoalAppear"));
        Assert.Equal(1, Squid.teamScores[0].Score);
    }

    [Fact]
    public void OverEightCreaturesTheOldestIsRemoved()
    {
        StartMatch("PuzzleLevel1");
        GameObject oldest = Squid.Corners[0].ballCreator.currentObject;
        var copies = new List<GameObject>();
        for (int i = 0; i < 8; i++)
        {
            copies.Add((GameObject)UnityEngine.Object.Instantiate(oldest));
            // Registers each copy as a new creature. Eight copies plus the original make nine, one
            // over the limit.
            Squid.gameObject.SendMessage("AddBall", copies[i].GetComponent<BallInfo>(), SendMessageOptions.DontRequireReceiver);
        }
        Play("wait 0.2");
        Assert.True(oldest == null);
        // Only the original, the oldest, is removed.
        Assert.True(copies.TrueForAll(c => c != null));
    }
}
