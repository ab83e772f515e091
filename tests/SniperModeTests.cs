/*
 * Checks the sniper-mode scene GamePlay, run by GameManagerScriptForSniper and Gun. It covers
 * level setup, the countdown, zoom steps, pause, the failure payout, scene loads after the loading
 * bar, and the fail zone. Manager and Gun look up their objects on every read, so they follow
 * scene reloads.
 */
using UnityEngine;
using Xunit;

public class SniperModeTests : Play
{
    static GameManagerScriptForSniper Manager => Get<GameManagerScriptForSniper>("GameManager");
    static Gun Gun => Get<Gun>("Gun");

    [Fact]
    public void StartPlacesThePlayerAndCountsDown()
    {
        // Level 2 puts the player at Spawn2 with yaw 40 and activates SniperLevel2. The timer
        // starts at 120 and drops one per second of play, so it shows 118 Sec after two seconds.
        Boot("pref level 2", "scene GamePlay");
        Assert.Equal(Obj("Spawn2").transform.position, Obj("Player").transform.position);
        Assert.Equal(40f, Obj("Player").transform.eulerAngles.y, 3);
        Assert.True(Active("SniperLevel2"));
        Assert.False(Active("SniperLevel0"));
        Assert.Equal(3, Manager.CheckPoint);
        Assert.Equal(120, Manager.timer);
        Do("wait 2");
        Assert.Equal(118, Manager.timer);
        Assert.Equal("118 Sec", Text("SniperTimer"));
        Assert.Equal("3", Text("KillTarget"));
        Assert.Equal("0 / ", Text("Kills"));
    }

    [Fact]
    public void ZoomStepsBetweenZeroAndFourAndHidesTheZoomingObjects()
    {
        // IndexZoom starts at 0 and moves one step per call. Five ZoomIn calls stop at 4, and five
        // ZoomOut calls return to 0.
        Boot("scene GamePlay", "call GameManager ZoomIn", "call GameManager ZoomIn", "call GameManager ZoomIn");
        Assert.Equal(3, Gun.IndexZoom);
        Do("call GameManager ZoomIn", "call GameManager ZoomIn");
        Assert.Equal(4, Gun.IndexZoom);
        Do("call GameManager ZoomOut", "call GameManager ZoomOut", "call GameManager ZoomOut", "call GameManager ZoomOut", "call GameManager ZoomOut");
        Assert.Equal(0, Gun.IndexZoom);

        // While Zooming is true, the zoom buttons and HUD hide. Clearing it shows the buttons
        // again.
        Do("set Gun Zooming true", "wait 0.1");
        Assert.False(Active("ZoomButtons"));
        Assert.False(Active("SniperHud"));
        Do("set Gun Zooming false", "wait 0.1");
        Assert.True(Active("ZoomButtons"));
    }

    [Fact]
    public void PauseFreezesTheCountdownUntilResume()
    {
        // Pause clears Zooming and stops time, so the timer holds at 100. After Resume, 1.1
        // seconds take it to 99.
        Boot("scene GamePlay", "set Gun Zooming true", "call GameManager Pause");
        Assert.False(Gun.Zooming);
        Assert.True(Active("PauseDialog"));
        Assert.Equal(0, Time.timeScale);
        Do("wait 2");
        Assert.Equal(100, Manager.timer);
        Do("call GameManager Resume");
        Assert.False(Active("PauseDialog"));
        Assert.Equal(1, Time.timeScale);
        Do("wait 1.1");
        Assert.Equal(99, Manager.timer);
    }

    [Fact]
    public void RunningOutOfTimeFailsOnceAndPaysTwentyAKill()
    {
        // With counter at 7 and one second left, the time runs out. FailedPanel shows 140, which
        // is 7 times 20, and the same amount goes into PlayerCash. Two more seconds leave 140, so
        // the payout happens once.
        Boot("scene GamePlay", "set GameManager counter 7", "set GameManager timer 1", "wait 1.1");
        Assert.True(Active("FailedPanel"));
        Assert.Equal("140", Text("FailedCash"));
        Assert.Equal(140, Int("PlayerCash"));
        Do("wait 2");
        Assert.Equal(140, Int("PlayerCash"));
    }

    [Fact]
    public void RestartNextAndHomeLoadAfterTheBar()
    {
        // Each load shows SniperLoading and changes scene within 50.1 seconds. OnNext reloads
        // GamePlay, and Home from pause reaches MainManu.
        Boot("scene GamePlay", "call GameManager OnRestart");
        Assert.True(Active("SniperLoading"));
        Do("wait 50.1");
        Assert.Equal("GamePlay", Scene);
        Assert.False(Active("SniperLoading"));

        Do("call GameManager OnNext", "wait 50.1");
        Assert.Equal("GamePlay", Scene);
        Assert.False(Active("SniperLoading"));

        Do("call GameManager Pause", "call GameManager Home", "wait 50.1");
        Assert.Equal("MainManu", Scene);
    }

    [Fact]
    public void OnlyAnEnemyInTheFailZoneFailsTheMission()
    {
        // Vehicle0 at z -300 leaves the mission running. Enemy0 at -302 shows MissionFailedPanel
        // and clears Zooming.
        Boot("scene GamePlay", "set Gun Zooming true", "move Vehicle0 0 0 -300", "wait 0.1");
        Assert.False(Active("MissionFailedPanel"));
        Do("move Enemy0 0 0 -302", "wait 0.1");
        Assert.True(Active("MissionFailedPanel"));
        Assert.False(Gun.Zooming);
    }
}
