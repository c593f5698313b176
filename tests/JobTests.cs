using System.Globalization;
using System.Text.RegularExpressions;
using GoogleMobileAds.Common;
using UnityEngine;
using Xunit;

// One test for each job of the game, through the example's scene.
public class JobTests : GameTest
{
    /// <summary>
    /// Level 0.01 is heard as volume 1, and 40 s outlasts every wait in these tests.
    /// </summary>
    private static readonly float[] Quiet = Sound((40, 0.01f));
    // Quiet for the noise check, then a loud blow.
    private static readonly float[] Blow = Sound((6, 0.01f), (30, 0.3f));

    [Fact]
    public void Launch_FadesInTheMenuWithTheLevelAndFlyControlOff()
    {
        Launch(Quiet);
        // By 1.6 s the menu has faded in fully, well before the noise check ends at 6 s.
        Wait(1.6f);
        Assert.Equal(gControl.GSTATE.Starting, game.stateOfGame);
        Assert.True(game._MainMenu.activeSelf);
        Assert.Equal(1, Alpha(game._MainMenu));
        Assert.False(game._Loading.activeSelf);
        Assert.Equal("level 1", game.txtLevel.text);
        Assert.False(game.flyControl.GetComponent<FlyControl>().enabled);
        Assert.False(game._ADS.activeSelf);
    }

    [Fact]
    public void NoiseCheck_ReportsTheAveragedNoiseAfterSixSeconds()
    {
        // Level 0.02 is heard as 2, the average the report should give.
        Launch(Sound((10, 0.02f)));
        Assert.DoesNotContain("theNoise", Printed(() => Wait(5.9f)));
        Match report = Regex.Match(Printed(() => Wait(0.2f)), @"theNoise = (\S+)");
        Assert.True(report.Success);
        Assert.Equal(2, float.Parse(report.Groups[1].Value, CultureInfo.CurrentCulture), 3);

        // Without a microphone the launch still reaches the menu.
        Engine.noMic = true;
        // Task.Run with a 5000 ms limit turns a launch that waits forever for a microphone into a
        // failure instead of a hung test.
        Assert.True(System.Threading.Tasks.Task.Run(() => Launch(Quiet)).Wait(5000));
        Assert.True(game._MainMenu.activeSelf);
    }

