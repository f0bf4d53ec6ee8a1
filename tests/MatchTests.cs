/*
 * Plays whole matches and level setups through the shared GameTest driver, which starts scenes,
 * steps the engine and feeds scripted mouse, touch and wait commands, then checks the game's live
 * state. Assertions read that state through Squid (the corners, scores, teams and winning team),
 * scene objects looked up by name, PlayerPrefs, the submitted-stats list and the engine's recorded
 * events such as sounds and level loads. The helpers turn common reads into one call: whether an
 * object's renderer is on, which material it shows, and how many frames the time limit is hidden.
 * Each test starts a level itself, and several start a second one mid-test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests : GameTest
{
    /// <summary>
    /// The 0.1 s wait lets the started level finish loading before its corners are read.
    /// </summary>
    static void Load(string level) { Game.Start(level); Play("wait 0.1"); }
    static CornerManager C(int i) { return Squid.Corners[i]; }
    /// <summary>
    /// Counts the score displays that share the highest score, so any result above 1 means a tie at
    /// the top. Each display is compared with a fresh maximum.
    /// </summary>
    static int Leaders() { return Squid.scores.Count(s => s.Score == Squid.scores.Max(t => t.Score)); }
    static string Text(Component c) { return c.GetComponent<TextMesh>().text; }
    /// <summary>
    /// Advances the engine one frame at a time for n frames and counts the frames in which the
    /// time-limit display is not shown. A blinking display therefore gives a count strictly between
    /// 0 and n.
    /// </summary>
    static int HiddenFrames(int n) { return Enumerable.Range(0, n).Count(f => { Engine.Step(); return !Shown("TimeLimit"); }); }
    /// <summary>
    /// Match start time. The Value read assumes a match has already begun.
    /// </summary>
    static float T0 { get { return Squid.startGameTime.Value; } }
    /// <summary>
    /// Waits for the gap between the target and the current time, so targets are given as absolute
    /// times, usually offsets from T0.
    /// </summary>
    static void Until(float t) { Game.Wait(t - Time.time); }
    /// <summary>
    /// Reports "hidden" instead of a material name when the renderer is off, so one string covers
    /// both visibility and image.
    /// </summary>
    static string Mat(GameObject go) { return go.renderer.enabled ? go.renderer.material.name : "hidden"; }
    /// <summary>
    /// A missing object counts as not shown, so lookups of objects that are absent in some levels
    /// do not throw.
    /// </summary>
    static bool Shown(string name) { GameObject go = Game.Find(name); return go != null && go.renderer.enabled; }
    /// <summary>
    /// Flicks and then waits a full second before checking the clock again, so it can run up to
    /// about a second past t.
    /// </summary>
    static void FlickUntil(float t) { while (Time.time < t) { FlickAtMiddle(); Play("wait 1"); } }

    [Fact]
    public void ALevelSetsUpCornersFieldGravityAndSize()
    {
        Load("SimonLevel1");
        for (int i = 0; i < 4; i++)
        {
            // Each corner's launch collider must sit within 0.01 units of the centre the level
            // scene defines for that corner.
            Assert.True((C(i).launchCollider.transform.position - LevelScenes.LaunchCentre(i)).magnitude < 0.01f);
            Assert.Equal("TeamColour" + i, C(i).rotatePointTimer.renderer.material.name);
            // Classic levels spawn every 4, and the puzzle level below uses 2.
            Assert.Equal(4, C(i).ballCreator.spawnEvery);
        }
        Assert.NotNull(GameObject.FindGameObjectWithTag("MainFieldTrigger"));
        Assert.Equal(Vector3.zero, Physics.gravity);
        Load("PuzzleLevel1");
        Assert.Equal(2, C(0).ballCreator.spawnEvery);
        Load("SimonLevel8");
        Assert.Equal(new Vector3(0, 0, -60), Physics.gravity);

        // A 1024×600 screen scales the layout by (1 − 44/384). For example, 384 × 340/384 = 340
        // gives the orthographic size, corner 1 moves from 392 to about 347.08, and the top
        // boundary from 409 to about 362.14.
        Game.Setup(width: 1024, height: 600, seed: 7);
        Load("SimonLevel1");
        Assert.Equal(340, Camera.main.orthographicSize);
        Assert.Equal(-340, C(0).transform.position.z, 3);
        Assert.Equal(392 * (1 - 44 / 384f), C(1).transform.position.z, 3);
        Assert.Equal(409 * (1 - 44 / 384f), Game.Find("BoundaryTop").transform.position.z, 3);
    }

    [Fact]
    public void OnLevelOneAHintShowsTheCornerWhoseClickJoinsAndStarts()
    {
        Game.Start("SimonLevel1");
        Play("wait 1.5");
        Level1Helper helper = Find<Level1Helper>();
        // The hint is the finger animation on the bottom-left corner's join object, which is the
        // one for corner 0.
        GameObject hint = helper.BottomLeftPress.GetComponent<FingerJoin>().FingerJoinAnim;
        Assert.True(hint.renderer.enabled && !helper.PlayButtonPress.active);
        // Clicking corner 0's launch point both joins that corner and starts the intro, with no
        // separate play button.
        Play("click " + Launch(0), "wait 0.1");
        Assert.Equal(new[] { 0 }, Squid.PlayerCorners());
        Assert.True(Squid.introSequence && Heard("AudioJoinLevel") && Heard("Click"));
        Assert.False(hint.renderer.enabled || Shown("NumPlayers") || Shown("PlayButton"));
    }

    [Fact]
    public void TheIntroSeatsTheComputerCountsDownAndStartsPlay()
    {
        Game.Start("SimonLevel1");
        // Joining at corner 2 leaves the other three corners to the computer.
        Play("wait 0.5", "click " + Launch(2), "wait 0.1");
        Assert.True(Shown("Versus"));
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(i != 2, C(i).AIActive);
            Assert.Equal("TeamWin" + i, Mat(Squid.PlayerCornerImages[i]));
            // Only the human's corner runs the countdown.
            Assert.Equal(i == 2, C(i).GetComponentInChildren<Countdown>().renderer.enabled);
        }
        GameObject count = C(2).GetComponentInChildren<Countdown>().gameObject;
        // Samples the countdown image once now and then once per second, giving four readings from
        // "Count3" to "CountGo".
        string seen = Mat(count);
        for (int i = 0; i < 3; i++) { Play("wait 1"); seen += " " + Mat(count); }
        Assert.Equal("Count3 Count2 Count1 CountGo", seen);
        // Cuts the 20-character "Sound AudioCountdown" prefix from each countdown sound event,
        // leaving only its suffix, such as "3" or "Start".
        Assert.Equal("3 2 2 Start", string.Join(" ", Engine.Events.Where(e => e.StartsWith("Sound AudioCountdown")).Select(e => e.Substring(20))));
        Assert.True(Shown("PauseButton") && !Shown("Versus") && !Shown("PlayerCornerImage2"));
        Assert.All(Squid.scores, s => Assert.True(s.renderer.enabled));
    }

    [Fact]
    public void ANewCreatureComesOnceTheLastLeftAndTheTimeRan()
    {
        StartMatch("PuzzleLevel1");
        BallCreator creator = C(0).ballCreator;
        GameObject first = creator.currentObject;
        Play("wait 3");
        Assert.Same(first, creator.currentObject);
        Play("press 180 180", "drag 180 230", "drag 180 330", "release 180 330");
        // Steps frame by frame until the flicked creature leaves its launch area. The refill timer
        // is measured from this moment.
        while (first.GetComponent<BallInfo>().IsInArea) { Engine.Step(); }
        float left = Time.time;
        Play("wait 0.5");
        Vector3 gauge = C(0).rotatePointTimer.transform.localRotation * Vector3.right;
        // The timer gauge turns from 90° at 45° per second. After the 0.5 s wait that is about
        // 112.5°, checked as a unit-vector difference under 0.05.
        Assert.True((gauge - Quaternion.Euler(0, 90 + 45 * (Time.time - left), 0) * Vector3.right).magnitude < 0.05f);
        // About 1.8 s after the creature left, the old one is still current. About 2.1 s after, a
        // new one has arrived, so the refill comes between those two times.
        Play("wait 1.3");
        Assert.Same(first, creator.currentObject);
        Play("wait 0.3");
        Assert.NotSame(first, creator.currentObject);
    }

    [Fact]
    public void ComputerCornersAimAtTheirHintsUseAbilitiesAndFlashACross()
    {
        StartMatch("SimonLevel6");
        for (int i = 1; i < 4; i++)
        {
            BallCreator creator = C(i).ballCreator;
            Rigidbody shot = creator.currentObject.rigidbody;
            // Waits for the computer's first shot to get a velocity, then compares its direction
            // with that corner's first hint.
            while (shot.velocity.magnitude == 0) { Engine.Step(); }
            // The hint chosen is the one for this corner with goal index 0.
            AIHint hint = FindAll<AIHint>().First(h => (int)h.CornerPosition == i && h.goalIndex == 0);
            // The shot must be aimed within about 4° of the line from the creator to that hint.
            Assert.InRange(Vector3.Angle(shot.velocity, hint.transform.position - creator.transform.position), 0, 4.01f);
        }
        // Corner 1 is computer-controlled, yet a press and drag on its launch point still shows
        // its cross, and the cross is gone 1.2 s after release.
        Play("press " + Launch(1), "drag " + Launch(1));
        Assert.True(C(1).Cross.renderer.enabled);
        Play("release " + Launch(1), "wait 1.2");
        Assert.False(C(1).Cross.renderer.enabled);

        StartMatch("SimonLevel7");
        // Steps for up to a minute of match time until the saved ability count rises above zero.
        // The following assert fails if the time ran out first.
        while (PlayerPrefs.GetInt(PlayerPrefStrings.ActivatedAbilityTimes) == 0 && Time.time < T0 + 60) { Engine.Step(); }
        Assert.True(Time.time < T0 + 60);
    }

    [Fact]
    public void AComputerCornerWaitsLongerTheFurtherItLeads()
    {
        StartMatch("SoccerLevel1");
        BallCreator creator = C(2).ballCreator;
        GameObject shot = creator.currentObject;
        float spawned = 0, due = 0, longest = 0;
        while (Time.time < T0 + 58)
        {
            // The lead is read before the step, so it matches the score at the moment a new
            // creature appears.
            int lead = Squid.teamScores[1].Score - Squid.teamScores[0].Score;
            Engine.Step();
            // A new creature sets its expected launch time: a 2 s base, plus half the lead once
            // the lead is 2 or more. For example, a lead of 3 gives 2 + 1.5 = 3.5 s, and a lead of
            // 1 gives 2 s.
            if (creator.currentObject != shot) { shot = creator.currentObject; due = (spawned = Time.time) + 2 + (lead >= 2 ? lead / 2f : 0); }
            else if (due > 0 && shot.rigidbody.velocity.magnitude > 0)
            {
                Assert.InRange(Time.time - due, -0.02f, 0.05f);
                longest = Mathf.Max(longest, Time.time - spawned);
                due = 0;
            }
        }
        // A wait of 4 s or more needs a lead of at least 4 at some spawn, because 2 + 4/2 = 4.
        Assert.True(longest >= 4);
    }

    [Fact]
    public void AClearLeaderAtTimeUpWinsAndTheEndScreenFollows()
    {
        StartMatch("SimonLevel1");
        // Keeps flicking so that corner 0 ends with a clear lead.
        FlickUntil(T0 + 52);
        // Before about the last eight seconds, the time limit stays visible for every one of 60
        // frames.
        Assert.Equal(0, HiddenFrames(60));
        Until(T0 + 56.5f);
        // Near the end the time limit blinks, hidden for 10 to 20 of 30 frames.
        Assert.InRange(HiddenFrames(30), 10, 20);
        Until(T0 + 60.2f);
        Assert.True(Squid.winningTeam == 0 && Heard("EndString") && Heard("AudioEndCountdown4") && Heard("AudioEndCountdown0"));
        Assert.False(Heard("AudioSuddenDeath"), "sudden death on a clear win");
        Assert.Equal(1, GameCounts.GetGamesPlayed(GameMode.Classic));
        // A classic match with a winner must not submit the solo-flicking stat.
        Assert.DoesNotContain(Kongregate.Submitted, s => s.StartsWith("FlickingSolo"));
        // The end screen appears between 2.8 s and 3.1 s after the match end.
        Play("wait 2.8");
        Assert.False(Squid.ShowEndGame);
        Play("wait 0.3");
        Assert.True(Squid.ShowEndGame && Shown("TeamWinImage") && Shown("Lock"));
        // Every corner shows a win or loss ring, and corner 0 is the only winner.
        Assert.All(Squid.Corners, c => Assert.Equal(c.cornerID == 0 ? "CornerWin" : "CornerLose", Mat(c.winCornerCircle)));
        Assert.All(Squid.Corners, c => Assert.Equal(c.scoreScript.Score + "", Text(c.winTeamText.transform)));
    }

    [Fact]
    public void ATieAtTimeUpGoesToSuddenDeathUntilOneTeamLeads()
    {
        StartMatch("SimonLevel1");
        // Nobody flicks, so all scores are expected to be level when the 60 s run out.
        Until(T0 + 60.3f);
        Assert.True(Leaders() > 1, "no tie");
        Assert.True(Squid.winningTeam == -1 && Shown("SuddenDeath") && Heard("AudioSuddenDeath") && !Heard("EndString"));
        // Sudden death runs until some team takes the lead, bounded at 30 extra seconds.
        while (Squid.winningTeam == -1 && Time.time < T0 + 90) { Engine.Step(); }
        Assert.Equal(1, Leaders());
        Assert.True(!Shown("SuddenDeath") && Heard("EndString"));
    }

    [Fact]
    public void TheBestScoreShowsIsSavedWhenARecordAndIsAlwaysSubmitted()
    {
        StartMatch("PuzzleLevel1");
        FlickAtMiddle();
        // The best-score display refreshes during play, so one goal already shows "1".
        Play("wait 1.5");
        Assert.Equal("1", Text(Squid.highScore));
        FlickUntil(T0 + 58);
        // Waiting 3.5 s past the 60 s end lets the end screen and the record save happen.
        Until(T0 + 63.5f);
        int best = Squid.scores[0].Score;
        Assert.True(best >= 20 && Shown("NewHighScore") && Text(Squid.HighScoreText.transform) == best + "");
        Assert.Equal(best, PlayerPrefs.GetInt("Leaderboard_PuzzleLevel1"));
        // The last two submissions are this level's score and the one-off stat.
        Assert.Equal(new[] { "ChallengeLevel1=" + best, "FlickFest=1" }, Kongregate.Submitted.TakeLast(2));

        // After the click, the next match's best-score display reads back the saved record.
        Play("click 512 324", "wait 3.2");
        Assert.Equal(best + "", Text(Squid.highScore));
        FlickAtMiddle();
        // The second match scores only one goal, so the saved record and the new-record banner
        // stay unchanged, yet the score of 1 is still submitted.
        Until(T0 + 63.5f);
        Assert.Equal(best, PlayerPrefs.GetInt("Leaderboard_PuzzleLevel1"));
        Assert.False(Shown("NewHighScore"));
        Assert.Equal("ChallengeLevel1=1", Kongregate.Submitted.Last());
    }

    [Fact]
    public void TheLeaderboardButtonSendsNothingOnKongregate()
    {
        Game.Start("SimonLevel1");
        Play("wait 0.5");
        // The event count is taken before the click, so the click must add no event at all.
        int events = Engine.Events.Count;
        Play("click 632 34");
        Assert.Equal(events, Engine.Events.Count);
        Assert.False(Leaderboards.ShowLeaderboard(Squid.LeaderboardType));
    }

    [Fact]
    public void PauseStopsTimeShowsTheMenuAndLeavesForTheModesMenu()
    {
        StartMatch("SoccerLevel1");
        // The click at 512 734 is the pause button. It sets time scale to 0.
        Play("click 512 734");
        float paused = Time.time;
        Assert.True(Time.timeScale == 0 && Heard("AudioPause") && Shown("PauseFrameBackground"));
        // The pause frame and its play button appear between 0.3 s and 0.45 s, even though game
        // time does not advance.
        Play("wait 0.3");
        Assert.False(Shown("PauseFrame") || Shown("MenuPlayButton"));
        Play("wait 0.15");
        Assert.True(Shown("PauseFrame") && Shown("MenuPlayButton"));
        Assert.Equal(paused, Time.time);
        // The click at 384 324 resumes play.
        Play("click 384 324");
        Assert.True(Time.timeScale == 1 && Heard("AudioUnPause") && Shown("PauseButton") && !Shown("PauseFrame"));
        // An application pause event alone opens the pause menu.
        Play("pause");
        Assert.True(Squid.PauseMenuShown);
        // The click at 640 324 leaves the match for the soccer modes menu.
        Play("wait 0.5", "click 640 324", "wait 0.1");
        Assert.Equal("SoccerMenu", Application.loadedLevelName);

        Game.Setup(platform: RuntimePlatform.IPhonePlayer, seed: 7);
        Game.Start("SoccerLevel1");
        // On iPhone, a touch join followed by an application pause event reloads the splash screen
        // instead of showing the pause menu.
        Play("wait 0.5", "touch 1 began " + Launch(0), "touch 1 ended " + Launch(0), "wait 4", "pause", "wait 1");
        Assert.Contains("LoadLevel SplashScreen", Engine.Events);
        Play("touch 1 began 362 284", "touch 1 ended 362 284", "wait 1", "touch 1 began 512 384", "touch 1 ended 512 384", "wait 1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void AfterAWinPlayOpensTheNextLevelOnceItsThresholdIsMet()
    {
        StartMatch("PuzzleLevel1");
        // Ten seconds of flicking is enough to win this solo level and to reach the next level's
        // threshold.
        FlickUntil(T0 + 10);
        Until(T0 + 63.5f);
        Play("click 384 324", "wait 0.1");
        Assert.Equal("PuzzleLevel2", Application.loadedLevelName);

        Load("SimonLevel7");
        // From SimonLevel7, the next level needs 8 classic games. At 7 there is no next level
        // (-1), and at 8 the id is 8.
        PlayerPrefs.SetInt(PlayerPrefStrings.ClassicGamesPlayed, 7);
        Assert.Equal(-1, Squid.GetNextLevelID());
        PlayerPrefs.SetInt(PlayerPrefStrings.ClassicGamesPlayed, 8);
        Assert.Equal(8, Squid.GetNextLevelID());
        // SimonLevel12 gives -1, so no next level follows it.
        Load("SimonLevel12");
        Assert.Equal(-1, Squid.GetNextLevelID());
    }

    [Fact]
    public void TheCreatureSequenceLeavesNoKindOutLongAndRepeats()
    {
        // Ten fresh generators each give 200 draws. The concatenated string checks both the repeat
        // and the gaps across generator boundaries.
        var generators = Enumerable.Range(0, 10).Select(n => new NextBallGenerator()).ToList();
        string seq = string.Concat(generators.SelectMany(g => Enumerable.Range(0, 200).Select(i => g.NextBall)));
        // The first generator's second 200 draws equal its first 200, and its first 200 also lead
        // the combined string.
        Assert.Equal(seq.Substring(0, 200), string.Concat(Enumerable.Range(0, 200).Select(i => generators[0].NextBall)));
        // No run of 13 draws may lack any of the three kinds, so each kind reappears within 13
        // draws.
        for (int kind = 0; kind < 3; kind++) { Assert.DoesNotMatch("[^" + kind + "]{13}", seq); }
    }
}
