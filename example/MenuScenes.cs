/*
 * Builds the menu scenes in code and registers them with the engine by name. Register hands each
 * builder to Engine.AddScene, which both keys it by name and appends the name to the build list.
 * LevelScenes.Register then adds the level scenes after the menus. Each builder starts with
 * Common(false), which adds the shared camera, click sound, loading screen and mute object. It
 * then places its own objects through the Build helpers, so a builder runs only when its scene
 * loads.
 */
using System.Collections.Generic;
using UnityEngine;
using static Build;

/// <summary>
/// The build list, the objects every scene has, and the menu scenes (splash, main menu, the three
/// level-select menus, help and credits), built in code the way the scene files would lay them out.
/// </summary>
public static class MenuScenes
{
    public static void Register()
    {
        // Registration order fixes the build indices, because AddScene appends each name:
        // SplashScreen is 0, MainMenu 1, the mode menus 2 to 4, Help 5 and Credits 6.
        // Application.LoadLevel(int) looks scenes up by these indices.
        Engine.AddScene("SplashScreen", Splash);
        Engine.AddScene("MainMenu", MainMenu);
        // All three mode menus share one builder, and each lambda fixes its mode.
        Engine.AddScene("ClassicMenu", () => ModeMenu(GameMode.Classic));
        Engine.AddScene("SoccerMenu", () => ModeMenu(GameMode.Soccer));
        Engine.AddScene("PuzzleMenu", () => ModeMenu(GameMode.Puzzle));
        Engine.AddScene("Help", Help);
        Engine.AddScene("Credits", Credits);
        LevelScenes.Register();
    }

    /// <summary>The camera with its input scripts, the click sound, the loading screen and the mute.</summary>
    public static void Common(bool level)
    {
        // An orthographic size of 384 on the default 768-pixel-high screen gives 2 * 384 / 768 = 1
        // world unit per pixel, so every position given to Obj is in screen pixels from the
        // center. Euler(90, 0, 0) turns the camera to look straight down, with screen up along
        // world +z, which is why objects are placed by x and z.
        GameObject camera = Obj("Main Camera", 0, 0, null, 1000).Tagged("MainCamera");
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera.Add<Camera>().orthographicSize = 384;
        camera.Add<UpdateOrientation>();
        camera.Add<ReloadGame>();
        camera.Add<FingerManager>();
        // Level scenes get NewMouseMover and menus get MouseClicker, so each scene has exactly one
        // of the two mouse scripts.
        if (level)
        {
            camera.Add<NewMouseMover>();
        }
        else
        {
            camera.Add<MouseClicker>();
        }
        Obj("AudioClickButton", 0, 0).Tagged("AudioClickButton").Sound("Click").Add<AudioClickButton>();
        Obj("LoadingScreen", 0, 0, null, 500).Tagged("LoadingScreen").Art("Loading", false);
        Obj("AudioListenerMuter", 0, 0).Add<AudioListenerMuter>();
    }

    private static void Button(string name, float x, float z, string scene)
    {
        // One call places the art, gives it a 200 by 80 box and a ButtonClick, and sets the scene
        // name that the button opens.
        Obj(name, x, z).Art(name).Box(200, 80).Add<ButtonClick>().LevelToLoad = scene;
    }

    private static void Splash()
    {
        Common(false);
        Obj("Splash", 0, 0).Art("Splash").Add<SplashScreen>();
    }

