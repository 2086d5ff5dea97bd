/*
 * Checks the menus and displays: the title's play and quit buttons, the dropdown sample's message,
 * the in-game timer and catch count, the end screen that reads its results from PlayerPrefs, and
 * the music manager's track switching, pause, resume and stop. Scene loads and quitting are
 * checked through Engine.RequestedScene and Application.quitRequested.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class ScreenTests : SceneTest
{
    [Fact]
    public void TitleButtonsLoadThePlaySceneAndQuit()
    {
        Scenes.Title();
        var title = Object.FindObjectOfType<Title>();

        title.PlayGame();
        Assert.Equal("SampleScene", Engine.RequestedScene);
        title.QuitGame();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void DropdownSampleShowsTheChoiceOrTheError()
    {
        Scenes.Title();
        var sample = Object.FindObjectOfType<DropdownSample>();

        sample.OnButtonClick();
        // With no choice made, the button shows an error instead of the selected values.
        Assert.Equal("Error: Please make a selection", Scenes.Shown("Selection"));

        var dropdowns = Object.FindObjectsOfType<TMP_Dropdown>();
        (dropdowns[0].value, dropdowns[1].value) = (1, 0);
        sample.OnButtonClick();
        Assert.Equal("Selected values:\n1 - 0", Scenes.Shown("Selection"));
    }

    [Fact]
    public void HudShowsTheTimeAndTheCatches()
    {
        Sample();
        Engine.Step(4);
        // Sample's frame plus these four make five frames, which is 0.10 s at 0.02 s a frame,
        // shown to two decimals.
        Assert.Equal("Time: 0.10", Scenes.Shown("Timer"));

        Manager.gameUIController.AddMummyCaught();
        Engine.Step();
        Assert.Equal("Mummies Caught: 1", Scenes.Shown("Mummies Caught"));
    }

    [Fact]
    public void EndScreenShowsTheStoredResultsAndItsButtonsWork()
    {
        // The results are stored before the end scene is built, so its first frame can show them.
        PlayerPrefs.SetFloat("FinalTime", 12.34f);
        PlayerPrefs.SetInt("TotalMummiesCaught", 3);
        Scenes.End();
        Engine.Step();
        Assert.Equal("Time Used: 12.34 seconds", Scenes.Shown("Time Used"));
        Assert.Equal("Mummies Caught: 3", Scenes.Shown("Mummies Caught"));

        var end = Object.FindObjectOfType<EndSceneController>();
        end.RestartGame();
        Assert.Equal("SampleScene", Engine.RequestedScene);
        end.QuitGame();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void MusicPlaysTheFirstTrackAndIgnoresIndicesPastTheEnd()
    {
        Sample();
        var bgm = Object.FindObjectOfType<BGMManager>();
        var source = bgm.audioSource;
        Assert.Equal(("Theme", true), (source.clip.name, source.isPlaying));

        bgm.PlayBGM(1);
        // Index 2 is past the end of the track list, so the clip stays Chase from index 1.
        bgm.PlayBGM(2);
        Assert.Equal("Chase", source.clip.name);

        bgm.PauseBGM();
        Assert.False(source.isPlaying);
        bgm.ResumeBGM();
        Assert.True(source.isPlaying);
        bgm.StopBGM();
        Assert.False(source.isPlaying);
    }
}
