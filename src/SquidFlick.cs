/*
 * Runs one match for up to four corners. Start reads the level settings, then builds one corner
 * for each team slot that is not Off and wires that corner's score script and ball creator into
 * lists indexed by corner. Team scores are also indexed by team. The start button begins a
 * three-second intro, after which Update reveals the scores. Once TimeUp is called, each frame
 * either crowns a sole leading team or keeps sudden death showing while the lead is tied. A win
 * stops spawning, and three seconds later the post-game screen appears. The audio helpers go
 * silent from then on.
 */
using UnityEngine;
using System.Collections.Generic;

public class SquidFlick : MonoBehaviour
{
    public Vector3 LevelGravity { get { return PerLevelInfo.LevelGravity; } }
    public List<ScoreScript> scores;
    /// <summary>
    /// Indexed by team number, which is the corner's team value minus one. It has five slots, one
    /// for each squid list Team0 to Team4. When several corners share a team, the corner built last
    /// owns that team's slot.
    /// </summary>
    public List<ScoreScript> teamScores;
    /// <summary>
    /// Holds -1 while no team has won. Update, FingerBegin and ShowMenu all test against -1 to tell
    /// a live match from a finished one.
    /// </summary>
    public int winningTeam;
    public int MinScoreToWin { get { return PerLevelInfo.MinScoreToWin; } }
    public CornerTeam BottomLeftTeam { get { return PerLevelInfo.BottomLeftTeam; } }
    public CornerTeam TopLeftTeam { get { return PerLevelInfo.TopLeftTeam; } }
    public CornerTeam TopRightTeam { get { return PerLevelInfo.TopRightTeam; } }
    public CornerTeam BottomRightTeam { get { return PerLevelInfo.BottomRightTeam; } }
    public bool gameStarted;
    private AudioFiles AudioFiles;
    private AudioVOFiles AudioVOFiles;
    public GameObject PauseButton;
    private List<BallInfo> balls;
    public bool menuShown;
    public bool introSequence;
    public int winningScore;
    /// <summary>
    /// Cap checked by RemoveDead. When the list holds more than this, one ball is destroyed per
    /// frame.
    /// </summary>
    private int maxBalls = 8;
    private bool timeUp;
    public GameObject CornerPrefab;
    /// <summary>
    /// Always holds four slots, one per corner, in the order of cornerTeams. A corner whose team is
    /// Off stays null, so every loop over it checks for null.
    /// </summary>
    private List<CornerManager> corners = new List<CornerManager>();
    public List<CornerManager> Corners { get { return corners; } }
    public float SquidReloadTime = 3;
    public List<GameObject> Team0Squids;
    public List<GameObject> Team1Squids;
    public List<GameObject> Team2Squids;
    public List<GameObject> Team3Squids;
    public List<GameObject> Team4Squids;
    public List<GameObject> PlayerCornerImages;
    public GameObject PlayerVersus;
    public GameObject LevelsData;

    private List<CornerTeam> cornerTeams = new List<CornerTeam>();
    private List<BallCreator> creators = new List<BallCreator>();

    /// <summary>
    /// Set to three seconds after the intro begins. Update clears it when that moment passes, and
    /// IntroSequenceTime reads it for the countdown.
    /// </summary>
    private float? callStartGameTime;
    public float? startGameTime;

    private List<Touch> touches;

    public List<Material> TeamWinMaterials;

    public HighScore highScore;

    public GameObject HighScoreText;
    public GameObject PauseFrame;
    public GameObject PauseFrameBackground;
    public GameObject LoadingScreen;
    public GameObject LoadingScreenText;
    public bool ShowEndGame { get; private set; }
    /// <summary>
    /// Game time at which the post-game screen is due. TeamWins sets it three seconds after the
    /// win.
    /// </summary>
    private float? showEndGameTime;

    public GameObject timeUpObject;
    public GameObject suddenDeathObject;
    public bool DebugAIOnlyPlaying;

    public float spawnEvery;
    public bool ShowMenuButtons { get { return menuShown && !pauseMenuEnableTime.HasValue; } }
    public bool PauseMenuShown { get { return menuShown; } }
    /// <summary>
    /// Real time at which the pause menu's frame and buttons appear. While it is set and not yet
    /// reached, Restart and GoToMenu ignore clicks, and ShowMenuButtons stays false.
    /// </summary>
    private float? pauseMenuEnableTime;
    public PerLevelInfo PerLevelInfo;
    public int AIDifficulty { get { return PerLevelInfo.AIDifficulty; } }
    public LeaderboardType LeaderboardType { get { return PerLevelInfo.LeaderboardType; } }
    public GameObject OpenFeintButton;
    public GameObject MuteButton;
    public bool GameTrulyStarted() { return gameStarted && !introSequence; }
    /// <summary>
    /// Seconds left in the intro, rounded up and never below zero. Example: start due at 10.0, time
    /// now 8.3, gives 1.7, which ceils to "2". It is empty when no intro is pending.
    /// </summary>
    public string IntroSequenceTime
    {
        get
        {
            if (callStartGameTime == null) { return string.Empty; }
            return Mathf.Max(0, Mathf.CeilToInt(callStartGameTime.Value - Time.time)).ToString("#0");
        }
    }

    private int HumanChickenScore;
    private bool suddenDeathShown;
    private bool postGameShown;
    /// <summary>
    /// Clips already played by PlayClip in the current frame. Update clears it each frame, so the
    /// same clip is started at most once per frame through PlayClip.
    /// </summary>
    public List<AudioClip> PlayedThisFrame = new List<AudioClip>();
    private bool firstUpdate = true;

