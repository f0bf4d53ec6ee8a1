/*
 * Builds every level scene from one method, Level, chosen by game mode and level number. Register
 * binds each scene name to a call of Level, and AddResources supplies the field prefab and the
 * clip banks that scripts load by name. Level creates the SquidFlick object and its PerLevelInfo,
 * wires in the corner prefab from Corner and the creature prefabs from Creatures, adds the HUD,
 * buttons and end screen, and then lets GoalsAndHints and LevelObjects place the level's own
 * content. Corners are numbered 0 to 3 clockwise from bottom-left, and LaunchCentre, Teams and
 * CornerPositions all use that order.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static Build;

/// <summary>
/// The level scenes SimonLevel1..12 (Classic), SoccerLevel1..6 and PuzzleLevel1..6 from one builder:
/// the SquidFlick object with every field it reads, the corner and creature prefabs, goals, AI hints,
/// the buttons and end screen, and the level objects each level places where a flick can reach them.
/// </summary>
public static class LevelScenes
{
    /// <summary>Where a corner's launch area sits, in the corner's own frame (bottom-left at rest).</summary>
    public const float LaunchOffset = 180;
    /// <summary>
    /// Radius of each corner's launch sphere; with LaunchOffset 180 it reaches from 40 to 320 along
    /// each axis of the corner frame.
    /// </summary>
    public const float LaunchRadius = 140;
    /// <summary>
    /// Indexed by corner number, in the same clockwise order as LaunchCentre and Teams.
    /// </summary>
    private static readonly CornerPosition[] CornerPositions =
        { CornerPosition.BottomLeft, CornerPosition.TopLeft, CornerPosition.TopRight, CornerPosition.BottomRight };

    public static void Register()
    {
        // n copies i on each pass, so each scene's lambda keeps its own level number; capturing i
        // itself would give every lambda the value left when the loop ends (13, or 7 in the two
        // loops below).
        for (int i = 1; i <= 12; i++) { int n = i; Engine.AddScene("SimonLevel" + n, () => Level(GameMode.Classic, n)); }
        for (int i = 1; i <= 6; i++) { int n = i; Engine.AddScene("SoccerLevel" + n, () => Level(GameMode.Soccer, n)); }
        for (int i = 1; i <= 6; i++) { int n = i; Engine.AddScene("PuzzleLevel" + n, () => Level(GameMode.Puzzle, n)); }
    }

    /// <summary>The prefabs the scripts load by name: the field and the two clip banks.</summary>
    public static void AddResources()
    {
        // The field trigger spans 1024 in x and 768 in z.
        GameObject field = Obj("mainFieldPrefab", 0, 0).Tagged("MainFieldTrigger");
        BoxCollider box = field.Add<BoxCollider>();
        box.size = new Vector3(1024, 400, 768);
        box.isTrigger = true;
        field.Add<BoxTrigger>();
        // Two solid, static walls at z 409 and -409, each 1024 wide and 50 deep; as children of
        // the field their positions are local to it.
        foreach (float z in new[] { 409f, -409f })
        {
            GameObject wall = Obj(z > 0 ? "BoundaryTop" : "BoundaryBottom", 0, z, field.transform).Box(1024, 50, true);
            wall.isStatic = true;
        }
        Engine.AddResource("mainField", field);
        Engine.AddResource("AudioFiles", ClipBank<AudioFiles>("AudioFiles"));
        Engine.AddResource("AudioVOFiles", ClipBank<AudioVOFiles>("AudioVOFiles"));
    }

    /// <summary>Every clip field filled: one named clip, or five for a list.</summary>
    private static GameObject ClipBank<T>(string name) where T : Component, new()
    {
        GameObject go = Obj(name, 0, 0);
        T bank = go.Add<T>();
        // Every public field of the type is examined; fields of other types are left as they are.
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            // A single clip is named after its field; a list field X gets five clips named X0 to
            // X4.
            if (field.FieldType == typeof(AudioClip)) { field.SetValue(bank, Clip(field.Name)); }
            else if (field.FieldType == typeof(List<AudioClip>)) { field.SetValue(bank, Clips(field.Name, 5)); }
        }
        return go;
    }

    /// <summary>Where a corner's launch centre lands in the world (corner 0 bottom-left, clockwise).</summary>
    public static Vector3 LaunchCentre(int corner)
    {
        // Corners 0 and 1 are on the left, at x = -512 + 180 = -332; corners 2 and 3 are at 332.
        float x = corner < 2 ? -512 + LaunchOffset : 512 - LaunchOffset;
        // Corners 1 and 2 are at the top, at z = 392 - 180 = 212; the bottom pair get -384 + 180 =
        // -204. So corner 0 is (-332, 0, -204) and corner 2 is (332, 0, 212).
        float z = corner == 1 || corner == 2 ? 392 - LaunchOffset : -384 + LaunchOffset;
        return new Vector3(x, 0, z);
    }

    private static void Level(GameMode mode, int n)
    {
        MenuScenes.Common(true);
        LevelsData levelsData = MenuScenes.LevelsData();

        GameObject squidObject = Obj("SquidFlick", 0, 0).Tagged("SquidFlick");
        PerLevelInfo info = squidObject.Add<PerLevelInfo>();
        info.GameMode = mode;
        info.AIDifficulty = 2;
        // Teams come back in corner order, so index 0 is bottom-left and index 3 bottom-right.
        CornerTeam[] teams = Teams(mode, n);
        info.BottomLeftTeam = teams[0];
        info.TopLeftTeam = teams[1];
        info.TopRightTeam = teams[2];
        info.BottomRightTeam = teams[3];
        int board = mode == GameMode.Classic ? 0 : mode == GameMode.Soccer ? 12 : 18;
        // Leaderboard values run 1 to 12 for Classic, 13 to 18 for Soccer and 19 to 24 for Puzzle.
        info.LeaderboardType = (LeaderboardType)(board + n);
        // Puzzle level 1 needs 3 points and level 6 needs 8.
        if (mode == GameMode.Puzzle) { info.MinScoreToWin = 2 + n; }
        // Classic 8 and Soccer 6 pull along -z at 60; Classic 8 also gets particles moving the
        // same way in LevelObjects.
        if ((mode == GameMode.Classic && n == 8) || (mode == GameMode.Soccer && n == 6)) { info.LevelGravity = new Vector3(0, 0, -60); }
        squidObject.Add<MainFieldCreator>();
        SquidFlick squid = squidObject.Add<SquidFlick>();
        squid.PerLevelInfo = info;
        squid.LevelsData = levelsData.gameObject;
        squid.CornerPrefab = Corner();
        // One debris, trail and burst prefab set is shared by the creatures of all five teams.
        GameObject debris = Engine.MakePrefab(Obj("Debris", 0, 0).Art("Debris"));
        debris.Add<Rigidbody>().useGravity = false;
        GameObject trail = Engine.MakePrefab(Obj("ShortTrail", 0, 0));
        trail.Add<ParticleEmitter>();
        trail.Add<ParticleAnimator>();
        GameObject burst = Engine.MakePrefab(Obj("AbilityBurst", 0, 0));
        burst.Add<ParticleEmitter>();
        squid.Team0Squids = Creatures(0, debris, trail, burst);
        squid.Team1Squids = Creatures(1, debris, trail, burst);
        squid.Team2Squids = Creatures(2, debris, trail, burst);
        squid.Team3Squids = Creatures(3, debris, trail, burst);
        squid.Team4Squids = Creatures(4, debris, trail, burst);
        squid.PlayerCornerImages = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            // Half of each launch centre, e.g. (-166, -102) for corner 0, raised to y 80 and
            // hidden at first.
            Vector3 at = LaunchCentre(i) * 0.5f;
            squid.PlayerCornerImages.Add(Obj("PlayerCornerImage" + i, at.x, at.z, null, 80).Art("PlayerCorner", false));
        }
        squid.PlayerVersus = Obj("Versus", 0, 0, null, 80).Art("Versus", false);
        squid.TeamWinMaterials = Mats("TeamWin", 5);
        squid.highScore = Obj("HighScore", 0, -350).Text("0").Add<HighScore>();
        squid.HighScoreText = Obj("NewHighScore", -100, -350).Text("", false);
        Obj("NewHighScoreLabel", 0, 20, squid.HighScoreText.transform).Art("NewHighScore", false);
        // The pause button starts inactive, not merely with its renderer off.
        squid.PauseButton = Obj("PauseButton", 0, 350).Tagged("PauseButton").Art("Pause").Box(60, 40).Inactive();
        squid.PauseButton.Add<PauseButton>();
        squid.PauseFrame = Obj("PauseFrame", 0, 0, null, 60).Art("PauseFrame", false);
        squid.PauseFrameBackground = Obj("PauseFrameBackground", 0, 0, null, 55).Art("PauseBackground", false);
        squid.LoadingScreen = Engine.MakePrefab(Obj("LevelLoadingScreen", 0, 0).Art("Loading"));
        squid.LoadingScreenText = Engine.MakePrefab(Obj("LevelLoadingText", 0, 0).Text("Loading"));
        squid.timeUpObject = Obj("TimeUp", 0, 120, null, 90).Art("TimeUp", false).Anim("Show");
        squid.suddenDeathObject = Obj("SuddenDeath", 0, 120, null, 90).Art("SuddenDeath", false).Anim("Show");
        GameObject openFeint = Obj("OpenFeintButton", 130, 350).Art("OpenFeint", false).Box(60, 40);
        openFeint.Add<OpenFeintButton>().BuyNowMaterial = Mat("BuyNow");
        squid.OpenFeintButton = openFeint;
        GameObject muteObject = Obj("MuteButton", 65, 350).Art("SoundOn", false).Box(50, 40);
        MuteButton mute = muteObject.Add<MuteButton>();
        mute.TurnedOnMaterial = Mat("SoundOn");
        mute.TurnedOffMaterial = Mat("SoundOff");
        squid.MuteButton = muteObject;

        // Buttons returns the main play button, which the level 1 helper points a finger at.
        PlayButtonScript mainPlay = Buttons(mode);
        // Only Classic level 1 gets the finger hints.
        if (mode == GameMode.Classic && n == 1) { Level1Helper(mainPlay); }
        if (mode == GameMode.Puzzle)
        {
            Obj("ChallengeIntro", 0, 100, null, 80).Tagged("ChallengeIntro").Art("Challenge" + n, false);
            // Both intro objects share the ChallengeIntro tag; the score line reads "Score 3" on
            // level 1 and "Score 8" on level 6.
            Obj("ChallengeScore", 0, 40, null, 80).Tagged("ChallengeIntro").Text("Score " + info.MinScoreToWin, false);
        }
        GoalsAndHints(mode, n, teams);
        LevelObjects(mode, n);
    }

    private static CornerTeam[] Teams(GameMode mode, int n)
    {
        switch (mode)
        {
            case GameMode.Soccer:
                // Soccer pairs the two left corners against the two right ones.
                return new[] { CornerTeam.Player0, CornerTeam.Player0, CornerTeam.Player1, CornerTeam.Player1 };
            case GameMode.Puzzle:
                // Puzzle is played from the bottom-left corner alone.
                return new[] { CornerTeam.Player0, CornerTeam.Off, CornerTeam.Off, CornerTeam.Off };
        }
        // Classic 9 turns the bottom-left corner off; every other Classic level has four teams.
        if (n == 9) { return new[] { CornerTeam.Off, CornerTeam.Player1, CornerTeam.Player2, CornerTeam.Player3 }; }
        return new[] { CornerTeam.Player0, CornerTeam.Player1, CornerTeam.Player2, CornerTeam.Player3 };
    }

    /// <summary>The corner prefab: CornerManager with each part it names as a child.</summary>
    private static GameObject Corner()
    {
        GameObject root = Obj("Corner", 0, 0).Tagged("Corner");
        Transform t = root.transform;
        // Every part below is placed in the root's frame; c puts a part on the launch centre, 180
        // along both x and z.
        float c = LaunchOffset;
        CornerManager manager = root.Add<CornerManager>();

        GameObject launch = Obj("LaunchArea", c, c, t);
        // The launch sphere is a trigger of radius 140 centred on the launch point.
        SphereCollider launchCollider = launch.Sphere(LaunchRadius).GetComponent<SphereCollider>();
        SphereTrigger launchArea = launch.Add<SphereTrigger>();

        GameObject hint = Obj("FingerAbility", c, c, t, 15);
        FingerAbility fingerAbility = hint.Add<FingerAbility>();
        fingerAbility.FingerJoinAnim = Obj("AbilityFingerJoin", 0, 0, hint.transform).Art("FingerJoin", false).Anim("Join");
        fingerAbility.FingerPressAnim = Obj("AbilityFingerPress", 0, 0, hint.transform).Art("FingerPress", false).Anim("Press");
        GameObject flick = Obj("FlickHint", c, c, t, 15).Art("FingerFlick", false);
        // Built with AddState directly so the Flick state can take a third argument, which Anim
        // does not pass.
        flick.Add<Animation>().AddState("Flick", 1, "AnimationFinished");
        FingerFlickScript flickScript = flick.Add<FingerFlickScript>();

        BallCreator creator = Obj("BallCreator", c, c, t).Add<BallCreator>();
        creator.ObjectsToCreate = new List<GameObject>();
        creator.NextUnitMaterials = Mats("NextUnit", 3);
        creator.noAbility = Mat("NoAbility");
        creator.smallAbility = Mat("SmallAbility");
        creator.mediumAbility = Mat("MediumAbility");
        creator.largeAbiilty = Mat("LargeAbility");
        creator.smallAbilityPressed = Mat("SmallAbilityPressed");
        creator.mediumAbilityPressed = Mat("MediumAbilityPressed");
        creator.largeAbiiltyPressed = Mat("LargeAbilityPressed");
        creator.cornerManager = manager;
        creator.fingerAbility = fingerAbility;
        creator.flickHelper = flick;
        launchArea.ballCreator = creator;

        AIScript ai = Obj("AI", c, c, t, 5).Art("Computer").Add<AIScript>();
        ai.CornerManager = manager;
        ai.leftSide = true;
        ai.bottomSide = true;
        flickScript.aiScript = ai;

        // Scale 4000 by 40 by 4000 times a box of 0.02 by 1 by 0.02 gives an 80 by 40 by 80
        // trigger, while the corner root stays at scale 1.
        GameObject abilityObject = Obj("AbilityButton", 380, 40, t, 20).Art("NoAbility").Scaled(4000, 40, 4000);
        BoxCollider abilityBox = abilityObject.Add<BoxCollider>();
        abilityBox.size = new Vector3(0.02f, 1, 0.02f);
        abilityBox.isTrigger = true;
        AbilityActivation ability = abilityObject.Add<AbilityActivation>();
        ability.ballCreator = creator;
        ability.cornerManager = manager;
        // The button starts on the small ability's materials.
        ability.noAbility = creator.noAbility;
        ability.ability = creator.smallAbility;
        ability.pressed = creator.smallAbilityPressed;

        // The mover's trigger is 2 × (180 - 20) = 320 square, reaching 160 each side of the launch
        // point, past the launch sphere's 140.
        BallMoverNew mover = Obj("Mover", c, c, t).Box(2 * (c - 20), 2 * (c - 20)).Sound("Drag").Add<BallMoverNew>();
        mover.cornerManager = manager;

        // The 0.008 radius times 16400 is 131.2 and times 12400 is 99.2 along x and z; the y scale
        // is 0.
        GameObject join = Obj("AddUser", c, c, t, 10).Art("JoinCorner").Scaled(16400, 0, 12400).Sphere(0.008f).Anim("Pulse");
        AddUser addUser = join.Add<AddUser>();
        addUser.userMaterial = Mat("JoinCorner");
        addUser.userMaterialSelected = Mat("JoinCornerSelected");
        addUser.cornerManager = manager;
        // The player image sits 60 beyond the launch point in z.
        addUser.playerImage = Obj("PlayerImage", c, c + 60, t, 12).Art("PlayerImage", false);

        ScoreScript score = Obj("Score", 60, 40, t, 10).Text("0", false).Add<ScoreScript>();
        score.Underline = Obj("Underline", 0, -15, score.transform).Art("Underline", false);

        Countdown countdown = Obj("Countdown", c, c, t, 40).Art("Count3", false).Add<Countdown>();
        // Countdown materials in the order 1, 2, 3, Go; the object starts on Count3's art, hidden.
        countdown.Materials = new List<Material> { Mat("Count1"), Mat("Count2"), Mat("Count3"), Mat("CountGo") };
        countdown.cornerManager = manager;

        manager.ballCreator = creator;
        manager.corner = Obj("CornerImage", 100, 100, t).Art("CornerImage");
        manager.launchArea = launchArea;
        manager.launchCollider = launchCollider;
        manager.aiScript = ai;
        manager.abilityActivator = ability;
        manager.ballMoverNew = mover;
        manager.TeamColours = Mats("TeamColour", 5);
        manager.timerFull = Obj("TimerFull", 40, 120, t).Art("TimerFull");
        // Empty parts sit at y -1 and gauges at y 1, under and over the full parts at y 0.
        manager.timerEmpty = Obj("TimerEmpty", 40, 120, t, -1).Art("TimerEmpty");
        manager.scoreFull = Obj("ScoreFull", 120, 40, t).Art("ScoreFull");
        manager.scoreEmpty = Obj("ScoreEmpty", 120, 40, t, -1).Art("ScoreEmpty");
        manager.rotatePointTimer = Obj("TimerGauge", 40, 120, t, 1).Art("TimerGauge");
        manager.rotatePointScore = Obj("ScoreGauge", 120, 40, t, 1).Art("ScoreGauge");
        manager.scoreScript = score;
        manager.winTeamImage = Obj("WinTeamImage", c, c, t, 30).Art("TeamWin", false).Anim("Win");
        manager.winTeamText = Obj("WinTeamText", c, c - 60, t, 30).Text("", false);
        manager.winCornerCircle = Obj("WinCornerCircle", c, c, t, 25).Art("CornerCircle", false);
        manager.CornerWinMaterial = Mat("CornerWin");
        manager.CornerLoseMaterial = Mat("CornerLose");
        manager.CornerTeamWinMaterials = Mats("CornerTeamWin", 5);
        manager.UnderlineEnd = Obj("UnderlineEnd", c, c - 80, t, 30).Art("Underline", false);
        manager.Cross = Obj("Cross", c, c, t, 35).Art("Cross", false);
        // The finished corner becomes a prefab, which Level stores as CornerPrefab.
        return Engine.MakePrefab(root);
    }

    /// <summary>A team's small, medium and large creatures, in NextBallGenerator's order.</summary>
    private static List<GameObject> Creatures(int team, GameObject debris, GameObject trail, GameObject burst)
    {
        // The index into these sizes is cast to BallType below, so Small, Medium and Large are
        // types 0, 1 and 2.
        string[] sizes = { "Small", "Medium", "Large" };
        var list = new List<GameObject>();
        for (int type = 0; type < 3; type++)
        {
            string name = "Team" + team + sizes[type];
            // A sphere of radius 0.5 scaled by 100 gives a solid ball 100 across; names run from
            // Team0Small to Team4Large.
            GameObject creature = Obj(name, 0, 0).Tagged("Ball").Art(name).Scaled(100, 100, 100).Sphere(0.5f, true).Sound("Voice");
            Rigidbody body = creature.Add<Rigidbody>();
            // Mass is 2, 3 and 4 for small, medium and large.
            body.mass = 2 + type;
            body.drag = 1.4f;
            body.useGravity = false;
            Animation animation = creature.Add<Animation>();
            animation.AddState("ShrinkOnDeath", 0.1f);
            // Only small creatures get the extra ShrinkOnDeathSmall state.
            if (type == 0) { animation.AddState("ShrinkOnDeathSmall", 0.1f); }
            BallInfo info = creature.Add<BallInfo>();
            info.ballType = (BallType)type;
            info.MaxSpeed = 2000;
            info.DeathObject = debris;
            info.ShortTrailParticleEmitter = trail;
            info.particleSystem = burst;
            list.Add(Engine.MakePrefab(creature));
        }
        return list;
    }

    /// <summary>Start, pause-menu and end-screen buttons; returns the main play button.</summary>
    private static PlayButtonScript Buttons(GameMode mode)
    {
        // The main play button and the restart button share the spot (0, -60).
        PlayButtonScript mainPlay = Obj("PlayButton", 0, -60, null, 60).Art("Play", false).Box(100, 80).Anim("Pop").Add<PlayButtonScript>();
        mainPlay.isMainPlay = true;
        // A second PlayButtonScript, not flagged as the main one.
        Obj("MenuPlayButton", -128, -60, null, 60).Art("Play", false).Box(80, 80).Anim("Pop").Add<PlayButtonScript>();
        Obj("RestartButton", 0, -60, null, 60).Art("Restart", false).Box(80, 80).Anim("Pop").Add<RestartButtonScript>();
        Obj("MainMenuButton", 128, -60, null, 60).Art("MainMenu", false).Box(80, 80).Anim("Pop").Add<MainMenuButtonScript>();
        // Four player-count materials, Players0 to Players3.
        Obj("NumPlayers", 0, 40, null, 60).Art("Players0", false).Box(100, 60).Add<NumPlayersImage>().PlayerMaterials = Mats("Players", 4);
        Obj("LeaderboardButton", 120, -350).Art("Leaderboard").Box(80, 40).Add<Leaderboardbutton>();
        Obj("TimeLimit", -100, 350).Text("1:00", false).Add<TimeLimit>();

        GameObject unlock = Obj("LevelUnlock", 0, 60, null, 70).Box(80, 80).Anim("Pop");
        Obj("Number", 0, 0, unlock.transform, 1).Art("Number", false);
        Obj("Lock", 0, 0, unlock.transform, 2).Art("LevelUnlocked", false);
        unlock.Art("LevelButton", false);
        ObjectClicked clicked = unlock.Add<ObjectClicked>();
        clicked.isInGame = true;
        clicked.GameMode = mode;
        // Twelve number materials, Number0 to Number11.
        clicked.LevelNumberMaterials = Mats("Number", 12);
        clicked.LockedMaterial = Mat("Locked");

        WinningTeamScript end = Obj("EndScreen", 0, 0).Add<WinningTeamScript>();
        end.endFrame = Obj("EndFrame", 0, 0, null, 50).Art("EndFrame", false);
        end.WinningTeamImage = Obj("WinningTeamImage", 0, 200, null, 70).Art("TeamWin", false);
        end.WinningTeamText = Obj("WinningTeamText", 0, 150, null, 70).Art("Wins", false);
        end.TeamWinImage = Obj("TeamWinImage", 0, 250, null, 70).Art("YouWin", false);
        end.TeamLostImage = Obj("TeamLostImage", 0, 250, null, 70).Art("YouLose", false);
        // The end screen reaches the unlock button through this reference.
        end.LevelUnlock = unlock;
        return mainPlay;
    }

    private static void Level1Helper(PlayButtonScript mainPlay)
    {
        Level1Helper helper = Obj("Level1Helper", 0, 0).Add<Level1Helper>();
        helper.PlayButtonScript = mainPlay;
        helper.BottomLeftPress = FingerJoin("BottomLeftPress", LaunchCentre(0));
        // The play button's world position is (0, 60, -60), so this hint lands at x 0, z -60,
        // raised to y 45.
        helper.PlayButtonPress = FingerJoin("PlayButtonPress", mainPlay.transform.position);
    }

    private static GameObject FingerJoin(string name, Vector3 at)
    {
        GameObject go = Obj(name, at.x, at.z, null, 45);
        FingerJoin join = go.Add<FingerJoin>();
        join.StartTime = 1;
        join.FingerJoinAnim = Obj(name + "Join", 0, 0, go.transform).Art("FingerJoin", false).Anim("Join");
        join.FingerPressAnim = Obj(name + "Press", 0, 0, go.transform).Art("FingerPress", false).Anim("Press");
        return go;
    }

    private static GoalTrigger Goal(float x, float z, CornerTeam team, int index, bool shown, float radius = 60)
    {
        // The name is Goal, then the team value minus one, then _index after the first goal: index
        // 2 of a team with value 1 is Goal0_2, and the no-team goal is just Goal.
        GameObject go = Obj("Goal" + (team == CornerTeam.None ? "" : ((int)team - 1).ToString()) + (index > 0 ? "_" + index : ""), x, z)
            .Art("Goal", shown).Sphere(radius, shown);
        GoalTrigger goal = go.Add<GoalTrigger>();
        goal.GoalTeam = team;
        goal.GoalIndex = index;
        // Each goal makes its own score popup prefab.
        GameObject popup = Engine.MakePrefab(Obj("ScorePopup", 0, 0).Art("ScorePopup"));
        popup.Add<ScoreAnimation>();
        goal.scoreObject = popup;
        // The pointer sits radius + 30 beyond the goal in z: at 90 for the 60-radius centre goal.
        goal.goalPointer = Obj(go.name + "Pointer", x, z + radius + 30, null, 40).Art("GoalPointer", false);
        goal.TeamColours = Mats("TeamColour", 5);
        goal.TeamGoalColours = Mats("TeamGoal", 5);
        return goal;
    }

    private static AIHint Hint(Vector3 at, CornerPosition corner, int goalIndex)
    {
        AIHint hint = Obj("AIHint", at.x, at.z).Add<AIHint>();
        hint.CornerPosition = corner;
        hint.goalIndex = goalIndex;
        // Every hint gets the same power range 20 and angle range 4.
        hint.powerRange = 20;
        hint.angleRange = 4;
        return hint;
    }

    /// <summary>
    /// A no-team goal in the middle, or per-team goal sequences (Classic 6, Soccer 2, Puzzle 6), or
    /// a team goal on the far side for each Soccer team; AI hints on every goal for the corners it is for.
    /// </summary>
    private static void GoalsAndHints(GameMode mode, int n, CornerTeam[] teams)
    {
        // Sequence levels give each team several goals, indexed from 0.
        bool sequences = (mode == GameMode.Classic && n == 6) || (mode == GameMode.Soccer && n == 2) || (mode == GameMode.Puzzle && n == 6);
        // Classic and Puzzle levels without sequences get one shown central goal of radius 60 with
        // no team.
        if (mode != GameMode.Soccer && !sequences)
        {
            GoalTrigger goal = Goal(0, 0, CornerTeam.None, 0, true);
            // In Classic 7 and Puzzle 4 the goal disappears after a score, with a disappear time
            // of 3.
            goal.disappearOnGoal = (mode == GameMode.Classic && n == 7) || (mode == GameMode.Puzzle && n == 4);
            goal.disappearTime = 3;
            Hint(Vector3.zero, CornerPosition.None, 0);
            // Two hints sit on the centre for any corner: the first for every ball type, the
            // second only for SmallGuy with an ability usage chance of 80.
            AIHint small = Hint(Vector3.zero, CornerPosition.None, 0);
            small.IncludeTypes = new List<BallType> { BallType.SmallGuy };
            small.abilityUsageChanceSet = true;
            small.abilityUsageChance = 80;
            return;
        }
        for (int corner = 0; corner < 4; corner++)
        {
            // An Off corner gets neither goals nor hints.
            if (teams[corner] == CornerTeam.Off) { continue; }
            int team = (int)teams[corner] - 1;
            Vector3 launch = LaunchCentre(corner);
            var spots = new List<Vector3>();
            if (mode == GameMode.Soccer)
            {
                // A corner whose team value minus one is 0 aims at x 100, the other team at -100;
                // on Soccer 2 a second goal lies at z 150 for the first team and -150 for the
                // other.
                float side = team == 0 ? 100 : -100;
                spots.Add(new Vector3(side, 0, 0));
                if (sequences) { spots.Add(new Vector3(side, 0, team == 0 ? 150 : -150)); }
            }
            else
            {
                // For corner 0 at (-332, -204) the first spot is (-92.96, -57.12), the second
                // (-49.8, -153), and on Puzzle a third (-166, 61.2).
                spots.Add(launch * 0.28f);
                spots.Add(new Vector3(launch.x * 0.15f, 0, launch.z * 0.75f));
                if (mode == GameMode.Puzzle) { spots.Add(new Vector3(launch.x * 0.5f, 0, launch.z * -0.3f)); }
            }
            // In Soccer, corners 1 and 3 share their teams with corners 0 and 2, so goals are made
            // once per team while every corner still gets its own hints.
            bool sharedTeamMade = mode == GameMode.Soccer && (corner == 1 || corner == 3);
            for (int index = 0; index < spots.Count; index++)
            {
                // Only index 0 is shown; later goals in a sequence start hidden, as triggers of
                // radius 35.
                if (!sharedTeamMade) { Goal(spots[index].x, spots[index].z, teams[corner], index, index == 0, 35); }
                Hint(spots[index], CornerPositions[corner], index);
            }
        }
    }

    /// <summary>
    /// Each level object in at least one level where a flick from a corner reaches it, outside the launch
    /// areas and off each corner's straight way to its goal.
    /// </summary>
    private static void LevelObjects(GameMode mode, int n)
    {
        // Classic keeps n, Soccer uses 100 + n and Puzzle 200 + n, so Soccer 5 reuses Classic 2's
        // layout and Puzzle 3 reuses Classic 3's.
        int key = mode == GameMode.Classic ? n : mode == GameMode.Soccer ? 100 + n : 200 + n;
        // Levels with no case here, such as Classic 1, get no level objects.
        switch (key)
        {
            case 2:
            case 105:
                Bouncer("Bouncer", -260, 0, false);
                Bouncer("SquishBouncer", 260, 0, true);
                Attractor(0, -250);
                break;
            case 3:
            case 203:
                Obj("Destroyer", 0, 250).Art("Destroyer").Box(80, 40).Add<Destroyer>();
                Crate(-250, 0);
                break;
            case 4:
                GameObject doorObject = Obj("Door", 0, 160);
                // The door panel's animation loops from the load.
                Obj("DoorPanel", 0, 0, doorObject.transform).Art("Door").Anim("Open").Looping();
                Switch("Switch", -170, -105, doorObject.Add<Door>());
                GameObject spinnerObject = Obj("Spinner", 160, 0).Art("Spinner").Box(200, 20, true);
                // The spinner's hinge motor has target velocity 90 and force 100.
                spinnerObject.Add<HingeJoint>().motor = new JointMotor { force = 100, targetVelocity = 90 };
                Switch("SpinnerSwitch", 190, -117, spinnerObject.Add<Spinner>());
                break;
            case 5:
            case 202:
                // Classic 5 and Puzzle 2 share the exit at (160, 120) but put the entrance in
                // different places.
                if (key == 5) { Teleport(-190, -115, 160, 120); } else { Teleport(-250, 0, 160, 120); }
                Obj("Sticky", 0, -250).Art("Sticky").Sphere(50).Add<Sticky>();
                break;
            case 8:
                GravityParticles(0, 250);
                break;
            case 10:
                Obj("Fan", -200, 0).Art("Fan").Anim("Spin").Looping().Add<SpeedAlterer>().Speed = 2;
                Obj("Seaweed", 200, 0).Art("Seaweed").Anim("Sway").Looping().Add<AnimationStartTime>().StartTimeOffset = 0.5f;
                // The skull is turned 10, 45 and 20 degrees about x, y and z.
                Obj("Skull", 0, -200).Art("Skull").Add<Skull>().transform.rotation = Quaternion.Euler(10, 45, 20);
                break;
            case 11:
                GameObject vortex = Obj("Vortex", -200, 0);
                ParticleEmitter vortexEmitter = vortex.Add<ParticleEmitter>();
                vortexEmitter.worldVelocity = new Vector3(40, 0, 0);
                ConvergeOnPoint converge = vortex.Add<ConvergeOnPoint>();
                // Particles start out moving at 40 in x while ConvergeOnPoint is aimed at (0, 0,
                // 50).
                converge.target = new Vector3(0, 0, 50);
                converge.spinSpeed = 30;
                GameObject bubbles = Obj("Bubbles", 200, 0);
                bubbles.Add<ParticleEmitter>().maxEnergy = 2;
                bubbles.Add<ParticleAnimator>().sizeGrow = 1;
                bubbles.Add<SlowDownGrowth>().endGrowth = 0;
                break;
            case 12:
                // Classic 12's bouncer gets a LevelResizerCustom with a resize delta of (0, 0,
                // 10).
                Bouncer("Bouncer", 0, 220, false).gameObject.Add<LevelResizerCustom>().resizeDelta = new Vector3(0, 0, 10);
                break;
        }
    }

    private static Bouncer Bouncer(string name, float x, float z, bool squish)
    {
        // Bouncers are solid spheres of radius 40, tagged Bouncer, with force 100.
        Bouncer bouncer = Obj(name, x, z).Tagged("Bouncer").Art("Bouncer").Sphere(40, true).Add<Bouncer>();
        bouncer.force = 100;
        bouncer.Squish = squish;
        return bouncer;
    }

    private static void Attractor(float x, float z)
    {
        // The attractor's trigger radius is 150.
        Attractor attractor = Obj("Attractor", x, z).Art("Attractor").Sphere(150).Anim("Pulse").Add<Attractor>();
        attractor.TurnedOn = true;
        attractor.Force = 2000;
        attractor.MaxNormalizedForce = 1;
        attractor.KillIfHit = true;
        attractor.KillSize = 15;
    }

    private static void Crate(float x, float z)
    {
        GameObject crate = Obj("Crate", x, z).Art("Crate").Box(80, 80, true);
        // Kinematic, so the physics engine does not move the crate.
        crate.Add<Rigidbody>().isKinematic = true;
        crate.Add<BallInfo>().InArea = true;
        Destructable destructable = crate.Add<Destructable>();
        destructable.Health = 1500;
        GameObject pieces = Engine.MakePrefab(Obj("CratePieces", 0, 0));
        pieces.Add<ParticleEmitter>();
        destructable.DestroyedParticleEmitter = pieces;
    }

    /// <summary>A switch with one target.</summary>
    private static void Switch(string name, float x, float z, ObjectAbilityBase target)
    {
        Switch button = Obj(name, x, z).Art("SwitchOn").Box(60, 60).Add<Switch>();
        button.TurnedOn = true;
        button.timeBetweenSwitches = 1;
        button.ActivatedObjects = new List<ObjectAbilityBase> { target };
        // The cable lies halfway between the switch and the world origin: for (-170, -105) it is
        // at (-85, -52.5).
        button.Cables = new List<GameObject> { Obj(name + "Cable", x / 2, z / 2).Art("Cable").Anim("Pulse") };
        button.onMaterial = Mat("SwitchOn");
        button.offMaterial = Mat("SwitchOff");
    }

    private static void Teleport(float x, float z, float outX, float outZ)
    {
        // The entrance has a trigger sphere of radius 45; the exit gets no collider here.
        TeleportIn teleport = Obj("TeleportIn", x, z).Art("TeleportIn").Sphere(45).Add<TeleportIn>();
        teleport.OtherEnd = Obj("TeleportOut", outX, outZ).Art("TeleportOut").Add<TeleportOut>();
        teleport.teleportInParticle = Engine.MakePrefab(Obj("TeleportInFlash", 0, 0));
        teleport.teleportInParticle.Add<ParticleEmitter>();
        teleport.teleportOutParticle = Engine.MakePrefab(Obj("TeleportOutFlash", 0, 0));
        teleport.teleportOutParticle.Add<ParticleEmitter>();
        teleport.teleportInFlashMaterial = Mat("TeleportInFlash");
        teleport.teleportInNormalMaterial = Mat("TeleportIn");
        teleport.teleportOutFlashMaterial = Mat("TeleportOutFlash");
        teleport.teleportOutNormalMaterial = Mat("TeleportOut");
    }

    private static void GravityParticles(float x, float z)
    {
        GameObject particles = Obj("GravityParticles", x, z);
        // Particles move at -60 along z, the same pull as Classic 8's LevelGravity.
        particles.Add<ParticleEmitter>().worldVelocity = new Vector3(0, 0, -60);
        particles.Add<GravityParticleScript>();
    }
}
