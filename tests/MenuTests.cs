/*
 * Checks the Menu scene: the settings saved after each change and reapplied on Restart, the
 * language switch, travel to the Game scene and back, quitting, and the single music object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Resolution 0 is expected to give 640×360, and volume 0.5 is expected to give -15 dB on the
    /// mixer's Master parameter. Fullscreen false is saved as 0. All three must come back after
    /// Restart.
    /// </summary>
    [Fact]
    public void SettingsAreSavedOnEveryChangeAndRestoredAtStart()
    {
        Open("Menu");
        Do("set Volume 0.5", "set Resolution 0", "set Fullscreen false");
        var saved = Settings();
        Assert.Equal((0, 0, 0.5f), (saved.ResolutionPreference, saved.FullscreenPreference, saved.VolumePreference));
        Assert.Equal((640, 360), (Screen.width, Screen.height));

        Restart("Menu");
        Assert.Equal(0.5f, Find<Slider>("Volume").value);
        Assert.True(Scenes.Data.Mixer.GetFloat("Master", out float db));
        Assert.Equal(-15f, db);
        Assert.Equal(0, Find<TMP_Dropdown>("Resolution").value);
        Assert.False(Screen.fullScreen);
        Assert.Equal(0, Settings().FullscreenPreference);
    }

    [Fact]
    public void LanguageChoiceIsKeptAndShownAtTheNextStart()
    {
        Open("Menu");
        Do("press Language");
        Assert.Equal("Куриная ферма", Text("Title"));
        Assert.True(Settings().isRus);

        Restart("Menu");
        Assert.Equal("Куриная ферма", Text("Title"));
        Assert.Equal("Играть", Text("PlayText"));
        Assert.True(Settings().isRus);
    }

    [Fact]
    public void PlayGoesToTheGameAndBackToTheMenuAndExitQuits()
    {
        Open("Menu");
        Do("press Play", "wait 0.04");
        Assert.NotNull(Find<Save>());
        Assert.Null(Find<Settings>());
        Do("key Escape", "press ToMenu", "wait 0.04");
        Assert.NotNull(Find<Settings>());
        Assert.Null(Find<Save>());
        Assert.Equal(1f, Time.timeScale);
        Do("press Exit");
        Assert.True(Engine.quit);
    }

    /// <summary>
    /// After the menu is loaded a second time, the first music object must still be the only one
    /// with the tag, and it must still be playing.
    /// </summary>
    [Fact]
    public void OneMusicObjectLivesOnAcrossSceneLoads()
    {
        Open("Menu");
        var music = GameObject.FindGameObjectWithTag("music");
        Do("press Play", "wait 0.04", "press ToMenu", "wait 0.04");
        Assert.Equal(new[] { music }, GameObject.FindGameObjectsWithTag("music"));
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
    }
}
