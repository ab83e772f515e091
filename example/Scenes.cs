// The scene builders of the start: the objects, names, tags, child orders, components and inspector
// references that the scripts look up, with no art, registered in the game's build order.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Every builder here runs inside Engine's scene load while its building flag is set, so the Awake
/// and OnEnable calls for the components added below wait until the builder returns, and every
/// inspector reference is already assigned when they run.
/// </summary>
public static class Scenes
{
    /// <summary>Does the first scene's part: the ad controller, kept across scenes, the build
    /// order, then MainManu.</summary>
    public static void Boot()
    {
        // Reset comes first, so a second Boot starts with no objects, scenes, saved values, timers
        // or released keys left over.
        Engine.Reset();
        // Made before any scene is registered or loaded, so it belongs to no scene; its Awake
        // marks it to be kept, which lets it outlive each later load.
        new GameObject("ADController").AddComponent<ADController>();
        // The order of these calls is the build order: MainManu is index 0, LevelSelection 1,
        // Loading 2, GamePlay 3, Level1 4 and GameOver 5, and any script that loads a scene by
        // index depends on this order.
        Engine.AddScene("MainManu", MainManu);
        Engine.AddScene("LevelSelection", LevelSelection);
        Engine.AddScene("Loading", Loading);
        Engine.AddScene("GamePlay", GamePlay);
        Engine.AddScene("Level1", Level1);
        // GameOver builds nothing, so after it loads only the kept objects remain.
        Engine.AddScene("GameOver", () => { });
        // LoadNow applies the load at once and runs one frame, so the menu scripts have had Awake
        // and Start before Program reads the first command.
        Engine.LoadNow("MainManu");
    }

    /// <summary>
    /// With a null parent the object is a root, and roots that are not kept are what the next scene
    /// load destroys, children included.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The new object takes the given name, which is the name that move, set, show and call use to
    /// address the component.
    /// </summary>
    static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component, new() =>
        Make(name, parent, active).AddComponent<T>();