    /// <summary>
    /// By default, a loss means exactly one human team exists and it is not the winner. In Puzzle
    /// levels with a minimum score, the result depends only on the best corner score. Example:
    /// minimum 20 and best score 18 gives a loss, whoever won.
    /// </summary>
    public bool IsSinglePlayerLoss()
    {
        bool youLose = PlayerTeams().Count == 1 && PlayerTeams()[0] != winningTeam;
        if (PerLevelInfo.GameMode == GameMode.Puzzle && MinScoreToWin > 0)
        {
            youLose = GetHighestScore() < MinScoreToWin;
        }
        return youLose;
    }

    void Start()
    {
        // Resolved first, because every team, gravity and difficulty property below reads through
        // PerLevelInfo. If the scene has no PerLevelInfo, the inspector value is kept.
        PerLevelInfo perLevelInfo = FindObjectOfType(typeof(PerLevelInfo)) as PerLevelInfo;
        if (perLevelInfo != null)
        {
            PerLevelInfo = perLevelInfo;
        }

        // The order here fixes the corner indices: 0 bottom-left, 1 top-left, 2 top-right, 3
        // bottom-right. Positions, rotations and the top-corner checks all use these indices.
        cornerTeams.Add(BottomLeftTeam);
        cornerTeams.Add(TopLeftTeam);
        cornerTeams.Add(TopRightTeam);
        cornerTeams.Add(BottomRightTeam);

        // On low quality no audio objects are created. Every Play and Get audio method then
        // returns early on the null AudioFiles or AudioVOFiles.
        if (!QualityHelper.IsLowQuality())
        {
            AudioFiles = ((GameObject)Instantiate(Resources.Load("AudioFiles"))).GetComponent<AudioFiles>();
            // Voice-over clips are loaded only when fewer or more than four corners are active.
            if (GetNumTeams() != 4)
            {
                AudioVOFiles = ((GameObject)Instantiate(Resources.Load("AudioVOFiles"))).GetComponent<AudioVOFiles>();
            }
            
        }

        winningScore = 0;

        // Four placeholder slots so that CreateCorners can assign creators by corner index.
        creators.Add(null);
        creators.Add(null);
        creators.Add(null);
        creators.Add(null);

        // The lists must exist before SetupScores pads them and before CreateCorners writes into
        // them by index.
        InitVariables();
        Physics.gravity = LevelGravity;
        Time.timeScale = 1;
        SetupScores();

        // Padded like creators. Corners whose team is Off keep their null here.
        corners.Add(null);
        corners.Add(null);
        corners.Add(null);
        corners.Add(null);

        CreateCorners();
        LevelResizer.ShrinkDown();
        Achievements.UnlockAchievement(AchievementType.FlickBuddy);
    }

