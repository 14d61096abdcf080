/*
 * Starts every test in the menu and taps its controls to check car choice, buying, upgrades, map
 * loading, saved high scores, music, steering choice and the rate link against labels, buttons and
 * PlayerPrefs. Scenes.Tap returns a reason such as "play is not interactable" instead of null when
 * a control refuses the tap.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    public MenuTests() => Load(0);

    static bool Shown(string name) => GameObject.Find(name) != null;

    [Fact]
    public void NextAndPrevCycleThroughTheCarsAndPlayKeepsTheChoice()
    {
        // Three cars wrap around: three nexts return to car0 and prev from car0 shows car2; an
        // unowned car cannot be played until its hascar key is set.
        Tap("next");
        Assert.True(Shown("car1") && Shown("weapons1") && !Shown("car0") && !Shown("weapons0"));
        Tap("next");
        Tap("next");
        Assert.True(Shown("car0") && Shown("weapons0") && !Shown("weapons2"));
        Tap("prev");
        Assert.True(Shown("car2") && Shown("weapons2") && !Shown("car0") && !Shown("weapons0"));
        Assert.Equal("play is not interactable", Scenes.Tap("play"));
        PlayerPrefs.SetInt("hascar2", 1);
        Load(0);
        Tap("prev");
        Tap("play");
        Assert.Equal(2, GameManager.curCar);
    }

    [Fact]
    public void BuyingACarNeedsItsCostAndLasts()
    {
        // With the start's 350 the car stays locked; with 1400 it costs 1000, leaving 400, and its
        // play and weapon buttons stay unlocked across a reload.
        Tap("next");
        Tap("buy");
        Assert.Equal("350", Label("cash"));
        Assert.True(Shown("locked1"));
        PlayerPrefs.SetInt("cash", 1400);
        Load(0);
        Tap("next");
        Assert.Equal("cannon is not interactable", Scenes.Tap("cannon"));
        Tap("buy");
        Assert.Equal("400", Label("cash"));
        Assert.Equal(400, PlayerPrefs.GetInt("cash"));
        Assert.False(Shown("buy") || Shown("locked1"));
        Assert.True(Find<Button>("play").interactable && Find<Button>("cannon").interactable && Find<Button>("secondmissile").interactable);
        Load(0);
        Tap("next");
        Assert.False(Shown("buy") || Shown("locked1"));
        Assert.True(Find<Button>("play").interactable);
    }

    [Fact]
    public void UpgradingPaysSavesTheDamageAndStopsAtMax()
    {
        // The first minigun level costs 200 of the 350, raises damage to 15 and shows the next
        // price of 400; firstmissile then turns non-interactable.
        Tap("minigun");
        Assert.Equal(150, PlayerPrefs.GetInt("cash"));
        Assert.Equal("150", Label("cash"));
        Assert.Equal(1, PlayerPrefs.GetInt("minigun"));
        Assert.Equal(15, PlayerPrefs.GetInt("minigunDamage"));
        Assert.Equal("400", Label("minigunPrice"));
        Assert.Equal("15", Label("minigunDamage"));
        Assert.Equal(0.5f, Find<Image>("minigunBar").fillAmount);
        Assert.False(Find<Button>("firstmissile").interactable);

        // From level 2 with ample cash the last upgrade gives 26 damage, shows MAX and deactivates
        // the button.
        PlayerPrefs.SetInt("cash", 5000);
        PlayerPrefs.SetInt("minigun", 2);
        Load(0);
        Tap("minigun");
        Assert.Equal(26, PlayerPrefs.GetInt("minigunDamage"));
        Assert.Equal("MAX", Label("minigunMax"));
        Assert.Equal("minigun is not active", Scenes.Tap("minigun"));
        Tap("next");
        Assert.Equal("cannon is not interactable", Scenes.Tap("cannon"));
    }

    [Fact]
    public void AMapOrStartLoadsItsLevelASecondLater()
    {
        // A map tap shows LOADING and loads its level after one second: still the menu at 0.9 s,
        // level 3 at 1.0 s.
        Tap("map3");
        Assert.Equal("LOADING", Label("loading"));
        Engine.Run(0.9f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Engine.Run(0.1f);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Load(0);
        Tap("start");
        Engine.Run(1);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FirstLaunchShowsStartCashAndSavedHighScores()
    {
        Assert.Equal("350", Label("cash"));
        Assert.Equal(350, PlayerPrefs.GetInt("cash"));
        PlayerPrefs.SetInt("2hiscore", 1234);
        Load(0);
        Assert.Equal("1234", Label("hiscore2"));
        // A high score never saved reads 0, since GetInt returns 0 for a missing key.
        Assert.Equal("0", Label("hiscore1"));
    }

    [Fact]
    public void MusicToggleIsSavedAndPlaysOrStops()
    {
        Assert.True(Find<AudioSource>("music").isPlaying);
        Tap("music");
        Assert.False(Find<AudioSource>("music").isPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("musicOn"));
        Load(0);
        Assert.False(Find<AudioSource>("music").isPlaying);
        Tap("music");
        Assert.True(Find<AudioSource>("music").isPlaying);
    }

    [Fact]
    public void AnalogSteeringChoiceReachesTheNextLevel()
    {
        // The analog choice made in the menu decides whether the level shows its slider.
        Tap("analogon");
        Load(1);
        Assert.True(Shown("analogSlider"));
        Load(0);
        Tap("analogoff");
        Load(1);
        Assert.False(Shown("analogSlider"));
    }

    [Fact]
    public void RemainingControlsReachTheirMethods()
    {
        Tap("missiles");
        Assert.Equal(0.5f, Find<Image>("missileReload").fillAmount);
        // OpenURL writes to the console, so output is captured for the rate tap and restored in
        // finally even if the tap throws.
        TextWriter console = Console.Out;
        var written = new StringWriter();
        Console.SetOut(written);
        try
        {
            Tap("rate");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.StartsWith("OpenURL market://details?id=", written.ToString());
    }
}
