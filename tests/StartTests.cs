/*
 * Each test builds a scene with Engine.Build, advances simulated time with Engine.Run or
 * Engine.Step, then checks PlayerPrefs, object activity, the active scene, audio, label text or
 * rotation. PlayerPrefs is the state shared across steps and across a restart. Elapsed times add
 * up within each test, so every assertion depends on all the Run calls before it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : EngineTest
{
    /// <summary>
    /// Gives FirstScene an inactive backPanel and returns that panel so a test can see when it gets
    /// shown.
    /// </summary>
    GameObject BuildFirstScene()
    {
        GameObject back = null;
        Engine.Build(() =>
        {
            back = Obj("backPanel", false);
            Add<FirstScene>().backPanel = back;
        });
        return back;
    }

    [Fact]
    public void FirstLaunchSetsStartingPrefsThenShowsPanelAndLoadsLevelOne()
    {
        var back = BuildFirstScene();
        Assert.True(GameAnalyticsSDK.GameAnalytics.Initialized);
        // Times add up: starting prefs are set and the panel is still hidden at 2.8s, the panel is
        // shown at 3.0s, the scene is still empty at 5.1s, and level_01 loads at 5.2s.
        Engine.Run(2.8f);
        Assert.Equal(350, PlayerPrefs.GetInt("pcurrentCoin"));
        Assert.Equal(15, PlayerPrefs.GetInt("pFreeEntryPoint"));
        Assert.Equal(10, PlayerPrefs.GetInt("pCurrentGem"));
        Assert.Equal(1, PlayerPrefs.GetInt("pgiftLevel"));
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("pSoundVolume"));
        Assert.False(back.activeSelf);
        Engine.Run(0.2f);
        Assert.True(back.activeSelf);
        Engine.Run(2.1f);
        Assert.Equal("", Engine.ActiveScene);
        Engine.Run(0.1f);
        Assert.Equal("level_01", Engine.ActiveScene);
    }

    [Fact]
    public void RestartKeepsPrefsFromTheFileAndGoesToLevelManagerPastLevelOne()
    {
        BuildFirstScene();
        Engine.Step();
        // The gift level is set past 1 and the coin count differs from the starting 350, so the
        // test can tell stored prefs apart from reseeded ones.
        PlayerPrefs.SetInt("pgiftLevel", 4);
        PlayerPrefs.SetInt("pcurrentCoin", 90);
        Engine.Step();
        // The assertion that 90 coins survive shows that state kept under persistentDataPath
        // outlasts the reset.
        Engine.Reset(Application.persistentDataPath);
        BuildFirstScene();
        Engine.Run(5.2f);
        Assert.Equal("LevelManager", Engine.ActiveScene);
        Assert.Equal(90, PlayerPrefs.GetInt("pcurrentCoin"));
    }

    [Fact]
    public void MusicPlaysStopsAndSwitchesTrackBySoundStat()
    {
        PlayerPrefs.SetFloat("pSoundVolume", 0.7f);
        var clips = ListOf(2, i => new AudioClip { name = "track" + i });
        BackMusic music = null;
        Engine.Build(() =>
        {
            var go = Obj("music", true, typeof(AudioSource));
            music = go.AddComponent<BackMusic>();
            music.backMiscs = clips;
        });
        var source = music.GetComponent<AudioSource>();
        Engine.Step();
        Assert.True(source.isPlaying);
        Assert.True(source.loop);
        Assert.Same(clips[0], source.clip);
        Assert.Equal(0.7f, source.volume);
        Assert.Equal(3, PlayerPrefs.GetInt("pSoundStat"));

        // Setting pSoundStat to 2 stops playback, after which it reads 4. Setting it to 5 with
        // pMusicNum 1 plays clips[1], after which it reads 3.
        PlayerPrefs.SetInt("pSoundStat", 2);
        Engine.Step();
        Assert.False(source.isPlaying);
        Assert.Equal(4, PlayerPrefs.GetInt("pSoundStat"));

        PlayerPrefs.SetInt("pMusicNum", 1);
        PlayerPrefs.SetInt("pSoundStat", 5);
        Engine.Step();
        Assert.True(source.isPlaying);
        Assert.Same(clips[1], source.clip);
        Assert.Equal(3, PlayerPrefs.GetInt("pSoundStat"));
    }

    [Fact]
    public void LoadingDotsCycleAndSpinnerTurnsAtSpeed()
    {
        GameObject label = null;
        loading spinner = null;
        Engine.Build(() =>
        {
            label = Label();
            var loader = Add<Loader>();
            loader.loadText = label;
            loader.counter = 2;
            spinner = Add<loading>();
        });
        // The dots are checked at 0.3s, 0.8s and 2.2s in total.
        Engine.Run(0.3f);
        Assert.EndsWith(" .", TextOf(label));
        Engine.Run(0.5f);
        Assert.EndsWith(" ...", TextOf(label));
        Engine.Run(1.4f);
        Assert.EndsWith(" ", TextOf(label));
        Engine.Run(1f);
        // After 3.2s in total, z equals 360 - 32 = 328, which matches a turn of 10 degrees per
        // second in the negative direction. The check uses two decimal places.
        Assert.Equal(360f - 10f * 3.2f, spinner.transform.rotation.eulerAngles.z, 2);
    }
}
