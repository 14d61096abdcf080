/*
 * Drives the ad, pause, restart and quit paths through taps, key presses and frames, checking time
 * scale, volume, saved cash and GameManager's ad timers after each step. Application.Quit only
 * raises quitting here, so a handler on that event records an exit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AdTests : SceneTest
{
    /// <summary>A standing car where the player is, so the next physics step wrecks the player.</summary>
    static void CrashIntoACar() => CarPooler.Instance.GiveCar(GameObject.Find("player0").transform.position, Quaternion.identity, 0, 1);

    [Fact]
    public void RewardedVideoPaysOnceItIsLoadedAndItsCooldownHasPassed()
    {
        // With rewTime 0 the menu reward pays at once, though the level's CheckRew still reports
        // false right after loading.
        GameManager.rewTime = 0;
        Load(1);
        Assert.False(GameManager.Instance.CheckRew());
        Load(0);
        Tap("reward");
        // Start cash 350 plus the 1000 reward gives 1350.
        Assert.Equal(1350, PlayerPrefs.GetInt("cash"));
        Assert.Equal("1350", Label("cash"));
        Assert.Equal("+1000", Label("plus1000"));
        Assert.Null(GameObject.Find("reward"));
        Assert.Equal(85, GameManager.adTime);
        Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
        // A second tap straight away pays nothing; sixty seconds later it pays again, 1350 + 1000
        // = 2350.
        Load(0);
        Tap("reward");
        Assert.Equal(1350, PlayerPrefs.GetInt("cash"));
        Engine.Run(60);
        Tap("reward");
        Assert.Equal(2350, PlayerPrefs.GetInt("cash"));
    }

    [Fact]
    public void InterstitialPausesAndShowsOnlyOnceItsTimeHasCome()
    {
        Load(0);
        Load(1);
        GameManager gm = GameManager.Instance;
        gm.onInterstitialShown();
        Assert.Equal((0f, 0f), (Time.timeScale, AudioListener.volume));
        gm.onInterstitialClosed();
        Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
        // Restart leaves an adTime of 50 alone; set to 0, it moves it to the current time plus 50,
        // and MainMenu moves it to the current time plus adDelay.
        GameManager.adTime = 50;
        gm.Restart();
        Assert.Equal(50, GameManager.adTime);
        Engine.Frame();
        GameManager.adTime = 0;
        GameManager.Instance.Restart();
        Assert.Equal(Time.time + 50, GameManager.adTime);
        Engine.Frame();
        GameManager.adTime = 0;
        GameManager.Instance.MainMenu();
        Assert.Equal(Time.time + GameManager.adDelay, GameManager.adTime);
    }

    [Fact]
    public void RestartPauseResumeMainMenuAndExitFromAPlayedLevel()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Load(1);
        Engine.Run(3.3f);
        Tap("pause");
        Assert.Equal((0f, 0f), (Time.timeScale, AudioListener.volume));
        Tap("resume");
        Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
        // Three seconds after a crash the restart control takes a tap and time runs at 1 again.
        CrashIntoACar();
        Engine.Run(3);
        Tap("restart");
        Assert.Equal(1, Time.timeScale);
        Engine.Run(0.25f);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.Equal("3", Label("countdown"));
        CrashIntoACar();
        Engine.Run(6);
        // Called without a following frame, so the LOADING label is read before the menu replaces
        // the level.
        Assert.Null(Scenes.Tap("menu"));
        Assert.Equal("LOADING", Label("loading"));
        Engine.Frame();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
        Load(1);
        CrashIntoACar();
        Engine.Run(3);
        Tap("exit");
        Assert.True(quit);
    }

    [Fact]
    public void BackKeyQuitsAndDebugKeysFreezeAndRestoreTime()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Load(0);
        // Press makes both GetKeyDown and GetKeyUp report the key, so one frame sees a full press:
        // F freezes time, G restores it, Escape quits.
        Input.Press(KeyCode.F);
        Engine.Frame();
        Assert.Equal(0, Time.timeScale);
        Input.Press(KeyCode.G);
        Engine.Frame();
        Assert.Equal(1, Time.timeScale);
        Assert.False(quit);
        Input.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.True(quit);
    }
}
