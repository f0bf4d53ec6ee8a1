/*
 * Drives the menu scenes through the shared GameTest driver: splash, main menu, credits, help, the
 * mode level selects and the unlock cheat. It checks level loads, button images, recorded sound
 * and URL events, and unlock progress kept in PlayerPrefs and GameCounts. The two helpers read a
 * level button's number image and count exact event lines. The mute test runs two sessions on one
 * temporary prefs file to show the setting carries over between them, and deletes the file at the
 * end.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// A level button's first child shows its number image. Open levels show "Number" plus one less
    /// than the level, such as "Number2" on Level3, and closed levels show "Locked".
    /// </summary>
    private static string Number(string level) { return Game.Find(level).transform.GetChild(0).renderer.material.name; }

    /// <summary>
    /// Counts only exact matches, so events with extra text are not counted.
    /// </summary>
    private static int Count(string line) { return Engine.Events.FindAll(e => e == line).Count; }

    [Fact]
    public void TheSplashOpensTheMenuWhoseMusicPlaysOnceAndFadesOutInALevel()
    {
        Game.Start("SplashScreen");
        Play("wait 0.1");
        // The splash moves on to the main menu within 0.1 s and marks the start load in prefs.
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefStrings.StartLoad));
        Assert.Single(FindAll<IntroMusicScript>());
        AudioSource music = IntroMusicScript.Instance.audio;
        Assert.True(music.isPlaying);
        Assert.Equal(1, Count("Sound MenuMusic"));

        // Leaving the menu and coming back must keep one music object, and the music must start
        // only once.
        Play("click CreditsButton", "wait 0.5", "click BackButton", "wait 0.1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Single(FindAll<IntroMusicScript>());
        Assert.Equal(1, Count("Sound MenuMusic"));
        Play("wait 3", "click ClassicButton", "wait 3");
        // In the menus the music plays at full volume.
        Assert.Equal(1f, music.volume);
        Play("click Level1", "wait 1");
        Assert.Equal("SimonLevel1", Application.loadedLevelName);
        // About 1 s into a level the music is near half volume. By about 2.1 s the music object is
        // destroyed.
        Assert.InRange(music.volume, 0.45f, 0.55f);
        Play("wait 1.1");
        Assert.True(IntroMusicScript.Instance == null);
    }

    [Fact]
    public void MenuButtonsClickLoadAndOpenAddresses()
    {
        Game.Start("MainMenu");
        Play("wait 0.1");
        Assert.Equal("BuyNow", Game.Find("OpenFeintButton").renderer.material.name);
        Play("click OpenFeintButton");
        Assert.Contains(Engine.Events, e => e.StartsWith("OpenURL http"));

        Renderer loading = GameObject.FindGameObjectWithTag("LoadingScreen").renderer;
        Play("click CreditsButton");
        Assert.Equal("Credits", Application.loadedLevelName);
        // The loading-screen renderer is on right after a button loads a scene.
        Assert.True(loading.enabled);
        Assert.True(Heard("Click"));
        // Just after loading Credits there are two click-sound objects. Half a second later one is
        // left.
        Assert.Equal(2, FindAll<AudioClickButton>().Count);
        Play("wait 0.5");
        Assert.Single(FindAll<AudioClickButton>());

        Play("click Website");
        Assert.Contains("OpenURL http://www.example.com/credits", Engine.Events);
        // The help screen takes a click at 512 384 after 0.3 s, and it is still Help after that
        // click. A second click 0.2 s later returns to the main menu.
        Play("click BackButton", "wait 0.1", "click HelpButton", "wait 0.3", "click 512 384");
        Assert.Equal("Help", Application.loadedLevelName);
        // Three click sounds are expected across the buttons clicked so far.
        Assert.Equal(3, Count("Sound Click"));
        Play("wait 0.2", "click 512 384");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void TheLevelSelectRevealsItsButtonsAndOpensOnlyOpenLevels()
    {
        // A stored best of 42 for SimonLevel3 must show on the level select when that level is
        // clicked.
        PlayerPrefs.SetInt(PlayerPrefStrings.LeaderboardPrefix + "SimonLevel3", 42);
        PlayerPrefs.SetInt(PlayerPrefStrings.ClassicGamesPlayed, 2);
        Game.Start("SplashScreen");
        // Right after opening the classic select, Level1 is shown and Level12 is not yet.
        Play("wait 0.1", "click ClassicButton", "wait 0.2");
        Assert.True(Game.Find("Level1").renderer.enabled);
        Assert.False(Game.Find("Level12").renderer.enabled);
        // The background animation starts between 1.6 s and 1.9 s after the select opens.
        Play("wait 1.6");
        Assert.False(GameObject.FindGameObjectWithTag("Background").animation.isPlaying);
        Play("wait 0.3");
        Assert.True(GameObject.FindGameObjectWithTag("Background").animation.isPlaying);
        Assert.Equal("Number2", Number("Level3"));
        Assert.Equal("Locked", Number("Level4"));

        // Level4 is closed with two games played, so clicking it stays on the menu.
        Play("click Level4");
        Assert.Equal("ClassicMenu", Application.loadedLevelName);
        TextMesh highScore = Game.Find("LevelHighScore").GetComponent<TextMesh>();
        Play("click Level3");
        Assert.Equal("42", highScore.text);
        Assert.True(Heard("LevelSelect"));
        Assert.Equal("SimonLevel3", Application.loadedLevelName);
    }

    [Fact]
    public void ThreeTapsOnTheCheatOpenEveryLevelOnce()
    {
        PlayerPrefs.SetInt(PlayerPrefStrings.ClassicGamesPlayed, 3);
        Game.Start("MainMenu");
        // Two taps change nothing.
        Play("wait 0.1", "click UnlockLevelsCheat", "click UnlockLevelsCheat");
        Assert.Equal(3, GameCounts.GetGamesPlayed(GameMode.Classic));
        Play("click UnlockLevelsCheat", "click UnlockLevelsCheat");
        // After four taps, classic rises once by 1000000 (3 → 1000003) and the other modes reach
        // 1000000, so the unlock is added once, not per tap.
        Assert.Equal(1000003, GameCounts.GetGamesPlayed(GameMode.Classic));
        Assert.Equal(1000000, GameCounts.GetGamesPlayed(GameMode.Soccer));
        Assert.Equal(1000000, GameCounts.GetGamesPlayed(GameMode.Puzzle));
        Play("click PuzzleButton", "wait 1.5");
        Assert.Equal("Number5", Number("Level6"));
    }

    [Fact]
    public void MuteTogglesIsRememberedAndSilencesEverySound()
    {
        string prefs = Path.GetTempFileName();
        try
        {
            Game.Setup(prefsFile: prefs, seed: 7);
            Game.Start("MainMenu");
            // Two clicks return to sound on. The third mutes and pauses the audio listener.
            Play("wait 0.1", "click MuteButton", "click MuteButton");
            Assert.Equal("SoundOn", Game.Find("MuteButton").renderer.material.name);
            Assert.False(AudioListener.pause);
            Play("click MuteButton");
            Assert.Equal("SoundOff", Game.Find("MuteButton").renderer.material.name);
            Assert.True(AudioListener.pause);

            // A second session on the same prefs file must start muted.
            Game.Setup(prefsFile: prefs, seed: 7);
            Game.Start("SplashScreen");
            Play("wait 0.1");
            Assert.Equal("SoundOff", Game.Find("MuteButton").renderer.material.name);
            Play("click ClassicButton", "wait 1.5", "click Level1", "wait 0.1");
            Assert.Equal("SimonLevel1", Application.loadedLevelName);
            // While muted, not one sound event is recorded.
            Assert.DoesNotContain(Engine.Events, e => e.StartsWith("Sound "));
            // Join, wait out the countdown, pause at 512 734, then click 577 734 before resuming
            // at 384 324. Sound must then be on and the unpause sound heard.
            Play("click " + Launch(0), "wait 3.1", "click 512 734", "wait 0.5", "click 577 734", "click 384 324");
            Assert.Equal("SoundOn", Game.Find("MuteButton").renderer.material.name);
            Assert.True(Heard("AudioUnPause"));
        }
        finally { File.Delete(prefs); }
    }

    [Fact]
    public void TheFpsDisplayShowsTheFrameRateInItsColour()
    {
        Game.Start("MainMenu");
        Play("wait 0.4");
        GUIText fps = Find<HUDFPS>().guiText;
        // The display is still blank at 0.4 s and shows the rate by 0.6 s.
        Assert.Equal("", fps.text);
        Play("wait 0.2");
        Assert.Equal("60.00 FPS", fps.text);
        // At 60 FPS the text is green.
        Assert.Equal(Color.green, fps.material.color);
    }

    [Fact]
    public void TheReviewIsAskedForOnlyOnce()
    {
        Game.Start("MainMenu");
        Play("wait 0.1", "click CreditsButton", "click BackButton", "wait 0.1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // Two main-menu loads ask for a review only once.
        Assert.Equal(1, Count("ReviewRequestBinding.askReview"));
    }

    [Fact]
    public void GamesWonInAModeOpenThatModesLevelsByItsThresholds()
    {
        // Two soccer wins open Soccer Level3 but not Level4. Classic levels stay closed because of
        // this, which shows that wins count only within their own mode.
        GameCounts.IncrementGamesWon(GameMode.Soccer);
        GameCounts.IncrementGamesWon(GameMode.Soccer);
        Game.Start("SoccerMenu");
        Play("wait 1.5");
        Assert.Equal("Number2", Number("Level3"));
        Assert.Equal("Locked", Number("Level4"));
        Game.Start("ClassicMenu");
        Play("wait 1.5");
        Assert.Equal("Locked", Number("Level2"));

        // Seven classic games open up to Level7.
        PlayerPrefs.SetInt(PlayerPrefStrings.ClassicGamesPlayed, 7);
        Game.Start("ClassicMenu");
        Play("wait 1.5");
        Assert.Equal("Number6", Number("Level7"));
        Assert.Equal("Locked", Number("Level8"));
    }

    [Fact]
    public void MeetTheFlickersNeedsSixClassicAndSoccerGames()
    {
        PlayerPrefs.SetInt(PlayerPrefStrings.ClassicGamesPlayed, 4);
        PlayerPrefs.SetInt(PlayerPrefStrings.PuzzleGamesPlayed, 5);
        GameCounts.IncrementGamesWon(GameMode.Puzzle);
        GameCounts.IncrementGamesWon(GameMode.Soccer);
        // After one soccer win the award is not yet given. It comes with the second soccer win,
        // when four classic games plus two soccer wins make six.
        Assert.DoesNotContain("MeetTheFlickers=1", Kongregate.Submitted);
        GameCounts.IncrementGamesWon(GameMode.Soccer);
        Assert.Contains("MeetTheFlickers=1", Kongregate.Submitted);
    }
}
