// The splash screen and the main menu, played through host/.
using UnityEngine;
using Xunit;

/// <summary>
/// Covers the splash level Nuclear and the main menu through Play, with each test starting fresh
/// and its own PlayerPrefs file. Tests check printed pictures, buttons with their touch points,
/// level loads, and MenuGame.estado. The menu's Continue and ad choices are driven by values
/// written into PlayerPrefs before the menu starts.
/// </summary>
public class StartTests
{
    [Fact]
    public void SplashWaitsForATouchThenShowsTheLogoAndTheFacebookButtonAndLoadsTheMenu()
    {
        using var play = new Play("Nuclear");
        // The warning waits for a touch. Only after it does the logo animation play, the picture
        // button appear at 384 336, and the menu load within 4 more seconds.
        string warning = play.Do("wait 5");
        Assert.Contains("picture warning", warning);
        Assert.Contains("box \"TOUCH THE SCREEN\"", warning);
        Assert.DoesNotContain("MidaTro", warning);

        string logo = play.Do("touch 400 240", "wait 3.1");
        Assert.Contains("[anim] nuclear plays MidaTro", logo);
        Assert.Contains("button picture facebook (touch 384 336)", logo);
        Assert.Contains("[url] opens", play.Do("touch 384 336"));
        Assert.Contains("[level] Menu loaded", play.Do("wait 4"));
    }

    [Fact]
    public void MenuShowsCreditsAndAchievementsAndNewGameLeadsThroughChaptersToCena1()
    {
        using var play = new Play("Menu");
        Assert.Contains("picture credits", play.Do("wait 0.1", "touch Credits", "wait 2"));
        Assert.Equal("Credits", Play.Get<MenuGame>("Main Camera").estado);
        play.Do("touch 400 240");
        Assert.Equal("Menu", Play.Get<MenuGame>("Main Camera").estado);

        // The achievements screen is only a placeholder, and its Menu button at 765 25 returns to
        // the menu.
        Assert.Contains("picture under construction; button \"Menu\" (touch 765 25)", play.Do("wait 2", "touch Achievements", "wait 2"));
        play.Do("touch 765 25", "wait 2");

        Assert.Contains("button picture chapter 1 (touch 400 192)", play.Do("touch NewGame", "wait 2"));
        Assert.Contains("[level] Cena1 loaded", play.Do("touch 400 192"));
    }

    [Fact]
    public void MenuQuitEndsTheGame()
    {
        using var play = new Play("Menu");
        Assert.Contains("[app] quits", play.Do("wait 0.1", "touch Quit"));
        Assert.True(play.Game.Ended);
    }

    [Fact]
    public void ContinueShowsOnlyOnceACheckpointIsSavedAndLoadsCena2()
    {
        using var play = new Play("Menu");
        play.Do("wait 0.1");
        Assert.False(Play.Obj("Continue").activeSelf);

        // Continue is hidden until checkpoint_game1 is 1. A second start on the same prefs file
        // then shows it and loads Cena2.
        PlayerPrefs.SetInt("checkpoint_game1", 1);
        using var again = new Play("Menu", PlayerPrefs.path);
        again.Do("wait 0.1");
        Assert.True(Play.Obj("Continue").activeSelf);
        Assert.Contains("[level] Cena2 loaded", again.Do("touch Continue"));
    }

    [Theory]
    [InlineData(null, true)]
    [InlineData("Comprador", false)]
    public void AdsShowUnlessTheSavedBuyerStringMatches(string buyer, bool adsShown)
    {
        using var menu = new Play("Menu");
        // Ads are shown unless Comprador holds the expected saved string.
        if (buyer != null) PlayerPrefs.SetString("Comprador", buyer);
        string seen = menu.Do("wait 0.1");
        Assert.Equal(adsShown, AdMobUnityPlugin.adsShown);
        Assert.Equal(adsShown, seen.Contains("[ad] would show"));
    }
}