    [Fact]
    public void FirstPlay_ChoosesAnIdolAndEscapeGoesBack()
    {
        Launch(Quiet);
        // No idol is saved yet, so play leads to the idol choice rather than to the level.
        Tap("GameControl", "onFighting");
        Assert.Equal(gControl.GSTATE.Picking, game.stateOfGame);
        Assert.True(game._ChooseIdol.activeSelf);
        Assert.False(game._MainMenu.activeSelf);

        Escape();
        Assert.Equal(gControl.GSTATE.Starting, game.stateOfGame);
        Assert.True(game._MainMenu.activeSelf);
        Assert.False(game._ChooseIdol.activeSelf);

        Tap("GameControl", "onFighting");
        Tap("ChooseIdol", "pickOne", 2);
        Assert.Equal(2, PlayerPrefs.GetInt(myComm.idolPick));
        Assert.Equal("idol2", game.bbImage.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(game._Loading.activeSelf);
        Wait(2.5f);
        Assert.Equal(gControl.GSTATE.Playing, game.stateOfGame);
    }

    [Fact]
    public void Play_LoadsMusicIdolAndLevelThenStarts()
    {
        Play(Quiet);
        Assert.False(game._Loading.activeSelf);
        Assert.True(game._btPause.activeSelf);
        Assert.True(game.flyControl.GetComponent<FlyControl>().enabled);
        Assert.Equal("idol1", game.bbImage.GetComponent<SpriteRenderer>().sprite.name);
        AudioSource music = game._BGM.GetComponent<AudioSource>();
        Assert.True(game._BGM.activeSelf);
        // With no level saved the music is the intro; Music shows the songs used from level 1.
        Assert.Equal("intro", music.clip.name);
        Assert.True(music.isPlaying);
        // The first level has no obstacles, as callSetUp(0) in LevelBuilding also shows.
        Assert.Equal(0, game.lvlSetUp.eGroup.transform.childCount);
    }

    [Fact]
    public void LevelBuilding_PlacesObstaclesAndTargetForEachLevel()
    {
        Launch(Quiet);
        LevelSetUp setUp = game.lvlSetUp;
        Transform enemies = setUp.eGroup.transform;
        setUp.callSetUp(0);
        Assert.Equal(0, enemies.childCount);
        Assert.Equal(4.5f, setUp.target.transform.position.y);

        setUp.callSetUp(5);
        Assert.Equal(1, enemies.childCount);
        GameObject first = enemies.GetChild(0).gameObject;
        Assert.Equal("E5", first.name);
        Assert.Equal(2, first.transform.position.y);

        setUp.callSetUp(12);
        Assert.Equal(2, enemies.childCount);
        // The level-5 obstacle no longer counts as active, so an old level's obstacles do not stay
        // in play.
        Assert.False(first.activeInHierarchy);
        AssertObstacles(enemies, 5);
        // With obstacles at y 2 and 5, the target goes one step of 3 past the last, at 8; with
        // three obstacles it goes to 11.
        Assert.Equal(8, setUp.target.transform.position.y);

        setUp.callSetUp(25);
        Assert.Equal(3, enemies.childCount);
        AssertObstacles(enemies, 10);
        Assert.Equal(11, setUp.target.transform.position.y);
    }

    // Different codes from E1 up to E<maxCode>, 3 apart from y 2.
    private static void AssertObstacles(Transform enemies, int maxCode)
    {
        var codes = new System.Collections.Generic.HashSet<int>();
        for (int i = 0; i < enemies.childCount; i++)
        {
            Transform e = enemies.GetChild(i);
            int code = int.Parse(e.name.Substring(1));
            Assert.InRange(code, 1, maxCode);
            // HashSet.Add returns false on a repeat, so two obstacles with the same code fail
            // here.
            Assert.True(codes.Add(code));
            Assert.Equal(2 + 3 * i, e.position.y);
        }
    }

    [Fact]
    public void Blowing_ReleasesAndLiftsTheBubbleAndHidesTheHint()
    {
        // Play starts at 6.1 s, so 2 s later (8.1 s) the sound is still quiet, and 4 s later (10.1
        // s) it has been loud for 1.1 s.
        Play(Sound((9, 0.01f), (10, 0.3f)));
        Wait(2);
        Assert.True(bubble.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(-4, bubble.transform.position.y);
        CanvasGroup hint = game.flyControl.GetComponent<FlyControl>()._tuto.GetComponent<CanvasGroup>();
        Assert.Equal(1, hint.alpha);

        Wait(2);
        Assert.False(bubble.GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(bubble.transform.position.y > -3);
        Assert.Equal(0, hint.alpha);
    }

    [Fact]
    public void Camera_FollowsTheBubbleAboveOne()
    {
        Play(Blow);
        Wait(2);
        Assert.True(bubble.transform.position.y < 1);
        Assert.Equal(0, game._theCam.transform.position.y);
        Wait(2);
        Assert.True(bubble.transform.position.y > 1);
        // Above 1 the camera tracks one unit below the bubble: a bubble at 3 puts it at 2.
        Assert.Equal(bubble.transform.position.y - 1, game._theCam.transform.position.y, 4);
    }

    [Fact]
    public void Win_AtTheTargetSavesProgressWithPanelAndSound()
    {
        Play(Blow);
        // Loud from the start of play, the bubble reaches the target, which sits at y 4.5 when a
        // level has no obstacles, within 5 s.
        Wait(5);
        Assert.Equal(gControl.GSTATE.Over, game.stateOfGame);
        Assert.True(game._YouWin.activeSelf);
        Assert.False(game._YouLose.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt(myComm.saveLevel));
        AudioSource sound = game.GetComponent<AudioSource>();
        Assert.Same(game.sfx[0], sound.clip);
        Assert.True(sound.isPlaying);
        Assert.True(bubble.GetComponent<Rigidbody2D>().isKinematic);
    }

    [Fact]
    public void Lose_OnAnObstacleHit()
    {
        PlayerPrefs.SetInt(myComm.saveLevel, 1);
        Play(Quiet);
        bubble.transform.position = game.lvlSetUp.eGroup.transform.GetChild(0).position;
        Engine.Frame();
        Assert.Equal(gControl.GSTATE.Over, game.stateOfGame);
        Assert.True(game._YouLose.activeSelf);
        Assert.False(game.bbImage.activeSelf);
        Assert.Same(game.sfx[1], game.GetComponent<AudioSource>().clip);
        Assert.Equal(1, PlayerPrefs.GetInt(myComm.saveLevel));
    }

    [Fact]
    public void Movers_RunTheirPathsAndPartsReportToTheController()
    {
        Play(Quiet);
        var e = new GameObject[7];
        for (int code = 1; code <= 6; code++)
        {
            e[code] = (GameObject)Object.Instantiate(Resources.Load("E" + code));
            // Each mover is given the controller, so a hit on it or on one of its parts can end
            // the round, as the end of this test checks.
            e[code].GetComponent<OtherOBJ>().gtc = game;
            // E1 to E6 go in rows 10 apart, from y 10 to y 60, so later positions read as offsets
            // from those rows; the Vector2 sets z to 0.
            e[code].transform.position = new Vector2(e[code].transform.position.x, 10 * code);
        }
        Wait(1);
        Assert.Equal(0, e[1].transform.position.x, 1);
        Assert.Equal(90, e[2].transform.rotation.eulerAngles.z, 0);
        // Readings after 1 s are measured from each start row: E3 has risen 1 to 31, and E4 0.5 to
        // 40.5.
        AssertAt(e[3].transform, 1.1f, 31);
        AssertAt(e[4].transform, 0, 40.5f);
        Assert.Equal(1.2f, e[5].transform.localScale.x, 3);

        Wait(1.1f);
        for (int i = 0; i < 3; i++) AssertAt(e[5].transform.GetChild(i), -2, 51 - i);
        AssertAt(e[6].transform, -2, 60);
        Assert.Equal(270, e[6].transform.rotation.eulerAngles.z, 1);
        Assert.Equal(-2, e[6].transform.GetChild(0).position.x, 2);
        Assert.InRange(e[6].transform.GetChild(1).position.x, -1.99f, 1.99f);

        // The bubble is put on a part rather than on E5 itself, to show that a part reports its
        // hit to the controller.
        bubble.transform.position = e[5].transform.GetChild(0).position;
        Engine.Frame();
        Assert.Equal(gControl.GSTATE.Over, game.stateOfGame);
    }

    private static void AssertAt(Transform t, float x, float y)
    {
        Assert.Equal(x, t.position.x, 2);
        Assert.Equal(y, t.position.y, 2);
    }

    [Fact]
    public void Pause_HaltsPlayUntilResumeAndEscapePauses()
    {
        Play(Blow);
        // With loud sound still feeding lift, an unchanged y over a whole second shows that the
        // pause holds the bubble.
        Wait(1);
        Tap("GameControl", "onPause");
        Assert.Equal(gControl.GSTATE.Pause, game.stateOfGame);
        Assert.True(game._Pause.activeSelf);
        Assert.False(game._btPause.activeSelf);
        float y = bubble.transform.position.y;
        Wait(1);
        Assert.Equal(y, bubble.transform.position.y);

        Tap("GameControl", "OnResume");
        Assert.Equal(gControl.GSTATE.Playing, game.stateOfGame);
        Assert.False(game._Pause.activeSelf);
        Wait(0.5f);
        Assert.True(bubble.transform.position.y > y);

        Escape();
        Assert.Equal(gControl.GSTATE.Pause, game.stateOfGame);
        // Escape during play pauses too, and the pause sets the time scale to 0.
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void RetryAfterAFall_ThenNextLevelAfterAWin()
    {
        // The sound is loud only from 6 to 6.5 s and then silent (level 0), so the bubble gets at
        // most a short lift and then drops to y -5.5 or lower, which loses.
        Play(Sound((6, 0.01f), (0.5f, 0.3f), (30, 0)));
        Wait(4);
        Assert.True(bubble.transform.position.y <= -5.5f);
        Assert.Equal(gControl.GSTATE.Over, game.stateOfGame);
        Assert.True(game._YouLose.activeSelf);

        Tap("GameControl", "onRetry");
        Assert.Equal(gControl.GSTATE.Playing, game.stateOfGame);
        Assert.Equal(-4, bubble.transform.position.y);
        Assert.True(game.bbImage.activeSelf);
        Wait(0.7f);
        Assert.False(game._YouLose.activeSelf);

        // onWin is called directly instead of flying to the target; onNext then builds level 1,
        // whose first obstacle is E1.
        game.onWin();
        Tap("GameControl", "onNext");
        Assert.Equal(gControl.GSTATE.Playing, game.stateOfGame);
        Assert.Equal("E1", game.lvlSetUp.eGroup.transform.GetChild(0).name);
        Wait(0.7f);
        Assert.False(game._YouWin.activeSelf);
    }

    [Fact]
    public void Escape_ReloadsAtGameOverAndQuitsAtTheMenu()
    {
        Play(Quiet);
        gControl first = game;
        // After a loss, Escape reloads the scene, which gives a new gControl and leaves the old
        // one inactive.
        game.onFail();
        Escape();
        Assert.NotSame(first, game);
        Assert.Equal(gControl.GSTATE.Starting, game.stateOfGame);
        Assert.False(first.gameObject.activeInHierarchy);

        Escape();
        // At the menu Escape quits, and the microphone reads position 0 afterwards.
        Assert.True(Engine.quit);
        Assert.Equal(0, Microphone.GetPosition(null));
    }

    [Fact]
    public void Music_PlaysOnFromTheSavedSongAndFades()
    {
        PlayerPrefs.SetInt(myComm.saveLevel, 1);
        // With song 2 saved, the next one, song3, plays and is saved as 3.
        PlayerPrefs.SetInt("LAST_SONG", 2);
        Play(Quiet);
        AudioSource music = game._BGM.GetComponent<AudioSource>();
        Assert.Equal("song3", music.clip.name);
        Assert.Equal(3, PlayerPrefs.GetInt("LAST_SONG"));

        // After 20 s the songs have moved on from 3 back round to 1, and the new number is saved.
        Wait(20);
        Assert.Equal("song1", music.clip.name);
        Assert.Equal(1, PlayerPrefs.GetInt("LAST_SONG"));

        game.onFail();
        Wait(1);
        // A loss fades the music out within 1 s, and retrying fades it back to 1.
        Assert.Equal(0, music.volume);
        Tap("GameControl", "onRetry");
        Wait(1);
        Assert.Equal(1, music.volume);
    }

    [Fact]
    public void Banner_LoadsHiddenShowsAtRoundEndAndRenewsOnRetry()
    {
        PlayerPrefs.SetInt(myComm.saveLevel, 1);
        Play(Quiet);
        // From level 1 the ad panel is on, unlike at level 0 in Launch.
        Assert.True(game._ADS.activeSelf);
        LocalAdClient banner = LocalAdClient.lastBanner;
        Assert.True(banner.loaded);
        Assert.Equal("hidden", banner.state);

        game.onFail();
        Assert.Equal("shown", banner.state);
        // While the banner shows, the lose panel sits at anchored position (0, 80), and the
        // round-end count ADS_COUNT is 1.
        Assert.Equal(new Vector2(0, 80), Panel(game._YouLose));
        Assert.Equal(1, PlayerPrefs.GetInt("ADS_COUNT"));

        Tap("GameControl", "onRetry");
        Assert.Equal("destroyed", banner.state);
        Assert.NotSame(banner, LocalAdClient.lastBanner);
        Assert.Equal("hidden", LocalAdClient.lastBanner.state);
    }

    [Fact]
    public void Interstitial_FromLevelSixShowsWhenAllowedAndLoaded()
    {
        PlayerPrefs.SetInt(myComm.saveLevel, 6);
        Launch(Quiet);
        // One frame after launch, the count AD_SHOW_TIMES is already 1.
        Engine.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("AD_SHOW_TIMES"));
        Tap("Interstitial", "showTheInter");
        Assert.Equal(1, LocalAdClient.lastInterstitial.shows);

        Tap("Interstitial", "checkAndLoad");
        Assert.Equal(2, PlayerPrefs.GetInt("AD_SHOW_TIMES"));
        Tap("Interstitial", "showTheInter");
        // After checkAndLoad raises the count to 2, showTheInter leaves the latest interstitial
        // unshown, so it shows only on some counts.
        Assert.Equal(0, LocalAdClient.lastInterstitial.shows);
        Tap("Interstitial", "destroyInter");
        Assert.Equal("destroyed", LocalAdClient.lastInterstitial.state);
    }

    [Fact]
    public void MenuButtons_GoToTheAdPageAndBackAndQuit()
    {
        Launch(Quiet);
        Tap("UI", "toMyAd");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Contains("OpenURL https://play.example.com/", Printed(() => Tap("MyAd", "clickMe")));
        Assert.Contains("OpenURL https://www.facebook.com/", Printed(() => Tap("UI", "toFacebook")));

        Tap("UI", "toHome");
        Assert.Equal(0, Application.loadedLevel);
        gControl home = game;
        Tap("UI", "replay");
        Assert.NotSame(home, game);
        Assert.Equal("level 1", game.txtLevel.text);

        Tap("UI", "quitApp");
        Assert.True(Engine.quit);
    }
}