    /// <summary>
    /// The position is set after parenting, so it is a world position, not one relative to the
    /// parent.
    /// </summary>
    static GameObject Box(string name, Transform parent, string tag, Vector3 position, Vector3 size)
    {
        var go = Make(name, parent);
        go.tag = tag;
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    /// <summary>
    /// Fill starts at 0 so a loading or zoom bar grows from empty.
    /// </summary>
    static Image Filler(string name, Transform parent)
    {
        var image = Make<Image>(name, parent);
        image.fillAmount = 0;
        return image;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// This is loaded again on each access, and every scene's Click field gets whatever that load
    /// returns.
    /// </summary>
    static AudioClip ClickSound => Resources.Load<AudioClip>("Button Click");

    static void MainManu()
    {
        var m = Make<ManuManager>("ManuManager");
        var canvas = Make("Canvas").transform;
        // MainMenuPanel is the only panel that starts active; the other panels and the loading
        // object start inactive.
        m.MainMenuPanel = Make("MainMenuPanel", canvas);
        m.SettingsPanel = Make("SettingsPanel", canvas, false);
        m.VolumeControl = Make<Slider>("VolumeSlider", m.SettingsPanel.transform);
        m.PlayerSelectionPanel = Make("PlayerSelectionPanel", canvas, false);
        var selection = m.PlayerSelectionPanel.transform;
        m.OkButton = Make<Button>("OkButton", selection);
        m.BuyButton = Make<Button>("BuyButton", selection);
        m.CashText = Make<Text>("CashText", Make("CashBox", selection).transform);
        m.CostText = Make<Text>("CostText", Make("CostBox", selection).transform);
        // There are three player models, each an inactive root, and PlayersCost holds one price
        // per model index: model 0 costs 0, model 1 costs 250 and model 2 costs 500.
        m.Players = Enumerable.Range(0, 3).Select(i => Make("Player" + i, null, false)).ToArray();
        m.PlayersCost = new[] { 0, 250, 500 };
        m.PurchasePanel = Make("PurchasePanel", canvas, false);
        m.NotEnoughCashPanel = Make("NotEnoughCashPanel", canvas, false);
        m.MoreGamesPanel = Make("MoreGamesPanel", canvas, false);
        m.PrivacyPolicyPanel = Make("PrivacyPolicyPanel", canvas, false);
        m.ToggleOn_sprite = new Sprite { name = "ToggleOn" };
        m.ToggleOff_Sprite = new Sprite { name = "ToggleOff" };
        m.PP_ToggleImage = Make<Image>("PrivacyToggle", m.PrivacyPolicyPanel.transform);
        // The privacy toggle starts on the off sprite and its close button starts
        // non-interactable; these two start states go together.
        m.PP_ToggleImage.sprite = m.ToggleOff_Sprite;
        m.PP_CloseButton = Make<Button>("PrivacyCloseButton", m.PrivacyPolicyPanel.transform);
        m.PP_CloseButton.interactable = false;
        m.FaderImage = Make<Image>("Fader", canvas);
        m.loading = Make("Loading", canvas, false);
        m.LoadingImageFiller = Filler("LoadingFiller", m.loading.transform);
        m.MainAudioSource = Make<AudioSource>("MainAudio");
        m.BGAdudioSource = Make<AudioSource>("MusicAudio");
        // The same clip fills both fields.
        m.Click = m.ButtonSound = ClickSound;
        m.MenuBgSound = Clip("MenuMusic");
        m.RateusURl = "market://details?id=game";
        m.MoreGameURL = "market://search?q=pub:developer";
    }

    static void LevelSelection()
    {
        var lm = Make<LevelManager>("LevelManager");
        lm.gameObject.AddComponent<AudioSource>();
        lm.Click = ClickSound;
        var canvas = Make("Canvas").transform;
        lm.loading = Make("Loading", canvas, false);
        lm.LoadingImageFiller = Filler("LoadingFiller", lm.loading.transform);
        // This makes three level buttons with LeveLId 0, 1 and 2. Each has a Button that starts
        // disabled and a child xLock object.
        for (int i = 0; i < 3; i++)
        {
            var level = Make<Level>("LevelButton" + i, canvas);
            level.LeveLId = i;
            level.gameObject.AddComponent<Button>().enabled = false;
            level.xLock = Make("xLock" + i, level.transform);
        }
    }

    static void Loading()
    {
        var lm = Make<LoadingManagerScript>("LoadingManager");
        lm.gameObject.AddComponent<AudioSource>();
        lm.Click = ClickSound;
        var canvas = Make("Canvas").transform;
        lm.Loading = Make("Loading", canvas);
        // These are fifteen inactive texts for mission indexes 0 to 14, with the shown number
        // starting at 1 (index 4 reads "Mission 5"). Each UiTextAnimatorScript gets its Awake only
        // once its text is made active.
        lm.description = Enumerable.Range(0, 15).Select(i =>
        {
            var text = Make<Text>("Description" + i, canvas, false);
            text.text = "Mission " + (i + 1) + ": reach the targets before the time runs out.";
            text.gameObject.AddComponent<UiTextAnimatorScript>();
            return text.gameObject;
        }).ToArray();
    }

    static void GamePlay()
    {
        // The sniper objects and the driving objects are built side by side in one scene.
        SniperMode();
        DrivingMode();
    }

    static void SniperMode()
    {
        var g = Make<GameManagerScriptForSniper>("GameManager");
        var canvas = Make("SniperCanvas").transform;
        g.Player = Make("Player");
        // Spawn point i sits at x = 10·i and is turned 20·i degrees; spawn 3, for example, is at
        // (30, 2, -100) and faces 60°.
        g.SpwanPlayer = Enumerable.Range(0, 15).Select(i =>
        {
            var spawn = Make("Spawn" + i);
            spawn.transform.position = new Vector3(10 * i, 2, -100);
            spawn.transform.rotation = Quaternion.Euler(0, 20 * i, 0);
            return spawn;
        }).ToArray();
        // The fifteen sniper levels are inactive roots, one per spawn point.
        g.Levels = Enumerable.Range(0, 15).Select(i => Make("SniperLevel" + i, null, false)).ToArray();
        g.PauseDail = Make("PauseDialog", canvas, false);
        g.failedpanel = Make("FailedPanel", canvas, false);
        g.completepanel = Make("CompletePanel", canvas, false);
        g.MoreGamesPanel = Make("SniperMoreGamesPanel", canvas, false);
        // loading and LoadingObj refer to the same object.
        g.loading = g.LoadingObj = Make("SniperLoading", canvas, false);
        g.LoadingImageFiller = Filler("SniperLoadingFiller", g.LoadingObj.transform);
        g.ZoomFillerImage = Filler("ZoomFiller", canvas);
        g.ZoomingObjects = new[] { Make("ZoomButtons", canvas), Make("SniperHud", canvas) };
        g.totalchickens = Make<Text>("KillTarget", canvas);
        g.chickenskilled = Make<Text>("Kills", canvas);
        g.timertext = Make<Text>("SniperTimer", canvas);
        g.GameCompleteCashText = Make<Text>("CompleteCash", g.completepanel.transform);
        g.GameOverCashText = Make<Text>("FailedCash", g.failedpanel.transform);
        g.BgMusic = Make<AudioSource>("SniperMusic");
        g.BgMusic.clip = Clip("SniperMusic");
        g.MainAudioSource = Make<AudioSource>("SniperAudio");
        g.ChickenHitSource = Make<AudioSource>("HitAudio");
        g.ButtonSound = ClickSound;
        g.WinSound = Clip("Win");
        g.LoseSound = Clip("Lose");
        g.ChickenHitAudioClip = Clip("Hit");
        g.RateUsURL = "market://details?id=game";
        g.MoregameURL = "market://search?q=pub:developer";
        g.ActionCamScript = Make<AS_ActionCamera>("ActionCamera");
        Make<FPSController>("FPSController");
        Make<Gun>("Gun").gameObject.AddComponent<GunHanddle>();
        // The fail zone is a 10-unit cube centred at z = -300, so it spans z from -305 to -295.
        var zone = Box("LevelFailZone", null, "Untagged", new Vector3(0, 0, -300), new Vector3(10, 10, 10));
        zone.AddComponent<LevelFailEnemy>().MisisonFailed = Make("MissionFailedPanel", canvas, false);
        // Enemy0 is a child of SniperLevel0, so it stays inactive until that level is activated;
        // it stands at z = -330, outside the fail zone.
        Box("Enemy0", g.Levels[0].transform, "Enemy", new Vector3(0, 0, -330), new Vector3(1, 2, 1));
    }

    static void DrivingMode()
    {
        // The manager's own object serves as the canvas that the dialogs and texts hang from.
        var c = Make<GamePlayCanvasManager>("GamePlayCanvas");
        var canvas = c.transform;
        // These three dialogs start active; only TimeUp and LevelComplete start inactive.
        c.pauseDial = Make("PauseDial", canvas);
        c.gameOverDial = Make("GameOverDial", canvas);
        c.levelCompleteDial = Make("LevelCompleteDial", canvas);
        c.nxtBtn = Make("NextButton", c.levelCompleteDial.transform);
        c.timerText = Make<Text>("LevelTimer", canvas);
        c.earningtext = Make<Text>("EarningText", canvas);
        c.totalearningtext = Make<Text>("TotalEarningText", canvas);
        c.TimeUp = Make<Text>("TimeUp", canvas, false);
        c.RCC_Cam = Make("RCCCamera");
        var levelComplete = Make("LevelComplete", canvas, false);
        // Three inactive vehicles are tagged Player and all stand at (100, 0, 0). Each has a
        // Rigidbody and a PlayerTasks that shares the one LevelComplete panel and points back at
        // the canvas manager's object.
        c.Ambulances = Enumerable.Range(0, 3).Select(i =>
        {
            var vehicle = Box("Vehicle" + i, null, "Player", new Vector3(100, 0, 0), new Vector3(2, 2, 4));
            vehicle.SetActive(false);
            vehicle.AddComponent<Rigidbody>();
            var tasks = vehicle.AddComponent<PlayerTasks>();
            tasks.GameObj = c.gameObject;
            tasks.LevelComplete = levelComplete;
            return vehicle;
        }).ToArray();
        var targets = Make("Targets");
        // The tags on these two parents are what the scripts search by.
        targets.tag = "targetobj";
        var markers = Make("Markers");
        markers.tag = "noob";
        for (int i = 0; i < 3; i++)
        {
            // The checkpoints line up on x = 100 at z = 50, 100 and 150, ahead of the vehicles,
            // and each starts inactive under Targets.
            Box("Checkpoint" + i, targets.transform, "BigCube", new Vector3(100, 0, 50 * (i + 1)), new Vector3(6, 4, 2)).SetActive(false);
            Make("Marker" + i, markers.transform);
        }
        // The traffic car starts at (300, 0, 0), and its NavMeshAgent target is 80 units ahead
        // along z.
        var traffic = Make<TrafficKilled>("TrafficCar");
        traffic.transform.position = new Vector3(300, 0, 0);
        traffic.EnemyNavController = traffic.gameObject.AddComponent<NavMeshAgent>();
        traffic.animTriger = traffic.gameObject.AddComponent<Animator>();
        traffic.EnemyNMObject = Make("TrafficTarget");
        traffic.EnemyNMObject.transform.position = new Vector3(300, 0, 80);
        traffic.Cube1 = Make("TrafficCube");
        Make<RCCResetScene>("RCCResetScene");
        var zones = Make<RCC_AIBrakeZonesContainer>("BrakeZones");
        // The two brake zones sit at z = 0 and z = 40 on x = 400, and they are added to brakeZones
        // in the order they are made.
        for (int i = 0; i < 2; i++)
        {
            var zone = Box("BrakeZone" + i, zones.transform, "Untagged", new Vector3(400, 0, 40 * i), new Vector3(8, 2, 8));
            zone.AddComponent<RCC_AIBrakeZone>();
            zones.brakeZones.Add(zone.transform);
        }
    }

    /// <summary>The hostage mode. Enemies, the hostage and their waypoints stand out of the
    /// sniper's view until the start moves them.</summary>
    static void Level1()
    {
        var canvas = Make("Canvas").transform;
        // The order of these children matters, because the code below, and any script that reads
        // children by position, uses GetChild: index 1 is AimButton, 3 is BulletIcons and 4 is
        // EnemyCount.
        string[] children = { "Scope", "AimButton", "FireButton", "BulletIcons", "EnemyCount", "HostageKilled", "PauseMenu", "Panel7",
            "Panel8", "Panel9", "Panel10", "Panel11", "Panel12", "PauseShade", "Panel14", "LoadingScreen" };
        // These are positions in children, so Scope, FireButton, HostageKilled, PauseMenu,
        // PauseShade and LoadingScreen start inactive.
        int[] hidden = { 0, 2, 5, 6, 13, 15 };
        for (int i = 0; i < children.Length; i++) Make(children[i], canvas, !hidden.Contains(i));
        canvas.GetChild(1).gameObject.AddComponent<Image>().sprite = Resources.Load<Sprite>("Aim");
        // This adds six bullet icons under BulletIcons, which is also the object that
        // control.bullets gets.
        for (int i = 0; i < 6; i++) Make("Bullet" + i, canvas.GetChild(3));

        var sniper = Make("Sniper");
        var control = sniper.AddComponent<SniperControl>();
        var aim = sniper.AddComponent<AimPoint>();
        sniper.AddComponent<Camera>();
        sniper.AddComponent<AudioSource>();
        Make("BulletSpawn", Make("BulletPoint", sniper.transform).transform);
        var model = Make("SniperModel", Make("SniperRig", sniper.transform).transform);
        // The Animator is on the same object as SniperBody, and Engine only sends OnAnimatorMove
        // to behaviours whose object has an Animator.
        model.AddComponent<Animator>();
        model.AddComponent<SniperBody>();
        foreach (var part in new[] { "SniperBody", "SniperHand", "SniperMk12" }) Make(part, model.transform);
        control.fireSound = Clip("SniperShot");
        control.reloadingSound = Clip("SniperReload");
        control.startSound = Clip("SniperStart");
        control.bullets = canvas.GetChild(3);
        control.totallEnemiesText = Make<Text>("TotalEnemies", canvas.GetChild(4));
        // The aim script and the sniper control share one Text for the kill count.
        aim.enemiesKilledText = control.killedEnemiesText = Make<Text>("KilledEnemies", canvas.GetChild(4));
        aim.aimWhite = new Texture2D(64, 64);
        aim.aimRed = new Texture2D(64, 64);
        aim.speedToRotate = 500;

        // The hostage and its three WayPoint-tagged boxes sit at y = -50, at x = 0, 20, 40 and 60.
        var hostage = Box("Hostage", null, "Hostage", new Vector3(0, -50, 0), new Vector3(1, 2, 1));
        hostage.AddComponent<Animator>();
        hostage.AddComponent<Rigidbody>();
        var waypoints = Make("HostageWaypoints").transform;
        for (int i = 0; i < 3; i++) Box("HostageWaypoint" + i, waypoints, "WayPoint", new Vector3(20 * (i + 1), -50, 0), new Vector3(2, 2, 2));
        hostage.AddComponent<Hostage>().waypoints = waypoints;

        // Group g+1 holds enemies[g] enemies: Group15 has 7, and the fifteen groups hold 50 in
        // all.
        int[] enemies = { 1, 2, 3, 4, 5, 1, 2, 3, 4, 3, 3, 3, 4, 5, 7 };
        var levels = Make("Levels").transform;
        control.level = levels;
        for (int g = 0; g < enemies.Length; g++)
        {
            // The groups start inactive and are numbered from 1.
            var group = Make("Group" + (g + 1), levels, false).transform;
            for (int k = 0; k < enemies[g]; k++)
            {
                // Both numbers in the id count from 1, so the third enemy of the second group is
                // Enemy2_3.
                string id = (g + 1) + "_" + (k + 1);
                // Enemy k of each group stands at x = 10·k, with y = -100 keeping it out of the
                // sniper's view.
                var at = new Vector3(10 * k, -100, 0);
                var enemy = Box("Enemy" + id, group, "Enemy", at, new Vector3(1, 2, 1));
                enemy.AddComponent<Animator>();
                enemy.AddComponent<AudioSource>();
                var controller = enemy.AddComponent<EnemyControler>();
                controller.patroling = true;
                controller.hostage = hostage.transform;
                controller.muzzlePosition = Make("Muzzle" + id, enemy.transform).transform;
                // The waypoint holder is a sibling of the enemy under the group, not its child.
                controller.waypoints = Make("Waypoints" + id, group).transform;
                // Each enemy gets two Trigger boxes 10 and 20 units ahead along z; Enemy2_3 at
                // (20, -100, 0), for example, gets boxes at z = 10 and z = 20.
                for (int w = 0; w < 2; w++)
                    Box("Waypoint" + id + "_" + w, controller.waypoints, "Trigger", at + new Vector3(0, 0, 10 * (w + 1)), new Vector3(2, 2, 2));
            }
        }
    }
}