    /// <summary>
    /// Losing focus opens the pause menu. After a win, ShowMenu refuses and nothing happens.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (paused) { ShowMenu(); }
    }

    /// <summary>
    /// One entry per corner index. The x and z signs put corner 0 bottom-left and go round to
    /// corner 3 bottom-right. Each rotation turns its corner a further 90 degrees about the
    /// vertical axis.
    /// </summary>
    private Vector3[] positions = new [] { new Vector3(-512, 0, -384), new Vector3(-512, 0, 392), new Vector3(512, 0, 392), new Vector3(512, 0, -384) };
    private Vector3[] rotations = new[] { new Vector3(0, 0, 0), new Vector3(0, 90, 0), new Vector3(0, 180, 0), new Vector3(0, 270, 0) };
    private void CreateCorners()
    {
        List<List<GameObject>> squids;
        squids = new List<List<GameObject>>();
        squids.Add(Team0Squids);
        squids.Add(Team1Squids);
        squids.Add(Team2Squids);
        squids.Add(Team3Squids);
        squids.Add(Team4Squids);

        int cornerCount = 0;
        for (int i = 0; i < 4; i++)
        {
            CornerTeam team = cornerTeams[i];
            if (team == CornerTeam.Off) { continue; }
            // Team values are shifted down by one to index teamScores and the squid lists. This
            // assumes Off has been skipped.
            int teamInt = (int)team - 1;
            GameObject corner = (GameObject)Instantiate(CornerPrefab, positions[i], Quaternion.Euler(rotations[i]));
            corners[i] = corner.GetComponent<CornerManager>();
            corners[i].cornerID = i;
            creators[i] = corner.GetComponentInChildren<BallCreator>();
            CornerManager manager = corner.GetComponent<CornerManager>();
            manager.SetTeam(teamInt);
            manager.CornerTeam = team;
            // Each corner's score script goes in two places: by corner index in scores, and by
            // team in teamScores.
            scores[i] = manager.scoreScript;
            teamScores[teamInt] = manager.scoreScript;
            // The prefab's own spawn list is replaced with the squids of this corner's team.
            creators[i].ObjectsToCreate.Clear();
            creators[i].ObjectsToCreate.AddRange(squids[teamInt]);
            cornerCount++;
        }

        // The interval depends on how many corners were built. It is then applied to every built
        // corner in a second pass.
        spawnEvery = GetSpawnEvery(cornerCount);
        for (int i = 0; i < 4; i++)
        {
            if (corners[i] == null) { continue; }
            corners[i].ballCreator.SetSpawnEvery(spawnEvery);
        }
    }

    /// <summary>
    /// Four corners spawn every 4, a single corner every 2, and any other count every 3. A count of
    /// zero also gets 3.
    /// </summary>
    private float GetSpawnEvery(int numCorners)
    {
        switch (numCorners)
        {
            case 4:
                return 4;
            case 1:
                return 2;
            default:
                return 3;
        }
    }

    private void InitVariables()
    {
        touches = new List<Touch>();
        winningTeam = -1;
        balls = new List<BallInfo>();
        scores = new List<ScoreScript>();
        teamScores = new List<ScoreScript>();
    }

    /// <summary>
    /// Four slots per corner for scores, and five for teamScores, because team numbers run from 0
    /// to 4.
    /// </summary>
    private void SetupScores()
    {
        for (int i = 0; i < 4; i++)
        {
            scores.Add(null);
            teamScores.Add(null);
        }
        teamScores.Add(null);
    }

    void Update()
    {
        // These two steps run before the win check returns, so the pause menu and the post-game
        // screen still work after a match ends.
        UpdatePauseMenuShow();
        CheckForShowEndGameTime();
        if (firstUpdate)
        {
            // Runs once, on the first frame. Restart saves player positions before reloading, and
            // menu exits clear them.
            PlayerPositions.SetupPlayerPositions();
        }
        firstUpdate = false;
        // Decided first, so a single leader at time up wins without a frame of sudden death.
        UpdateTeamWins();
        CheckForSuddenDeath();
        // Clearing here limits PlayClip's duplicate check to a single frame.
        PlayedThisFrame.Clear();
        // After a win, dead-ball cleanup and the intro countdown stop.
        if (winningTeam != -1) { return; }
        RemoveDead();
        // The intro ends once game time passes the due moment. The game then starts and the scores
        // of active corners are shown.
        if (callStartGameTime.HasValue && Time.time > callStartGameTime.Value)
        {
            callStartGameTime = null;
            startGameTime = Time.time;
            introSequence = false;
            StartGame();
            ShowScores();
        }
    }

    private void UpdatePauseMenuShow()
    {
        // Real time is used because ShowMenu sets timeScale to 0, which stops game time.
        if (pauseMenuEnableTime.HasValue && Time.realtimeSinceStartup > pauseMenuEnableTime.Value)
        {
            PauseFrame.renderer.enabled = true;
            pauseMenuEnableTime = null;
            HideShowButtons(true);
        }
    }

    private void CheckForSuddenDeath()
    {
        // Sudden death lasts as long as time is up with no winner, meaning the top score is tied.
        // The banner animation and sound start only on the first such frame, while visibility
        // follows the state every frame.
        bool suddenDeath = timeUp && winningTeam == -1;
        if (suddenDeath)
        {
            if (!suddenDeathShown)
            {
                suddenDeathObject.animation.Play();
                PlaySuddenDeath();
            }
            suddenDeathShown = true;
        }
        suddenDeathObject.renderer.enabled = suddenDeath;
    }

    private void CheckForShowEndGameTime()
    {
        if (!showEndGameTime.HasValue) { return; }
        // postGameShown makes the post-game screen appear only once. ShowEndGame, set alongside
        // it, silences further sound and turns the start button into next-level.
        if (Time.time < showEndGameTime.Value || postGameShown) { return; }
        ShowPostGameScreen();
        ShowEndGame = true;
        postGameShown = true;
    }

    private void RemoveDead()
    {
        // Loops over a copy so that null entries can be removed from the real list during the
        // loop.
        List<BallInfo> allBalls = new List<BallInfo>(balls);
        foreach (BallInfo ball in allBalls)
        {
            if (ball == null)
            {
                balls.Remove(ball);
            }
        }
        if (balls.Count > maxBalls)
        {
            // Only the first entry is destroyed, and at most one per frame. The list itself is
            // pruned only of null entries.
            balls[0].DestroyObjectAfterSeconds(0);
        }
    }

    private void UpdateTeamWins()
    {
        if (winningTeam != -1) { return; }
        int leadingTeam = -1;
        // Reset to -1 so that a team on zero still counts as leading. Ties go to the lowest team
        // index, because only a strictly higher score replaces the leader.
        winningScore = -1;
        for (int i = 0; i < teamScores.Count; i++)
        {
            ScoreScript score = teamScores[i];
            if (score == null) { continue; }
            if (score.Score > winningScore)
            {
                winningScore = score.Score;
                leadingTeam = score.Team;
            }
        }
        int teamsOnWinningScore = 0;
        // Counts teams on the top score. Example: scores 5, 7, 7 give two teams on 7, so no winner
        // is declared and sudden death continues.
        for (int i = 0; i < teamScores.Count; i++)
        {
            if (teamScores[i] != null && teamScores[i].Score == winningScore)
            {
                teamsOnWinningScore++;
            }
        }
        if (timeUp && teamsOnWinningScore == 1)
        {
            TeamWins(leadingTeam);
        }
    }

    /// <summary>
    /// Returns the first goal that matches both index and team. A goal whose team value maps to -1
    /// matches any request. Returns null if nothing matches.
    /// </summary>
    public GoalTrigger GetGoal(int index, int team)
    {
        Object[] goals = FindObjectsOfType(typeof(GoalTrigger));
        foreach (GoalTrigger goal in goals)
        {
            int goalTeam = (int)goal.GoalTeam - 1;
            if (goalTeam == -1 || (goal.GoalIndex == index && goalTeam == team))
            {
                return goal;
            }
        }
        return null;
    }

    private void TeamWins(int team)
    {
        winningTeam = team;
        List<int> playerTeams = PlayerTeams();
        bool singlePlayerLoss = IsSinglePlayerLoss();
        // A win is counted unless exactly one human team played and it lost. With no human teams
        // or with several, every match counts as won.
        if (playerTeams.Count != 1 || (playerTeams[0] == winningTeam && !singlePlayerLoss))
        {
            GameCounts.IncrementGamesWon(PerLevelInfo.GameMode);
            CheckForBaneDrainAchievement();
        }
        StopCornerAndCreators();
        suddenDeathObject.renderer.enabled = false;
        timeUpObject.renderer.enabled = true;
        timeUpObject.animation.Play();
        // The post-game screen is delayed three seconds of game time after the win.
        showEndGameTime = Time.time + 3;
        PlayEndSting();
        // The achievement depends on how many corners had human players.
        if (playerTeams.Count == 1)
        {
            Achievements.UnlockAchievement(AchievementType.FlickingSolo);
        }
        else if (playerTeams.Count == 2)
        {
            Achievements.UnlockAchievement(AchievementType.FlickBuddies);
        }
        else if (playerTeams.Count == 3)
        {
            Achievements.UnlockAchievement(AchievementType.Threesome);
        }
        else if (playerTeams.Count == 4)
        {
            Achievements.UnlockAchievement(AchievementType.AwesomeFoursome);
        }
    }

    private void CheckForBaneDrainAchievement()
    {
        // Needs a corner score of at least 25 on Puzzle level 6.
        if (GetHighestScore() < 25) { return; }
        if (PerLevelInfo.GameMode != GameMode.Puzzle || GetLevelID() != 6) { return; }
        Achievements.UnlockAchievement(AchievementType.BaneDrain);
    }

    /// <summary>
    /// Runs once from CheckForShowEndGameTime. It ends each built corner, submits the high score
    /// when one is set, and shows the buttons.
    /// </summary>
    private void ShowPostGameScreen()
    {
        foreach (CornerManager corner in corners)
        {
            if (corner == null) { continue; }
            corner.GameOver();
        }
        if (highScore != null)
        {
            highScore.GameOver(LeaderboardType);
        }
        PauseButton.GetComponent<PauseButton>().GameOver();
        HideShowButtons(true);
    }

    private void HideShowButtons(bool visible)
    {
        // The feint button is shown only when asked to be visible and its own component reports it
        // as enabled.
        OpenFeintButton.renderer.enabled = visible && OpenFeintButton.GetComponent<OpenFeintButton>().isEnabled;
        MuteButton.renderer.enabled = visible;
    }

    private void StopCornerAndCreators()
    {
        // Disabling the creators stops new squids after a win. Slots for unused corners are
        // skipped.
        foreach (BallCreator creator in creators)
        {
            if (creator == null) { continue; }
            creator.enabled = false;
        }
    }

    /// <summary>
    /// Top-left point that centres a box on the screen. Example: a 1024x768 screen and a 200x100
    /// box give (412, 334).
    /// </summary>
    private Point GetXY(int width, int height)
    {
        return new Point(Screen.width / 2 - width / 2, Screen.height / 2 - height / 2);
    }

    private void MainMenu()
    {
        GoToMenu("MainMenu");
    }

    private void ClassicMenu()
    {
        GoToMenu("ClassicMenu");
    }

    private void SoccerMenu()
    {
        GoToMenu("SoccerMenu");
    }

    private void PuzzleMenu()
    {
        GoToMenu("PuzzleMenu");
    }

    private void GoToMenu(string name)
    {
        // Ignored until the pause menu has finished its real-time reveal delay.
        if (pauseMenuEnableTime.HasValue && Time.realtimeSinceStartup < pauseMenuEnableTime.Value) { return; }
        ShowLoadingScreen();
        // Positions are cleared when leaving for a menu, unlike Restart, which keeps them for the
        // reload.
        PlayerPositions.ClearPlayerPosition();
        Application.LoadLevel(name);
    }

    public void ShowLoadingScreen()
    {
        // The text is created one unit above the screen and turned half a circle about the
        // vertical axis.
        GameObject loadingScreen = (GameObject)Instantiate(LoadingScreen, new Vector3(0, 445, 0), Quaternion.Euler(0, 0, 0));
        GameObject loadingText = (GameObject)Instantiate(LoadingScreenText, new Vector3(0, 446, 0), Quaternion.Euler(0, 180, 0));
        loadingScreen.renderer.enabled = true;
        loadingText.renderer.enabled = true;
    }

    private void Restart()
    {
        if (pauseMenuEnableTime.HasValue && Time.realtimeSinceStartup < pauseMenuEnableTime.Value) { return; }
        ShowLoadingScreen();
        PlayerPositions.SavePlayerPositions();
        Application.LoadLevel(Application.loadedLevel);
    }

    private void FingerEnd(EndTouchInfo evt)
    {
        FingerOff(evt);
    }

    private void FingerCancel(EndTouchInfo evt)
    {
        FingerOff(evt);
    }

    /// <summary>
    /// Removes the first touch with the same finger id. Returning at once keeps the loop from
    /// continuing over the changed list.
    /// </summary>
    private void FingerOff(EndTouchInfo evt)
    {
        foreach (Touch touch in touches)
        {
            if (touch.fingerId == evt.touch.fingerId)
            {
                touches.Remove(touch);
                return;
            }
        }
    }

    private void FingerBegin(Touch evt)
    {
        // New touches are ignored once the match has a winner.
        if (winningTeam != -1) { return; }
        touches.Add(evt);
    }

    public int TeamsSelected()
    {
        int count = 0;
        if (creators[0] != null && creators[0].gameObject.active) { count++; }
        if (creators[1] != null && creators[1].gameObject.active) { count++; }
        if (creators[2] != null && creators[2].gameObject.active) { count++; }
        if (creators[3] != null && creators[3].gameObject.active) { count++; }
        return count;
    }

    /// <summary>
    /// A corner counts as human when its creator is active and its AI object is not. The same team
    /// number appears once for each corner it holds.
    /// </summary>
    public List<int> PlayerTeams()
    {
        List<int> teams = new List<int>();
        for (int i = 0; i < 4; i++)
        {
            if (creators[i] != null && creators[i].gameObject.active && !creators[i].aiScript.gameObject.active)
            {
                teams.Add(creators[i].team);
            }
        }
        return teams;
    }

    public List<int> PlayerCorners()
    {
        List<int> playerCorners = new List<int>();
        for (int i = 0; i < 4; i++)
        {
            if (creators[i] != null && creators[i].gameObject.active && !creators[i].aiScript.gameObject.active)
            {
                // The cornerID here equals the loop index, as set in CreateCorners.
                playerCorners.Add(corners[i].cornerID);
            }
        }
        return playerCorners;
    }

    /// <summary>
    /// True only after the intro, while not paused and before any winner.
    /// </summary>
    public bool GameRunning
    {
        get { return GameTrulyStarted() && !menuShown && winningTeam == -1; }
    }

    public void MainMenuButtonClicked()
    {
        if (PerLevelInfo.GameMode == GameMode.Classic)
        {
            ClassicMenu();
        }
        else if (PerLevelInfo.GameMode == GameMode.Soccer)
        {
            SoccerMenu();
        }
        else if (PerLevelInfo.GameMode == GameMode.Puzzle)
        {
            PuzzleMenu();
        }
        else
        {
            MainMenu();
        }
    }

    public void RestartButtonClicked()
    {
        Restart();
    }

    /// <summary>
    /// Undoes everything ShowMenu set up and resets time to normal speed.
    /// </summary>
    public void ContinueButtonClicked()
    {
        menuShown = false;
        PauseButton.active = true;
        PauseFrame.renderer.enabled = false;
        PauseFrameBackground.renderer.enabled = false;
        HideShowButtons(false);
        pauseMenuEnableTime = null;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Strips the known level prefixes and parses what is left. Example: "PuzzleLevel6" gives 6. A
    /// name such as "MainMenu" fails to parse and gives -1, and so does an empty remainder.
    /// </summary>
    private int GetLevelID()
    {
        string levelName = Application.loadedLevelName;
        string levelNumber = levelName.Replace("SimonLevel", string.Empty);
        levelNumber = levelNumber.Replace("SoccerLevel", string.Empty);
        levelNumber = levelNumber.Replace("PuzzleLevel", string.Empty);
        if (string.IsNullOrEmpty(levelNumber)) { return -1; }
        int levelID;
        if (!int.TryParse(levelNumber, out levelID)) { return -1; }
        return levelID;
    }

    /// <summary>
    /// Returns -1 when the level has no number, is the last one, or is still locked. Example: level
    /// 3 needing 5 games played when only 4 have been played gives -1. Otherwise it returns the
    /// next number.
    /// </summary>
    public int GetNextLevelID()
    {
        int levelID = GetLevelID();
        if (levelID == -1) { return -1; }
        bool isLastLevel = GameCounts.IsLastLevel(PerLevelInfo.GameMode, levelID);
        if (isLastLevel) { return -1; }
        int gamesPlayed = GameCounts.GetGamesPlayed(PerLevelInfo.GameMode);
        LevelsData levelsData = LevelsData.GetComponent<LevelsData>();
        if (gamesPlayed < levelsData.GetUnlockLevel(PerLevelInfo.GameMode, levelID)) { return -1; }
        return levelID + 1;
    }

    public void StartButtonClicked(bool isMainButton)
    {
        // On the end screen the button loads the next level, for example "PuzzleLevel" + 7. If
        // there is no next level, it restarts the current one.
        if (ShowEndGame)
        {
            int nextLevelID = GetNextLevelID();
            if (nextLevelID == -1)
            {
                Restart();
                return;
            }
            ShowLoadingScreen();
            PlayerPositions.ClearPlayerPosition();
            Application.LoadLevel(GetLevelName(PerLevelInfo.GameMode) + nextLevelID);
            return;
        }
        // Otherwise it leaves the pause state. Only the main button also starts the intro.
        ContinueButtonClicked();
        if (isMainButton)
        {
            Time.timeScale = 1;
            BeginIntroSequence();
        }
    }

    /// <summary>
    /// Unknown modes fall back to the Classic prefix, matching GetLevelID's prefixes.
    /// </summary>
    public static string GetLevelName(GameMode gameMode)
    {
        switch (gameMode)
        {
            case GameMode.Classic:
                return "SimonLevel";
            case GameMode.Puzzle:
                return "PuzzleLevel";
            case GameMode.Soccer:
                return "SoccerLevel";
            default:
                return "SimonLevel";
        }
    }

    /// <summary>
    /// AI is added before the countdown begins. The countdown ends three seconds later, in Update.
    /// </summary>
    private void BeginIntroSequence()
    {
        PauseFrame.renderer.enabled = false;
        PauseFrameBackground.renderer.enabled = false;
        HideShowButtons(false);
        pauseMenuEnableTime = null;
        menuShown = false;
        gameStarted = true;
        AddAIWhereNecessary();
        callStartGameTime = Time.time + 3;
        introSequence = true;
        ShowIntroImages();
    }

    private void ShowIntroImages()
    {
        int numTeams = GetNumTeams();
        if (numTeams > 1)
        {
            PlayerVersus.renderer.enabled = true;
        }
        bool sharedTeams = false;
        // When all four corners are used and corner 0 shares its team with any other corner, the
        // intro treats the match as two teams.
        if (numTeams == 4 && cornerTeams[0] != CornerTeam.Off)
        {
            if (cornerTeams[0] == cornerTeams[1] || cornerTeams[0] == cornerTeams[2] || cornerTeams[0] == cornerTeams[3])
            {
                numTeams = 2;
                sharedTeams = true;
            }
        }
        List<CornerTeam> shownTeams = new List<CornerTeam>();
        ShowHideChallengeIntro(true);
        for (int i = 0; i < cornerTeams.Count; i++)
        {
            CornerTeam team = cornerTeams[i];
            // Each team gets one image, on the first corner that holds it.
            if (team == CornerTeam.Off || shownTeams.Contains(team)) { continue; }
            PlayerCornerImages[i].renderer.enabled = true;
            PlayerCornerImages[i].renderer.material = TeamWinMaterials[(int)team - 1];
            if (numTeams == 2)
            {
                // In a two-team layout the image sits at z -200 or 160. With shared teams, the
                // first team shown takes -200. Otherwise corners 0 and 1 take -200, and corners 2
                // and 3 take 160.
                int offset = -160;
                if (sharedTeams)
                {
                    if (shownTeams.Count == 0)
                    {
                        offset = 200;
                    }
                }
                else if (i == 0 || i == 1)
                {
                    offset = 200;
                }
                PlayerCornerImages[i].transform.position = new Vector3(0, PlayerCornerImages[i].transform.position.y, -offset);
            }
            int levelID = GetLevelID();
            bool isSpecialLevel = (levelID == 7 && PerLevelInfo.GameMode == GameMode.Classic)
                || (levelID == 6 && PerLevelInfo.GameMode == GameMode.Puzzle)
                || (levelID == 3 && PerLevelInfo.GameMode == GameMode.Soccer);
            // When a human plays from a top corner, images on top corners are moved 50 along z and
            // reset to no rotation. This is skipped on the listed special levels and on
            // Kongregate.
            bool flipForTop = IsTopTeam() && (i == 1 || i == 2) && !isSpecialLevel;
            if (PlatformInfo.GetPlatformType() == PlatformType.Kongregate)
            {
                flipForTop = false;
            }
            if (flipForTop)
            {
                PlayerCornerImages[i].transform.position += new Vector3(0, 0, 50);
                PlayerCornerImages[i].transform.rotation = Quaternion.Euler(0, 0, 0);
            }
            shownTeams.Add(team);
        }
    }

    /// <summary>
    /// Only Puzzle levels show or hide objects tagged ChallengeIntro.
    /// </summary>
    private void ShowHideChallengeIntro(bool show)
    {
        if (PerLevelInfo.GameMode != GameMode.Puzzle) { return; }
        GameObject[] challengeIntros = GameObject.FindGameObjectsWithTag("ChallengeIntro");
        foreach (GameObject challengeIntro in challengeIntros)
        {
            challengeIntro.renderer.enabled = show;
        }
    }

    /// <summary>
    /// Counts corners whose team is not Off, not distinct teams. Example: teams A, A, B, B give 4.
    /// </summary>
    public int GetNumTeams()
    {
        int count = 0;
        for (int i = 0; i < cornerTeams.Count; i++)
        {
            if (cornerTeams[i] != CornerTeam.Off)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// True when any human corner is 1 or 2, the two top corners.
    /// </summary>
    private bool IsTopTeam()
    {
        foreach (int corner in PlayerCorners())
        {
            if (corner == 1 || corner == 2)
            {
                return true;
            }
        }
        return false;
    }

    private void ShowScores()
    {
        for (int i = 0; i < 4; i++)
        {
            // Scores appear only for corners with an active creator.
            if (creators[i] != null && scores[i] != null && creators[i].gameObject.active)
            {
                scores[i].renderer.enabled = true;
            }
        }
    }

    private void StartGame()
    {
        PlayerVersus.renderer.enabled = false;
        // All four intro images are hidden, whether or not they were shown.
        for (int i = 0; i < cornerTeams.Count; i++)
        {
            PlayerCornerImages[i].renderer.enabled = false;
        }
        ShowHideChallengeIntro(false);
        PauseButton.active = true;
        PauseFrame.renderer.enabled = false;
        PauseFrameBackground.renderer.enabled = false;
        HideShowButtons(false);
        pauseMenuEnableTime = null;
        Time.timeScale = 1;
    }

    private void AddAIWhereNecessary()
    {
        GameObject[] cornerObjects = GameObject.FindGameObjectsWithTag("Corner");
        foreach (GameObject cornerObject in cornerObjects)
        {
            cornerObject.GetComponent<CornerManager>().AddAIIfNeeded();
        }
    }

    /// <summary>
    /// Refused after a win, returning false. Time stops at once, but the frame and buttons wait 0.4
    /// seconds of real time, revealed by UpdatePauseMenuShow.
    /// </summary>
    internal bool ShowMenu()
    {
        if (winningTeam != -1) { return false; }
        Time.timeScale = 0;
        menuShown = true;
        PauseButton.active = false;
        PauseFrameBackground.renderer.enabled = true;
        pauseMenuEnableTime = Time.realtimeSinceStartup + 0.4f;
        return true;
    }

    internal void AddBall(BallInfo newObjectInfo)
    {
        balls.Add(newObjectInfo);
    }

    /// <summary>
    /// Sets the flag that UpdateTeamWins and CheckForSuddenDeath read from the next frame on.
    /// </summary>
    internal void TimeUp()
    {
        timeUp = true;
    }

    internal void ShowNewHighScore(int highestCornerScore)
    {
        HighScoreText.renderer.enabled = true;
        // The first child is shown along with the score text.
        HighScoreText.transform.GetChild(0).renderer.enabled = true;
        HighScoreText.GetComponent<TextMesh>().text = highestCornerScore.ToString();
    }

    /// <summary>
    /// Takes the best score over all corners, starting from 0, so negative scores come out as 0.
    /// </summary>
    internal int GetHighestScore()
    {
        int highest = 0;
        foreach (ScoreScript score in scores)
        {
            if (score == null) { continue; }
            if (score.Score > highest)
            {
                highest = score.Score;
            }
        }
        return highest;
    }

    private Vector3 GetAudioListenerPosition()
    {
        GameObject listener = GameObject.FindGameObjectWithTag("AudioListener");
        if (listener != null)
        {
            return listener.transform.position;
        }
        // Falls back to the main camera when no object is tagged AudioListener.
        return Camera.mainCamera.transform.position;
    }

    private void PlayRandomClip(List<AudioClip> audioClips, float volume)
    {
        if (ShowEndGame) { return; }
        // The integer Random.Range excludes its upper bound, so every clip in the list can be
        // picked.
        int index = Random.Range(0, audioClips.Count);
        AudioHelper.PlayClipAtPoint(audioClips[index], GetAudioListenerPosition(), volume);
    }

    private void PlayRandomClip(List<AudioClip> audioClips)
    {
        if (ShowEndGame) { return; }
        int index = Random.Range(0, audioClips.Count);
        AudioHelper.PlayClipAtPoint(audioClips[index], GetAudioListenerPosition());
    }

    /// <summary>
    /// Unlike PlayRandomClip, a clip already played this frame is skipped.
    /// </summary>
    private void PlayClip(AudioClip audioClip)
    {
        if (ShowEndGame) { return; }
        if (PlayedThisFrame.Contains(audioClip)) { return; }
        PlayedThisFrame.Add(audioClip);
        AudioHelper.PlayClipAtPoint(audioClip, GetAudioListenerPosition());
    }

    public void PlayAudioBounce(float volume, int team)
    {
        if (AudioFiles == null) { return; }
        // Team 3 uses the plain sound set, and every other team the slimy set. The helpers below
        // follow the same split.
        if (team == 3)
        {
            PlayRandomClip(AudioFiles.AudioBounces, volume);
        }
        else
        {
            PlayRandomClip(AudioFiles.AudioBouncesSlimy, volume);
        }
    }

    public void PlayAudioCollision(float volume, int team)
    {
        if (AudioFiles == null) { return; }
        if (team == 3)
        {
            PlayRandomClip(AudioFiles.AudioCollisions, volume);
        }
        else
        {
            PlayRandomClip(AudioFiles.AudioCollisionsSlimy, volume);
        }
    }

    public void PlayAudioExplode(int team)
    {
        if (AudioFiles == null) { return; }
        if (team == 3)
        {
            PlayRandomClip(AudioFiles.AudioExplodes);
        }
        else
        {
            PlayRandomClip(AudioFiles.AudioExplodesSlimy);
        }
    }

    public void PlayAudioFlick(float volume, int team)
    {
        if (AudioFiles == null) { return; }
        if (team == 3)
        {
            PlayRandomClip(AudioFiles.AudioFlicks, volume);
        }
        else
        {
            PlayRandomClip(AudioFiles.AudioFlicksSlimy, volume);
        }
    }

    public void PlayAudioSplit(int team)
    {
        if (AudioFiles == null) { return; }
        if (team == 3)
        {
            PlayRandomClip(AudioFiles.AudioSplits);
        }
        else
        {
            PlayRandomClip(AudioFiles.AudioSplitsSlimy);
        }
    }

    public void PlayAudioTouch(int team)
    {
        if (AudioFiles == null) { return; }
        if (team == 3)
        {
            PlayRandomClip(AudioFiles.AudioTouches);
        }
        else
        {
            PlayRandomClip(AudioFiles.AudioTouchesSlimy);
        }
    }

    /// <summary>
    /// Returns a clip for the caller to play, or null when audio was not loaded.
    /// </summary>
    public AudioClip GetRandomDrag(int team)
    {
        if (AudioFiles == null) { return null; }
        if (team == 3)
        {
            return AudioFiles.AudioDrags[Random.Range(0, AudioFiles.AudioDrags.Count)];
        }
        return AudioFiles.AudioDragsSlimy[Random.Range(0, AudioFiles.AudioDragsSlimy.Count)];
    }

    public void PlayAudioStop()
    {
        if (AudioFiles == null) { return; }
        PlayRandomClip(AudioFiles.AudioStops);
    }

    public void PlayAudioBouncer(float volume)
    {
        if (AudioFiles == null) { return; }
        PlayRandomClip(AudioFiles.AudioBouncer, volume);
    }

    public void PlayAudioDestroyed()
    {
        if (AudioFiles == null) { return; }
        PlayRandomClip(AudioFiles.AudioDestroyed);
    }

    public void PlayAudioTeleport()
    {
        if (AudioFiles == null) { return; }
        PlayClip(AudioFiles.AudioTeleport);
    }

    public void PlayAudioRepulsor()
    {
        if (AudioFiles == null) { return; }
        PlayClip(AudioFiles.AudioRepulsor);
    }

    public void PlayAudioGoal()
    {
        if (AudioFiles == null) { return; }
        PlayRandomClip(AudioFiles.AudioGoal);
    }

    private void PlayEndSting()
    {
        if (AudioFiles == null) { return; }
        PlayClip(AudioFiles.EndString);
    }

    private void PlaySuddenDeath()
    {
        if (AudioFiles == null) { return; }
        PlayClip(AudioFiles.AudioSuddenDeath);
    }

    public void PlayGoalAppear()
    {
        if (AudioFiles == null) { return; }
        PlayClip(AudioFiles.GoalAppear);
    }

    public void PlayJoinGame()
    {
        if (AudioFiles == null) { return; }
        PlayClip(AudioFiles.AudioJoinLevel);
    }

    public void PlayPause()
    {
        if (AudioFiles == null) { return; }
        PlayClip(AudioFiles.AudioPause);
    }

    public void PlayUnPause()
    {
        if (AudioFiles == null) { return; }
        PlayClip(AudioFiles.AudioUnPause);
    }

    public void PlayCountdown3()
    {
        if (AudioFiles == null) { return; }
        PlayClip(AudioFiles.AudioCountdown3);
    }

    public void PlayCountdown21()
    {
        if (AudioFiles == null) { return; }
        PlayClip(AudioFiles.AudioCountdown2);
    }

    public void PlayCountdownStart()
    {
        if (AudioFiles == null) { return; }
        PlayClip(AudioFiles.AudioCountdownStart);
    }

    public void PlayCountdownEnd(int count)
    {
        if (AudioFiles == null) { return; }
        // Out-of-range counts are ignored, so callers may pass any count.
        if (count < 0 || count >= AudioFiles.AudioEndCountdown.Count) { return; }
        PlayClip(AudioFiles.AudioEndCountdown[count]);
    }

    /// <summary>
    /// Each voice-over plays about half the time. The getters return null when skipped or unloaded,
    /// so callers must allow for null.
    /// </summary>
    public AudioClip GetVOBounce()
    {
        if (AudioVOFiles == null) { return null; }
        if (!PlayThisTime()) { return null; }
        return AudioVOFiles.AudioVOBounce[Random.Range(0, AudioVOFiles.AudioVOBounce.Count)];
    }

    public void PlayVODeath()
    {
        if (AudioVOFiles == null) { return; }
        if (!PlayThisTime()) { return; }
        PlayRandomClip(AudioVOFiles.AudioVODeath);
    }

    public AudioClip GetVOExplode()
    {
        if (AudioVOFiles == null) { return null; }
        if (!PlayThisTime()) { return null; }
        return AudioVOFiles.AudioVOExplode[Random.Range(0, AudioVOFiles.AudioVOExplode.Count)];
    }

    public AudioClip GetVOFlick()
    {
        if (AudioVOFiles == null) { return null; }
        if (!PlayThisTime()) { return null; }
        return AudioVOFiles.AudioVOFlick[Random.Range(0, AudioVOFiles.AudioVOFlick.Count)];
    }

    public void PlayVOGoal()
    {
        if (AudioVOFiles == null) { return; }
        if (!PlayThisTime()) { return; }
        PlayRandomClip(AudioVOFiles.AudioVOGoal);
    }

    private bool PlayThisTime()
    {
        // The integer range 0 to 2 yields 0 or 1, giving even odds.
        return Random.Range(0, 2) == 0;
    }

    /// <summary>
    /// The count is a field, so it restarts on every scene load. The unlock fires exactly on the
    /// fifth goal.
    /// </summary>
    internal void AddChickenGoal()
    {
        HumanChickenScore++;
        if (HumanChickenScore == 5)
        {
            Achievements.UnlockAchievement(AchievementType.FingerFlickingGood);
        }
    }

    /// <summary>
    /// The count is kept in PlayerPrefs, so it carries across sessions. From the twentieth
    /// activation on, every call asks for the unlock again.
    /// </summary>
    internal void AbilityHasBeenActivated()
    {
        int activatedTimes = PlayerPrefs.GetInt(PlayerPrefStrings.ActivatedAbilityTimes, 0);
        int newActivatedTimes = activatedTimes + 1;
        PlayerPrefs.SetInt(PlayerPrefStrings.ActivatedAbilityTimes, newActivatedTimes);
        if (newActivatedTimes >= 20)
        {
            Achievements.UnlockAchievement(AchievementType.FlickOff);
        }
    }

    /// <summary>
    /// Plain integer pair returned by GetXY.
    /// </summary>
    private class Point
    {
        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }
        public int Y { get; set; }
    }
}
