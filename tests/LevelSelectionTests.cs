/*
 * Checks the level selection and loading scenes. It covers how the ulevels preference unlocks
 * buttons, how LevelToLoad and back save a choice and change scene after the loading delay, and
 * how the loading scene types out a description.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelSelectionTests : Play
{
    [Fact]
    public void ButtonsUnlockUpToTheSavedLevel()
    {
        // A fresh boot creates ulevels at 0, which unlocks level 0 and locks level 1. Saving 1
        // unlocks LevelButton1, and LevelButton2 stays locked with its Button disabled.
        Boot("scene LevelSelection");
        Assert.Equal(0, Int("ulevels"));
        Assert.True(PlayerPrefs.HasKey("ulevels"));
        Assert.False(Active("xLock0"));
        Assert.True(Active("xLock1"));

        Do("pref ulevels 1", "scene LevelSelection");
        Assert.False(Active("xLock1"));
        Assert.True(Get<Button>("LevelButton1").enabled);
        Assert.False(Get<Level>("LevelButton1").Locked);
        Assert.True(Active("xLock2"));
        Assert.False(Get<Button>("LevelButton2").enabled);
        Assert.True(Get<Level>("LevelButton2").Locked);
    }

    [Fact]
    public void LevelToLoadSavesTheLevelAndBackReturnsToTheMenu()
    {
        Boot("scene LevelSelection", "call LevelManager LevelToLoad 2");
        Assert.Equal(2, Int("level"));
        Assert.True(Active("Loading"));
        // The scene changes between 49 and 50.1 seconds after the call.
        Do("wait 49");
        Assert.Equal("LevelSelection", Scene);
        Do("wait 1.1");
        Assert.Equal("GamePlay", Scene);

        Do("scene LevelSelection", "call LevelManager back");
        Assert.True(Active("Loading"));
        Do("wait 50.1");
        Assert.Equal("MainManu", Scene);
    }

    [Fact]
    public void LoadingTypesTheSavedLevelsDescription()
    {
        // The saved level 3 picks Description3, which is typed out over time. It shows one letter
        // at the start, four after 0.45 seconds and the full text after about ten seconds.
        Boot("pref level 3", "scene Loading");
        Assert.False(Active("Loading"));
        Assert.False(Active("Description2"));
        Assert.Equal("M", Text("Description3"));
        Do("wait 0.45");
        Assert.Equal("Miss", Text("Description3"));
        Do("wait 10");
        Assert.Equal("Mission 4: reach the targets before the time runs out.", Text("Description3"));

        // OkBtn shows Loading and reaches GamePlay within 0.1 seconds.
        Do("call LoadingManager OkBtn");
        Assert.True(Active("Loading"));
        Do("wait 0.1");
        Assert.Equal("GamePlay", Scene);
    }
}
