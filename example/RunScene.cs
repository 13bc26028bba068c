/*
 * Builds scene 1 in code. RegisterRunPrefabs, run inside Engine.Build, fills the static prefab
 * arrays: itemPrefabs, indexed by ItemName and filled through Item, and the patch, boost, shoot
 * and building models. BuildRun later gives these arrays to GameItemManager and
 * BuildingController, so registration must come first. BuildRun creates the player with generated
 * animation clips, the drone, the camera, the managers, the special modes and the HUD and windows,
 * and calls BuildDrone once the HUD view is filled. RunCommand starts games by replaying menu
 * clicks through Host.Command; RunLook reports player, score, mission and nearby obstacles, then
 * the drone and mode reports.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Scene 1, the game: the player with its clips, the drone, the camera, the managers with their
/// item prefabs, and the HUD with its windows.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Has one slot per ItemName value below MaxItem; slots never filled stay null and are skipped
    /// when prefabs are made.
    /// </summary>
    static UnityEngine.Object[] itemPrefabs;
    static GameObject[] patchPrefabs, boostPrefabs, shootPrefabs, buildingPrefabs;
    static GameObject tutorialPrefab;

    /// <summary>
    /// An item prefab in its pool slot, with a trigger box as tall as the player's jump.
    /// </summary>
    static T Item<T>(ItemName slot, bool box = true) where T : GameItem
    {
        // The object is named after its slot, so Car3 gives "Car3", and RunLook prints pooled
        // copies under that name once "(Clone)" is removed.
        GameObject go = new GameObject(slot.ToString());
        T item = go.AddComponent<T>();
        item.itemName = slot;
        if (box)
        {
            // The box is centred at y 2 with height 4, so it spans y 0 to 4; it is 1.8 wide and 1
            // deep.
            Box(go, new Vector3(0, 2, 0), new Vector3(1.8f, 4, 1));
        }
        itemPrefabs[(int)slot] = go;
        return item;
    }

    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size)
    {
        BoxCollider b = go.AddComponent<BoxCollider>();
        b.center = center;
        b.size = size;
        // Every box made here is a trigger, so items are detected through overlap rather than
        // blocking movement.
        b.isTrigger = true;
        return b;
    }

    static Coin CoinAt(Transform parent, float z, float y)
    {
        GameObject go = Make("coin", parent);
        // y and z are local to the parent, so the coins move with the car or line that holds them.
        go.transform.localPosition = new Vector3(0, y, z);
        Coin c = go.AddComponent<Coin>();
        c.isPickUp = true;
        Box(go, Vector3.zero, Vector3.one);
        return c;
    }

    /// <summary>
    /// Model prefabs: a renderer and the script that spins or lights them; a null name leaves its
    /// slot empty.
    /// </summary>
    static GameObject[] Models(Type script, params string[] names)
    {
        // A null name becomes a null entry, so later names keep their index positions, as with the
        // two empty building slots.
        return Array.ConvertAll(names, n => n == null ? null : Prefab(n, typeof(Renderer), script));
    }

    static void RegisterRunPrefabs()
    {
        Engine.Build(() =>
        {
            itemPrefabs = new UnityEngine.Object[(int)ItemName.MaxItem];
            foreach (ItemName car in new[] { ItemName.Bus1, ItemName.Car1, ItemName.Car2, ItemName.Car3, ItemName.Missile })
            {
                GameItem item = Item<GameItem>(car);
                // The bus gets overHeight 0; the other cars and the missile get 1.2.
                item.overHeight = car == ItemName.Bus1 ? 0 : 1.2f;
                Fill(item.gameObject.AddComponent<CarMove>());
            }
            GameObject car3 = (GameObject)itemPrefabs[(int)ItemName.Car3];
            CarWithCoin cwc = car3.AddComponent<CarWithCoin>();
            cwc.coins = Make("coins", car3);
            for (int i = 0; i < 3; i++)
            {
                // Three coins at local z -2, 0 and 2, lifted to y 2.5 above the car.
                CoinAt(cwc.coins.transform, i * 2 - 2, 2.5f);
            }
            // The coin line itself has no box, so only its ten coins, at z 0 to 18 in steps of 2,
            // act as triggers.
            GameObject line = Item<GameItem>(ItemName.CoinLine, false).gameObject;
            line.AddComponent<CoinLine>();
            for (int i = 0; i < 10; i++)
            {
                CoinAt(line.transform, i * 2, 0);
            }
            Item<BoostItem>(ItemName.Boost).isPickUp = true;
            Item<GameItem>(ItemName.TiaoLou_JingJieXian1);
            Item<GameItem>(ItemName.TiaoLou_JingJieXian2);
            Item<GameItem>(ItemName.TiaoLou_GangGin);
            Coin pooled = Item<Coin>(ItemName.CoinPool);
            pooled.isPickUp = true;
            Item<GameItem>(ItemName.Barrier).overHeight = 1;
            Item<GameItem>(ItemName.HighBarrier).underPass = true;
            Item<GameItem>(ItemName.Block);
            Item<PatchItem>(ItemName.Patch).isPickUp = true;
            ShootItem shoot = Item<ShootItem>(ItemName.ShootTarget);
            shoot.canBeShoot = true;
            Fill(shoot.gameObject.AddComponent<ShootTarget>());
            GameObject ramp = Item<GameItem>(ItemName.Ramp, false).gameObject;
            GameObject ready = Make("ready", ramp);
            ready.AddComponent<TriggerReadyToJump>();
            // The "ready" box covers y 0 to 1 at the start of the ramp; the "trick" box spans y 3
            // to 6 and z 2 to 6, above and ahead of it.
            Box(ready, new Vector3(0, 0.5f, 0), new Vector3(1.8f, 1, 1));
            GameObject trick = Make("trick", ramp);
            trick.AddComponent<TrickTrigger>();
            Box(trick, new Vector3(0, 4.5f, 4), new Vector3(1.8f, 3, 4));
            // The loop relies on StartItem1 to StartItem4 being consecutive enum values.
            for (ItemName s = ItemName.StartItem1; s <= ItemName.StartItem4; s++)
            {
                Item<GameItem>(s, false);
            }
            foreach (UnityEngine.Object o in itemPrefabs)
            {
                if (o != null)
                {
                    // Runs after every slot is complete, including the coins added to Car3 after
                    // Item created it.
                    Engine.MakePrefab((GameObject)o);
                }
            }
            patchPrefabs = Array.ConvertAll(GlobalDefine.FivePatchName, n => Prefab(n));
            boostPrefabs = Models(typeof(Rotation), "magnet", "doubleScore", "superPower", "doubleJump");
            shootPrefabs = Models(typeof(RotationX), "target1", "target2", "target3");
            // The array is indexed by BuildingType, which lets Slope pick the City and CityOnSlope
            // models below.
            buildingPrefabs = Models(typeof(SetLightmap), "cityBuilding", "city", "cityOnSlope", "bridge", null, null);
            Slope(buildingPrefabs[(int)BuildingType.City], true);
            Slope(buildingPrefabs[(int)BuildingType.CityOnSlope], false);
            Engine.RegisterPrefab("Model/Box_Silver", new GameObject("Box_Silver"));
            Engine.RegisterPrefab("Model/Box_Gold", new GameObject("Box_Gold"));
            Engine.RegisterPrefab("Model/Box_Black", new GameObject("Box_Black"));
            tutorialPrefab = TutorialPrefab();
        });
    }

    static AnimationClip Clip(Animation anim, string name, float length, bool loop = false)
    {
        AnimationClip c = new AnimationClip(name, length, loop);
        anim.AddClip(c, name);
        return c;
    }

    public static void BuildRun()
    {
        Make("GameScene").AddComponent<GameScene>();
        Make("GameController").AddComponent<GameController>();

        GameObject player = Make("Player");
        player.tag = "Player";
        BoxCollider body = player.AddComponent<BoxCollider>();
        body.center = new Vector3(0, 1, 0);
        body.size = new Vector3(0.8f, 2, 0.8f);
        PlayerController pc = player.AddComponent<PlayerController>();
        player.AddComponent<PlayerState>();
        PlayerAnimation pa = player.AddComponent<PlayerAnimation>();
        pc.modelTransform = Make("model", player).transform;
        pc.coinTarget = Make("coinTarget", player).transform;
        pc.coinTarget.localPosition = new Vector3(0, 1, 0);
        Animation anim = pc.modelTransform.gameObject.AddComponent<Animation>();
        PlayerAnimationData d = new PlayerAnimationData();
        foreach (FieldInfo f in typeof(PlayerAnimationData).GetFields())
        {
            if (f.FieldType == typeof(AnimationClip))
            {
                // One clip is made per AnimationClip field and named after it: idle1 is 1 s and
                // loops, fall and sprint loop at 0.6 s, and all the others play once for 0.6 s.
                f.SetValue(d, Clip(anim, f.Name, f.Name == "idle1" ? 1 : 0.6f, f.Name == "idle1" || f.Name == "fall" || f.Name == "sprint"));
            }
        }
        d.jump = new[] { Clip(anim, "jump1", 0.8f), Clip(anim, "jump2", 0.8f) };
        d.trickAnimation = new[] { Clip(anim, "trick1", 1), Clip(anim, "trick2", 1) };
        // The jump runs 24 frames, reaching its top at frame 12 and landing at frame 24.
        d.jumpData = new JumpData { totalFrames = 24, startUpFrame = 0, topMostFrame = 12, OnGroundFrame = 24 };
        d.squatData = new DownData { totalFrames = 18, downStartFrame = 2, downEndFrame = 16 };
        // Skating and hovering share the same clip data.
        pa.skateAnimationData = pa.hoverAnimationData = d;

        GameObject petGo = Make("Pet");
        pc.pet = petGo.AddComponent<Pet>();
        pc.pet.laser = Make("laser", petGo).AddComponent<Laser>();

        GameObject camGo = Make("Main Camera");
        camGo.tag = "MainCamera";
        camGo.AddComponent<Camera>().farClipPlane = 150;
        // The speed effect on the camera starts hidden.
        Fill(camGo.AddComponent<CameraController>()).speedEffect.SetActive(false);
        camGo.AddComponent<CameraData>();
        GameObject audio = Make("Audio");
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioManager>();

        GameObject managers = Make("Managers");
        managers.AddComponent<SceneManager>();
        GameItemManager gim = managers.AddComponent<GameItemManager>();
        gim.itemPrefabs = itemPrefabs;
        gim.ItemPoolsSize = new int[itemPrefabs.Length];
        for (int i = 0; i < itemPrefabs.Length; i++)
        {
            // Start items get a pool of 1, CoinLine and CoinPool get 14, and everything else gets
            // 6; BuildDrone later raises CoinPool to 21.
            gim.ItemPoolsSize[i] = i >= (int)ItemName.StartItem1 ? 1 : i == (int)ItemName.CoinLine || i == (int)ItemName.CoinPool ? 14 : 6;
        }
        gim.patchPrefab = patchPrefabs;
        gim.boostPrefab = boostPrefabs;
        gim.shootItemPrefab = shootPrefabs;
        gim.boom = Make("boom", managers);
        managers.AddComponent<DataManager>();
        ReadingModeHelper helper = managers.AddComponent<ReadingModeHelper>();
        // One pair per ItemName value, mapping each value to its own name.
        helper.pairs = Array.ConvertAll((ItemName[])Enum.GetValues(typeof(ItemName)), n => new Pair { item = n, name = n.ToString() });
        managers.AddComponent<BuildingController>().buildingPrefabs = buildingPrefabs;
        SceneObjectsManager som = Fill(managers.AddComponent<SceneObjectsManager>());
        som.bgStar.SetActive(false);
        som.bigStar.SetActive(false);
        som.target.gameObject.SetActive(false);
        gim.boom.SetActive(false);
        som.boom.SetActive(false);
        // The modes are built after the managers, and before the UI.
        BuildModes();

        GameObject root = Make("UI Root");
        MakeUICamera(root);
        UIManager ui = root.AddComponent<UIManager>();
        ui.tipLabel = Make("tip", root).AddComponent<UILabel>();
        ui.tipLabel.gameObject.SetActive(false);
        ui.runningTutorialPrefab = tutorialPrefab;
        ui.cameraFade = Make("fade", root).AddComponent<CameraFade>();
        ui.cameraFade.fadeTexture = ui.cameraFade.gameObject.AddComponent<UITexture>();

        ui.gameWin = Win<GameWin>(root, "gameWin");
        GameObject hud = ui.gameWin.gameObject;
        GameWinView v = hud.AddComponent<GameWinView>();
        v.missionObj = Make("missionObj", hud);
        v.missionPanel = Make("missionPanel", hud);
        v.startPropRoot = Make("startPropRoot", hud);
        v.AllStarsCollected = Make("AllStarsCollected", hud);
        v.progressObj = Make("progressObj", hud);
        v.collectItem = Make("collectItem", hud);
        v.itemNeedIcon = Make("itemNeedIcon", v.collectItem).AddComponent<UISprite>();
        v.itemNeedLabel = Make("itemNeedLabel", v.collectItem).AddComponent<UILabel>();
        v.itemNumLabel = Make("itemNumLabel", v.collectItem).AddComponent<UILabel>();
        v.progressBar = Make("progressBar", v.progressObj).AddComponent<ProgressBar>();
        v.boxSprite = Make("boxSprite", v.AllStarsCollected).AddComponent<UISprite>();
        // Three mission rows, each with a label, a state sprite and a progress star.
        for (int i = 0; i < 3; i++)
        {
            v.contents[i] = Make("mission" + i, v.missionObj).AddComponent<UILabel>();
            v.missionStates[i] = Make("state" + i, v.missionPanel).AddComponent<UISprite>();
            v.progressStars[i] = Make("star" + i, v.progressObj);
            v.progressStars[i].AddComponent<UISprite>().spriteName = "star";
        }
        for (int i = 0; i < 4; i++)
        {
            v.startPropBt[i] = Make("startPropBt" + i, v.startPropRoot);
            v.propTex[i] = Make("prop" + i, v.startPropBt[i]).AddComponent<UISprite>();
            // The four start-prop buttons start hidden.
            v.startPropBt[i].SetActive(false);
        }
        Fill(v);
        foreach (BoostCD cd in v.boostCDArray)
        {
            Fill(cd);
        }
        // The chained assignment disables the bullet cooldown sprite, its text and the no-ammo
        // indicator in one statement.
        Fill(v.bulletCD).cdSprite.enabled = v.bulletCD.text.enabled = v.noAmmo.enabled = false;
        // Needs the filled view and the item manager; it adds the shoot tutorial and resizes the
        // coin pool.
        BuildDrone(v, gim);
        v.progressBar.bar = v.progressBar.gameObject.AddComponent<UISprite>();

        ui.pauseWin = Fill(Win<PauseWin>(root, "pauseWin"));
        ui.saveMeWin = Fill(Win<SaveMeWin>(root, "saveMeWin"));
        ui.resultWin = Fill(Win<ResultWin>(root, "resultWin"));
        ui.openBoxWin = Fill(Win<OpenBoxWin>(root, "openBoxWin"));
        ui.dialogWin = Fill(Win<DialogWin>(root, "dialogWin"));
        ui.shopWin = Shop(root);
        Layer(root, UILayer);
    }

    /// <summary>
    /// play LEVEL and endless go back to the menu and click there as a player would: the level on
    /// the map, then the mission window's Play; the main window's endless button.
    /// </summary>
    static string RunCommand(string[] words)
    {
        // Both commands return to the menu first, so they work from any scene.
        if (words[0] == "play" || words[0] == "endless")
        {
            Host.Menu();
            // "play 3" clicks "level3", one of the plate names BuildMenu gives levels 1 to 9.
            string refused = Host.Command(words[0] == "play" ? "click level" + words[1] : "click endlessMode");
            // Play is clicked only when the level click succeeded; endless mode needs no second
            // click.
            if (words[0] == "play" && refused == "")
            {
                Host.Command("click playBt");
            }
            Engine.Run(0.1f);
            // The reply is the first click's error, or empty on success.
            return refused;
        }
        // Any other word goes to ModesCommand, which returns null unless the word is "tilt".
        return ModesCommand(words);
    }

    static string RunLook()
    {
        GameController gc = GameController.instance;
        // Returns nothing outside scene 1 or while no GameController exists.
        if (Application.loadedLevel != 1 || gc == null)
        {
            return "";
        }
        PlayerController pc = gc.playerController;
        PlayerState ps = gc.playerState;
        Vector3 p = gc.player.position;
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat(CultureInfo.InvariantCulture, "player z {0:0.0} lane {1} y {2:0.0}{3} speed {4} {5}\n", p.z, pc.lane, p.y,
            pc.isSquat ? " squat" : "", pc.gameSpeed, gc.hasStart ? "running" : "stopped");
        sb.AppendFormat("coins {0} score {1} x{2} jumps {3} jumpOvers {4} tricks {5} patches {6}\n",
            ps.coin, ps.score, ps.multiply, ps.jumpCnt, ps.jumpOverCnt, ps.trickCnt, ps.currentMissionPatch);
        // The mission line appears only outside endless mode with three missions; levelStar uses
        // SelectedLevelIndex - 1, because level numbers start at 1.
        if (GlobalData.startGameMode != GameMode.EndlessMode && gc.gameMissions != null && gc.gameMissions.Length == 3)
        {
            sb.AppendFormat(CultureInfo.InvariantCulture, "level {0} stars {1} progress {2:0.00} saved stars {3}\n", GlobalData.SelectedLevelIndex,
                gc.GetStars(), gc.GetMissionProgress(), PlayerDataManager.instance.playerData.levelStar[GlobalData.SelectedLevelIndex - 1]);
        }
        sb.Append("ahead:");
        foreach (GameObject go in Engine.Objects)
        {
            GameItem item = go.GetComponent<GameItem>();
            float dz = go.transform.position.z - p.z;
            // Counts as an obstacle when it is any GameItem except a coin, or a slope hole lying
            // within 3 of the road's centre. The left building at x -9 puts its hole at x -2, so
            // that hole is listed; the right building's hole at x 16 is not.
            bool part = item != null ? !(item is Coin) : go.GetComponent<SlopeFailed>() != null && Mathf.Abs(go.transform.position.x) < 3;
            // Only active objects with a box from 1 behind the player to 30 ahead are listed.
            if (part && go.activeInHierarchy && dz > -1 && dz < 30 && go.GetComponent<BoxCollider>() != null)
            {
                // x is printed in lanes with an explicit sign: x -2 with laneWidth 2 prints "-1",
                // centre prints "0". dz is rounded to whole units.
                sb.AppendFormat(CultureInfo.InvariantCulture, " {0}@{1:+0;-0;0}/{2:0}", go.name.Replace("(Clone)", ""), go.transform.position.x / pc.laneWidth, dz);
                foreach (Transform model in go.transform)
                {
                    // Active children named "(Clone)" are model instances attached to the item,
                    // and are listed in brackets after it.
                    if (model.gameObject.activeSelf && model.name.EndsWith("(Clone)"))
                    {
                        sb.Append("[" + model.name.Replace("(Clone)", "") + "]");
                    }
                }
            }
        }
        // The drone and mode reports follow; each ends its own line.
        return sb.Append('\n').Append(DroneLook()).Append(ModesLook()).ToString();
    }
}
