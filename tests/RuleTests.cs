/*
 * Checks round-end, ad, microphone and music rules: each test seeds PlayerPrefs, starts the game
 * on a sound buffer with Play or Launch, drives handlers directly or through Tap, moves time with
 * Wait and asserts on prefs, panels, ad client and game state.
 */
using GoogleMobileAds.Common;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests : GameTest
{
    /// <summary>
    /// Shared input for every test except the loudness one, which builds its own.
    /// </summary>
    private static readonly float[] Quiet = Sound((40, 0.01f));

    [Fact]
    public void RoundEnd_ActsOnceARound()
    {
        PlayerPrefs.SetInt(myComm.saveLevel, 1);
        Play(Quiet);
        // Only the first round-end call counts: ad counter 1, level still 1, win panel hidden.
        game.onFail();
        game.onFail();
        game.onWin();
        Assert.Equal(1, PlayerPrefs.GetInt("ADS_COUNT"));
        Assert.Equal(1, PlayerPrefs.GetInt(myComm.saveLevel));
        Assert.False(game._YouWin.activeSelf);
    }

    [Fact]
    public void RoundEnd_OnEveryFourthCountCentresThePanelsAndDelaysTheBanner()
    {
        PlayerPrefs.SetInt(myComm.saveLevel, 1);
        // The win raises 4 to 5, centres the panel at once and keeps the banner hidden until
        // between 1.7 and 1.9 s, when the panel moves to (0, 80).
        PlayerPrefs.SetInt("ADS_COUNT", 4);
        Play(Quiet);
        game.onWin();
        Assert.Equal(new Vector2(0, 0), Panel(game._YouWin));
        Assert.Equal(5, PlayerPrefs.GetInt("ADS_COUNT"));
        Wait(1.7f);
        Assert.Equal("hidden", LocalAdClient.lastBanner.state);
        Wait(0.2f);
        Assert.Equal("shown", LocalAdClient.lastBanner.state);
        Assert.Equal(new Vector2(0, 80), Panel(game._YouWin));
    }

    [Fact]
    public void Interstitial_BelowLevelSixIsNotCountedOrShown()
    {
        PlayerPrefs.SetInt(myComm.saveLevel, 5);
        Launch(Quiet);
        Tap("Interstitial", "showTheInter");
        Assert.False(PlayerPrefs.HasKey("AD_SHOW_TIMES"));
        Assert.True(LocalAdClient.lastInterstitial.loaded);
        Assert.Equal(0, LocalAdClient.lastInterstitial.shows);
    }

    [Fact]
    public void Interstitial_AboveLevelThirteenMayShowEverySecondCheck()
    {
        PlayerPrefs.SetInt(myComm.saveLevel, 14);
        // The counter rises from 1 to 3, and only the show after checkAndLoad displays.
        PlayerPrefs.SetInt("AD_SHOW_TIMES", 1);
        Launch(Quiet);
        Tap("Interstitial", "showTheInter");
        Assert.Equal(0, LocalAdClient.lastInterstitial.shows);
        Tap("Interstitial", "checkAndLoad");
        Tap("Interstitial", "showTheInter");
        Assert.Equal(1, LocalAdClient.lastInterstitial.shows);
        Assert.Equal(3, PlayerPrefs.GetInt("AD_SHOW_TIMES"));
    }

    [Fact]
    public void NoiseCheck_EndsAtTwoAndAHalfSecondsOncePlayIsAsked()
    {
        PlayerPrefs.SetInt(myComm.idolPick, 0);
        Launch(Quiet);
        // Tap at 1 s; still loading at 2.4 s, playing at 2.6 s, so the limit runs from launch, not
        // from the tap.
        Wait(1);
        Tap("GameControl", "onFighting");
        Wait(1.4f);
        Assert.True(game._Loading.activeSelf);
        Assert.NotEqual(gControl.GSTATE.Playing, game.stateOfGame);
        Wait(0.2f);
        Assert.Equal(gControl.GSTATE.Playing, game.stateOfGame);
    }

    [Fact]
    public void Loudness_IsTheInputLessTheNoiseFloor()
    {
        Play(Sound((6, 0.02f), (10, 0.3f)));
        Wait(0.5f);
        // Precision 2 compares after rounding to two decimals.
        Assert.Equal(28, game.flyControl.GetComponent<MicrophoneInput>().loudness, 2);
    }

    [Fact]
    public void Music_IntroLoopsBeforeLevelOneThenNextStartsThePlaylist()
    {
        Play(Quiet);
        Wait(10.5f);
        AudioSource music = game._BGM.GetComponent<AudioSource>();
        Assert.Equal("intro", music.clip.name);
        Assert.True(music.isPlaying);
        Assert.False(PlayerPrefs.HasKey("LAST_SONG"));

        game.onWin();
        Tap("GameControl", "onNext");
        Assert.Equal("song1", music.clip.name);
        Assert.Equal(1, PlayerPrefs.GetInt("LAST_SONG"));
    }
}
