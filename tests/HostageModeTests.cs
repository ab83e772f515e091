/*
 * Drives the hostage-mode scene Level1 through Play's command strings and checks scene objects,
 * saved preferences and the active scene. Each test boots first and then runs commands with Do.
 * Each wait advances the game, so a check after a wait sees the state after that much play.
 * Control and HostageAnimator look up the Sniper and Hostage objects again on every read, so they
 * stay valid after a test reloads the scene. These tests expect the Condition preference to be 1
 * after a win and 2 after the hostage dies.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HostageModeTests : Play
{
    static SniperControl Control => Get<SniperControl>("Sniper");
    static Animator HostageAnimator => Get<Animator>("Hostage");

    [Fact]
    public void StartPlacesTheSniperForTheSavedLevel()
    {
        // With level 3 saved, the sniper starts at that level's position and heading. Group3 is
        // active while Group1 is not, and the counters show three enemies.
        Boot("pref level 3", "scene Level1");
        Assert.Equal(new Vector3(159.9f, 5.15f, 186.3f), Obj("Sniper").transform.position);
        Assert.Equal(200f, Obj("Sniper").transform.eulerAngles.y, 3);
        Assert.True(Active("Group3"));
        Assert.False(Active("Group1"));
        Assert.Equal(3, Control.totallEnemies);
        // The total label carries its own separator. KilledEnemies starts at the full count of 3,
        // and the next test shows it falling as enemies die, so it reads as a remaining count.
        Assert.Equal(" / 3", Text("TotalEnemies"));
        Assert.Equal("3", Text("KilledEnemies"));
    }

    [Fact]
    public void FiringKillsEnemiesInRangeAndTheLastKillCompletesTheMission()
    {
        Boot("pref level 2", "scene Level1");
        // At 200 units in front of the sight the shot leaves Enemy2_1 standing. At the default 20
        // units it dies within 0.05 seconds, and no further Fire call is needed for that.
        InSight("Enemy2_1", 200);
        Do("call Sniper Fire", "wait 0.05");
        Assert.True(Active("Enemy2_1"));
        InSight("Enemy2_1");
        // The position is captured before the kill because the spawned ragdoll must appear exactly
        // where the enemy stood.
        Vector3 at = Obj("Enemy2_1").transform.position;
        Do("wait 0.05");
        Assert.False(Active("Enemy2_1"));
        Assert.Equal(at, Obj("RagDollMarine(Clone)").transform.position);
        // Level 2 starts with two enemies, so one kill leaves 1. TotallEnemiesFlag stays 0 until
        // the count reaches 0.
        Assert.Equal(1, Control.totallEnemies);
        Assert.Equal("1", Text("KilledEnemies"));
        Assert.Equal(0, Int("TotallEnemiesFlag"));

        InSight("Enemy2_2");
        Do("wait 0.05");
        Assert.Equal(0, Control.totallEnemies);
        Assert.Equal(1, Int("TotallEnemiesFlag"));
        // The win is delayed. The scene is still Level1 11.85 seconds after Enemy2_2 is put in
        // sight and is GameOver by 12.15 seconds, with Condition 1.
        Do("wait 11.8");
        Assert.Equal("Level1", Scene);
        Do("wait 0.3");
        Assert.Equal("GameOver", Scene);
        Assert.Equal(1, Int("Condition"));
    }

    [Fact]
    public void ShootingTheHostageLosesTheMission()
    {
        Boot("pref level 1", "scene Level1");
        // Hitting the hostage shows HostageKilled and sets its Dead flag. It also turns off the
        // Hostage script and collider and removes the Rigidbody. GameOver with Condition 2 follows
        // within 2.5 seconds.
        InSight("Hostage");
        Do("call Sniper Fire", "wait 0.05");
        Assert.True(Active("HostageKilled"));
        Assert.True(HostageAnimator.GetBool("Dead"));
        Assert.False(Get<Hostage>("Hostage").enabled);
        Assert.False(Get<BoxCollider>("Hostage").enabled);
        Assert.Null(Get<Rigidbody>("Hostage"));
        Do("wait 2.5");
        Assert.Equal("GameOver", Scene);
        Assert.Equal(2, Int("Condition"));
    }

    [Fact]
    public void EachShotSpendsABulletAndTheSixthReloads()
    {
        Boot("pref level 1", "scene Level1", "call SniperModel AimingOn");
        // Five shots hide Bullet4 while Bullet5 is still shown. Firing also makes the hostage run,
        // facing along world +x.
        for (int shot = 0; shot < 5; shot++) Do("call SniperModel FireMomentAnimation");
        Assert.False(Active("Bullet4"));
        Assert.True(Active("Bullet5"));
        Assert.True(HostageAnimator.GetBool("Run"));
        Assert.Equal(1f, Obj("Hostage").transform.forward.x, 3);

        // The sixth shot triggers the reload: all six bullet icons return, and the scope and fire
        // button go away. The field of view goes back to 65, the hand shows, and Reload is set on
        // the sniper model.
        Do("call SniperModel FireMomentAnimation");
        // Range(0, 6) covers Bullet0 to Bullet5, so every icon must be back.
        Assert.True(Enumerable.Range(0, 6).All(i => Active("Bullet" + i)));
        Assert.False(Active("FireButton"));
        Assert.False(Active("Scope"));
        Assert.Equal(65, Get<Camera>("Sniper").fieldOfView);
        Assert.True(Active("SniperHand"));
        Assert.True(Get<Animator>("SniperModel").GetBool("Reload"));
    }

    [Fact]
    public void AimingTogglesTheScopeAndTheStickTurnsTheView()
    {
        // Sniper.Aiming toggles. The first call sets Aiming, lowers speedToRotate to 150 and shows
        // the Regular sprite. The second call reverses this to 500 and the Aim sprite.
        Boot("pref level 1", "scene Level1", "call Sniper Aiming");
        Assert.True(Get<Animator>("SniperModel").GetBool("Aiming"));
        Assert.Equal(150, Get<AimPoint>("Sniper").speedToRotate);
        Assert.Equal("Regular", Get<Image>("AimButton").overrideSprite.name);
        Do("call Sniper Aiming");
        Assert.False(Get<Animator>("SniperModel").GetBool("Aiming"));
        Assert.Equal(500, Get<AimPoint>("Sniper").speedToRotate);
        Assert.Equal("Aim", Get<Image>("AimButton").overrideSprite.name);

        // AimingOn and AimingOf switch between the scope at field of view 25 and the hand-held
        // rifle at 65. The fire button shows only while the scope is up.
        Do("call SniperModel AimingOn");
        Assert.Equal(25, Get<Camera>("Sniper").fieldOfView);
        Assert.True(Active("Scope") && Active("FireButton"));
        Assert.False(Active("SniperHand") || Active("SniperMk12"));
        Do("call SniperModel AimingOf");
        Assert.Equal(65, Get<Camera>("Sniper").fieldOfView);
        Assert.False(Active("Scope") || Active("FireButton"));
        Assert.True(Active("SniperHand") && Active("SniperMk12"));

        var sniper = Obj("Sniper").transform;
        // An xaxis value of 0.1 for 0.1 seconds turns yaw into 290.5 to 296.5. A yaxis value of
        // 0.1 turns pitch into 353.5 to 359.5. Unity reports Euler angles in 0 to 360, so a small
        // negative turn shows up near 360.
        Do("pref xaxis 0.1", "wait 0.1");
        Assert.InRange(sniper.eulerAngles.y, 290.5f, 296.5f);
        Do("pref xaxis 0", "pref yaxis 0.1", "wait 0.1");
        Assert.InRange(sniper.eulerAngles.x, 353.5f, 359.5f);
        Do("pref yaxis -5", "wait 0.1");
        Assert.InRange(sniper.eulerAngles.y, 0f, 0.01f);
    }

    [Fact]
    public void PauseResumeRestartAndMainMenu()
    {
        // With Sound 1 saved, Pause stops time and audio, sets volume to 0, shows the menu and
        // shade, and stores ACU as 1. Resume restores time and hides the menu, but audio stays
        // paused.
        Boot("pref level 1", "pref Sound 1", "scene Level1", "call Sniper Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioListener.pause);
        Assert.Equal(0, AudioListener.volume);
        Assert.True(Active("PauseMenu") && Active("PauseShade"));
        Assert.Equal(1, Int("ACU"));
        Do("call Sniper Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Active("PauseMenu") || Active("PauseShade"));
        Assert.True(AudioListener.pause);

        // With Sound 0, ACU is stored as 0, and Resume unpauses audio at volume 1.
        Do("pref Sound 0", "call Sniper Pause", "call Sniper Resume");
        Assert.Equal(0, Int("ACU"));
        Assert.False(AudioListener.pause);
        Assert.Equal(1, AudioListener.volume);

        // Restart is called while paused at time scale 0, yet the reloaded Level1 runs at time
        // scale 1.
        Do("call Sniper Pause", "call Sniper Restart");
        Assert.True(Active("LoadingScreen"));
        Do("wait 0.1");
        Assert.Equal("Level1", Scene);
        Assert.Equal(1, Time.timeScale);
        // MainMenu loads the scene named MainManu.
        Do("call Sniper MainMenu", "wait 0.1");
        Assert.Equal("MainManu", Scene);
    }

    [Fact]
    public void EnemiesPatrolAndAnAlertedOneShootsTheHostage()
    {
        // After a second at (-10, -100, 10), the enemy faces +x. Waypoint activations show patrol
        // progress: (0, -100, 20) activates Waypoint2_1_0 but (0, -100, 10) does not. Three
        // seconds back at the start activates Waypoint2_1_1.
        Boot("pref level 2", "scene Level1", "move Enemy2_1 -10 -100 10", "wait 1");
        var enemy = Obj("Enemy2_1").transform;
        Assert.Equal(1f, enemy.forward.x, 3);
        Do("move Enemy2_1 0 -100 10", "wait 0.05");
        Assert.False(Active("Waypoint2_1_0"));
        Do("move Enemy2_1 0 -100 20", "wait 0.05");
        Assert.True(Active("Waypoint2_1_0"));
        Assert.False(Active("Waypoint2_1_1"));
        Do("move Enemy2_1 -10 -100 10", "wait 3");
        Assert.True(Active("Waypoint2_1_1"));

        // Within two seconds of alertTrigger, the enemy's facing matches the direction to the
        // hostage in y and z; x is not compared. The scope, aim and fire buttons also hide.
        Do("set Enemy2_1 alertTrigger true", "wait 2");
        Vector3 toHostage = (Obj("Hostage").transform.position - enemy.position).normalized;
        Assert.Equal(toHostage.y, enemy.forward.y, 3);
        Assert.Equal(toHostage.z, enemy.forward.z, 3);
        Assert.False(Active("Scope") || Active("AimButton") || Active("FireButton"));

        // FireMomentEnemy adds one child under Muzzle2_1 and kills the hostage. MuzzleDestroy
        // removes that child again.
        Do("call Enemy2_1 FireMomentEnemy");
        Assert.Equal(1, Obj("Muzzle2_1").transform.childCount);
        Assert.True(HostageAnimator.GetBool("Dead"));
        Do("call Enemy2_1 MuzzleDestroy");
        Assert.Equal(0, Obj("Muzzle2_1").transform.childCount);
        Do("wait 2.5");
        Assert.Equal("GameOver", Scene);
        Assert.Equal(2, Int("Condition"));
    }

    [Fact]
    public void TheHostageAtItsLastWaypointCompletesTheMission()
    {
        // Reaching x 20 and then 40 deactivates HostageWaypoint1 but keeps Level1. Reaching 60
        // sets Applase, and within 2.1 seconds the game ends in GameOver with Condition 1.
        Boot("pref level 1", "scene Level1", "move Hostage 20 -50 0", "wait 0.05", "move Hostage 40 -50 0", "wait 2.1");
        Assert.False(Active("HostageWaypoint1"));
        Assert.Equal("Level1", Scene);
        Do("move Hostage 60 -50 0", "wait 0.05");
        Assert.True(HostageAnimator.GetBool("Applase"));
        Do("wait 2.1");
        Assert.Equal("GameOver", Scene);
        Assert.Equal(1, Int("Condition"));

        // With TotallEnemiesFlag 1 saved, reaching x 20 makes the hostage run along +x. Reaching
        // 60 still wins with Condition 1.
        Do("scene Level1", "pref TotallEnemiesFlag 1", "move Hostage 20 -50 0", "wait 0.05");
        Assert.True(HostageAnimator.GetBool("Run"));
        Assert.Equal(1f, Obj("Hostage").transform.forward.x, 3);
        Do("wait 2.1");
        Assert.Equal("Level1", Scene);
        Do("move Hostage 60 -50 0", "wait 2.1");
        Assert.Equal("GameOver", Scene);
        Assert.Equal(1, Int("Condition"));
    }
}