    private static void MainMenu()
    {
        Common(false);
        Obj("Title", 0, 260).Art("Title");
        Button("ClassicButton", -300, 100, "ClassicMenu");
        Button("SoccerButton", 0, 100, "SoccerMenu");
        Button("PuzzleButton", 300, 100, "PuzzleMenu");
        Button("HelpButton", -150, -100, "Help");
        Button("CreditsButton", 150, -100, "Credits");
        // The mute button holds both materials so that it can swap between them, and it starts out
        // showing the SoundOn art.
        MuteButton mute = Obj("MuteButton", 440, -320).Art("SoundOn").Box(80, 80).Add<MuteButton>();
        mute.TurnedOnMaterial = Mat("SoundOn");
        mute.TurnedOffMaterial = Mat("SoundOff");
        Obj("OpenFeintButton", -440, -320).Art("OpenFeint").Box(120, 80).Add<OpenFeintButton>().BuyNowMaterial = Mat("BuyNow");
        Obj("ReviewAsk", 0, 0).Add<ReviewAsk>();
        Obj("UnlockLevelsCheat", 490, 360).Box(40, 40).Add<UnlockLevelsCheat>();
        GameObject fps = Obj("FPS", -470, 360);
        fps.Add<GUIText>();
        fps.Add<HUDFPS>();
        Obj("MenuMusic", 0, 0).Sound("MenuMusic", 30).Add<IntroMusicScript>();
    }

    /// <summary>Games played in a mode needed to open each of its levels.</summary>
    public static LevelsData LevelsData()
    {
        LevelsData data = Obj("LevelsData", 0, 0).Tagged("LevelsData").Add<LevelsData>();
        data.Materials = Mats("LevelsData", 1);
        data.UnlockLevels = new List<int> { 0, 1, 2, 3, 4, 5, 6, 8, 10, 12, 14, 16 };
        data.UnlockLevelSoccer = new List<int> { 0, 1, 2, 3, 4, 5 };
        data.UnlockLevelPuzzle = new List<int> { 0, 1, 2, 3, 4, 5 };
        return data;
    }

    private static void ModeMenu(GameMode mode)
    {
        Common(false);
        LevelsData data = LevelsData();
        // The button count follows the length of the list GetListFromMode returns. If that list is
        // the matching one built above, Classic gets 12 buttons and Soccer and Puzzle get 6 each.
        int levels = data.GetListFromMode(mode).Count;
        Obj("Background", 0, 0, null, -10).Tagged("Background").Art("Background").Anim("Intro");
        TextMesh highScore = Obj("LevelHighScore", 0, -300).Text("").GetComponent<TextMesh>();
        Obj("LoadingHighScore", 0, -300, null, 500).Tagged("LoadingHighScore").Art("LoadingHighScore", false);
        Obj("AudioLevelSelect", 0, 0).Tagged("AudioLevelSelect").Sound("LevelSelect").Add<AudioClickButton>();
        for (int i = 0; i < levels; i++)
        {
            // The buttons form six columns 150 apart, from x = -375 to 375, and each row is 170
            // lower. For example, i = 7 gives x = -375 + 1 * 150 = -225 and z = 150 - 1 * 170 =
            // -20, which is the second button of the second row.
            GameObject button = Obj("Level" + (i + 1), -375 + (i % 6) * 150, 150 - (i / 6) * 170)
                .Art("LevelButton").Box(120, 120).Anim("PopIn").Sound("LevelPop");
            Obj("Number", 0, 0, button.transform, 1).Art("Number");
            Obj("Lock", 0, 0, button.transform, 2).Art("LevelFrame");
            ObjectClicked clicked = button.Add<ObjectClicked>();
            clicked.levelID = i;
            clicked.GameMode = mode;
            clicked.LevelNumberMaterials = Mats("Number", levels);
            clicked.LockedMaterial = Mat("Locked");
            // Every button writes to this one shared high-score text.
            clicked.levelHighScore = highScore;
            clicked.playAudio = true;
        }
        Button("BackButton", -400, -320, "MainMenu");
        // The same ClassicMenu script and the same LevelsData object serve all three modes.
        Obj("Menu", 0, 0).Add<ClassicMenu>().LevelsData = data;
    }

    private static void Help()
    {
        Common(false);
        // The tutorial's box is 1024 by 768, so at one unit per pixel it covers the whole default
        // screen.
        Obj("Tutorial", 0, 0).Art("Tutorial").Box(1024, 768).Add<TutorialScript>();
    }

    private static void Credits()
    {
        Common(false);
        Obj("CreditsText", 0, 100).Art("Credits");
        Obj("Website", 0, -150).Art("Website").Box(300, 60).Add<LinkClicked>().Website = "http://www.example.com/credits";
        Button("BackButton", -400, -320, "MainMenu");
    }
}
