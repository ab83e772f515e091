/*
 * These tests drive the GamePlay scene through the Play base class, where Boot and Do run text
 * commands in order: pref, scene, wait, move, set, call and key. The asserts then read which
 * objects are active, saved ints, label texts, the scene name, static steering flags and global
 * time and audio state. Timed behaviour is checked by waiting on either side of a delay, so each
 * assert falls before or after a switch the game makes.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class DrivingModeTests : Play
{
    static GamePlayCanvasManager Canvas => Get<GamePlayCanvasManager>("GamePlayCanvas");

    [Fact]
    public void StartEnablesTheSelectedVehicleWithTheLevelsTime()
    {
        Boot("pref SelectedPlayer 2", "pref level 4", "pref TotalEarning 700", "scene GamePlay");
        Assert.True(Active("Vehicle2"));
        Assert.False(Active("Vehicle0"));
        Assert.Same(Obj("Vehicle2"), Canvas.CurrentVehicle);
        Assert.Equal(200, Canvas.levelTime);
        Assert.Equal("$ 700", Text("TotalEarningText"));
        Assert.False(Active("PauseDial"));
        // Waiting just over one second lets the countdown tick once, so the level time of 200
        // shows as 199.
        Do("wait 1.1");
        Assert.Equal("199", Text("LevelTimer"));
    }

    [Theory]
    [InlineData(0, 1f)]
    [InlineData(1, 0f)]
    [InlineData(2, 0.5f)]
    public void SoundOnSetsTheVolume(int soundOn, float volume)
    {
        Boot("pref soundOn " + soundOn);
        // The volume is set to 0.5 before the scene loads so that the row for soundOn 2 proves the
        // scene leaves an unknown setting's volume alone.
        AudioListener.volume = 0.5f;
        Do("scene GamePlay");
        Assert.Equal(volume, AudioListener.volume);
    }

    [Fact]
    public void CheckpointsEarnAndTheLastOneCompletesTheLevel()
    {
        Boot("pref level 1", "scene GamePlay", "set GamePlayCanvas CheckPoint 1");
        Assert.False(Active("Checkpoint1"));
        // Moving the car onto the first checkpoint for one short step earns 250, saves no total
        // yet, hides that checkpoint and its marker, shows the next, and freezes the body for
        // about two seconds.
        Do("move Vehicle0 100 0 50", "wait 0.1");
        var body = Get<Rigidbody>("Vehicle0");
        Assert.Equal(250, Int("Earning"));
        Assert.Equal(0, Int("TotalEarning"));
        Assert.False(Active("Checkpoint0"));
        Assert.False(Active("Marker0"));
        Assert.True(Active("Checkpoint1"));
        Assert.True(body.isKinematic);
        Do("wait 2");
        Assert.False(body.isKinematic);

        // Reaching the last checkpoint lifts the earning to 500 and copies it into TotalEarning.
        // The level-complete screen appears only after a one-second delay, and the body then stays
        // frozen.
        Do("move Vehicle0 100 0 100", "wait 0.1");
        Assert.Equal(500, Int("Earning"));
        Assert.Equal(500, Int("TotalEarning"));
        Assert.Equal("$ 500", Text("TotalEarningText"));
        Assert.True(body.isKinematic);
        Assert.False(Active("LevelComplete"));
        Do("wait 1");
        Assert.True(Active("LevelComplete"));
        Do("wait 2");
        Assert.True(body.isKinematic);
    }

    [Fact]
    public void RunningOutOfTimeEndsTheGameOnceThenFreezes()
    {
        Boot("pref level 1", "scene GamePlay", "set GamePlayCanvas levelTime 1", "wait 1.1");
        Assert.True(Active("TimeUp"));
        Assert.True(Active("GameOverDial"));
        Assert.True(Canvas.isGameOver);
        Assert.Equal(1, Time.timeScale);
        // The game-over screen shows at once, but the freeze to timeScale 0 and the audio pause
        // come one second later.
        Do("wait 1");
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void DialogsPauseResumeAndComplete()
    {
        Boot("pref level 3", "scene GamePlay", "call GamePlayCanvas OnGamePause");
        Assert.True(Active("PauseDial"));
        Do("wait 1.1");
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioListener.pause);
        Do("call GamePlayCanvas OnGameResume");
        Assert.False(Active("PauseDial"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);
        // When the game resumes within half a second of a pause, the delayed freeze is cancelled,
        // so time keeps running a second later.
        Do("call GamePlayCanvas OnGamePause", "wait 0.5", "call GamePlayCanvas OnGameResume", "wait 1");
        Assert.Equal(1, Time.timeScale);

        Do("call GamePlayCanvas OnLevelComplete");
        Assert.True(Active("LevelCompleteDial"));
        Assert.True(Active("NextButton"));
        // At level 15 the level-complete dialog shows no Next button.
        Do("pref level 15", "call GamePlayCanvas OnLevelComplete");
        Assert.False(Active("NextButton"));
    }

    [Fact]
    public void NavigationAndSteering()
    {
        Boot("pref level 3", "pref ulevels 2", "scene GamePlay", "call GamePlayCanvas OnNextLevel", "wait 0.1");
        Assert.Equal(4, Int("level"));
        Assert.Equal(3, Int("ulevels"));
        Assert.Equal("Loading", Scene);
        // From level 1 the next level is 2, which is below the unlocked count, so ulevels stays at
        // 3.
        Do("pref level 1", "scene GamePlay", "call GamePlayCanvas OnNextLevel");
        Assert.Equal(3, Int("ulevels"));
        Do("wait 0.1", "scene GamePlay", "call GamePlayCanvas OnGameReplay", "wait 0.1");
        Assert.Equal("Loading", Scene);
        Do("scene GamePlay", "call GamePlayCanvas MainMenu", "wait 0.1");
        Assert.Equal("MainManu", Scene);

        // The four steering flags are static and set independently, so releasing up and right
        // leaves down and left held.
        Do("scene GamePlay", "call GamePlayCanvas UP true", "call GamePlayCanvas DOWN true", "call GamePlayCanvas LEFT true", "call GamePlayCanvas RIGHT true");
        Assert.True(GamePlayCanvasManager.up && GamePlayCanvasManager.down && GamePlayCanvasManager.left && GamePlayCanvasManager.right);
        Do("call GamePlayCanvas UP false", "call GamePlayCanvas RIGHT false");
        Assert.False(GamePlayCanvasManager.up || GamePlayCanvasManager.right);
        Assert.True(GamePlayCanvasManager.down && GamePlayCanvasManager.left);
    }

    [Fact]
    public void ResetKeyTrafficAgentAndBrakeZones()
    {
        Boot("scene GamePlay", "move TrafficCar 300 0 30");
        var agent = Get<NavMeshAgent>("TrafficCar");
        Assert.Equal(Obj("TrafficTarget").transform.position, agent.destination);
        // The agent takes the target's position as its destination when the scene starts. The stub
        // agent's remaining distance is the straight-line gap from the moved car, here 50.
        Assert.Equal(50f, agent.remainingDistance, 3);

        string printed = Printed("call BrakeZones OnDrawGizmos");
        // Splitting on the marker gives one more piece than the number of cubes, so two cubes give
        // three pieces.
        Assert.Equal(2, printed.Split("cube at").Length - 1);
        // This cube's centre passes through the gizmo matrix, so its world position is shown in
        // red at a quarter alpha.
        Assert.Contains("cube at (400.00, 0.00, 40.00) size (8.00, 2.00, 8.00) RGBA(1.000, 0.000, 0.000, 0.250)", printed);

        // Releasing R reloads GamePlay, so the traffic car returns to its starting position of
        // (300, 0, 0).
        Do("key R");
        Assert.Equal("GamePlay", Scene);
        Assert.Equal(new Vector3(300, 0, 0), Obj("TrafficCar").transform.position);
    }
}
