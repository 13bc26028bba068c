/*
 * Builds scene 0 in code and handles its text commands and report. RegisterMenuPrefabs, run inside
 * Engine.Build, registers the two data controllers under their resource paths and creates the star
 * and digit prefabs that BuildMenu later gives to the level map, so it must run before BuildMenu.
 * BuildMenu creates the main and UI cameras, a UI root whose windows Win creates inactive, and a
 * map of nine clickable levels. MenuCommand edits saved player data or returns to the menu,
 * returning null for words it does not handle. MenuLook reports map state by scanning
 * Engine.Objects.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Scene 0, the menu: the data controllers, the cameras, the UI root with its windows and the
/// level map of nine levels.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Sets the number of LevelOne objects built, the length of LevelTen's Ten array and the
    /// totalLevels value given to LevelShow.
    /// </summary>
    public const int MapLevels = 9;
    static GameObject starPrefab;
    /// <summary>
    /// Ten digit prefabs; the prefab at index i is named "num" + i, and MenuLook reads the digit
    /// back from that name.
    /// </summary>
    static GameObject[] numPrefabs;

    static void RegisterMenuPrefabs()
    {
        Engine.Build(() =>
        {
            Engine.RegisterPrefab("Controller/CSVData", Prefab("CSVData", typeof(CSVData)));
            Engine.RegisterPrefab("Controller/PlayerData", Prefab("PlayerData", typeof(PlayerDataManager)));
            starPrefab = Prefab("star");
            numPrefabs = new GameObject[10];
            for (int i = 0; i < 10; i++)
            {
                numPrefabs[i] = Prefab("num" + i);
            }
        });
    }

    public static void BuildMenu()
    {
        Make("GameScene").AddComponent<GameScene>();
        GameObject camGo = Make("Main Camera");
        camGo.tag = "MainCamera";
        Camera cam = camGo.AddComponent<Camera>();
        // The main camera renders every layer except the UI layer, because ~(1 << UILayer) clears
        // only that bit.
        cam.cullingMask = ~(1 << UILayer);
        camGo.AddComponent<UICamera>();
        // UIScene keeps this camera, and MenuLook reports its z as the map camera's position.
        Make("UIScene").AddComponent<UIScene>().sceneMainCamera = cam;

        GameObject root = Make("UI Root");
        MakeUICamera(root);
        UIManager ui = root.AddComponent<UIManager>();
        ui.tipLabel = Make("tip", root).AddComponent<UILabel>();
        // The tip starts hidden; MenuLook reports it only while it is active.
        ui.tipLabel.gameObject.SetActive(false);
        Make("TutorialBox", root).AddComponent<TutorialBox>();

        ui.mainWin = Win<MainWin>(root, "mainWin");
        GameObject main = ui.mainWin.gameObject;
        MainWinView mv = main.AddComponent<MainWinView>();
        // The countdown label sits under a "sale" object inside the main window.
        GameObject cd = Make("countDown", Make("sale", main));
        cd.AddComponent<UILabel>();
        mv.countDown = cd.AddComponent<CountDownLabel>();
        mv.boxItem = Make("boxItem", main);
        mv.boxItem.AddComponent<UISprite>().spriteName = "box";
        mv.boxItem.SetActive(false);
        // Three empty slots are created before Fill(mv) runs on the view.
        mv.redSign = new UISprite[3];
        Fill(mv);
        Fill(Make("coinGem", main).AddComponent<CoinGemUpdate>());

        ui.missionWin = Win<MissionWin>(root, "missionWin");
        Fill(ui.missionWin.gameObject.AddComponent<MissionView>());
        ui.infoWin = Win<InfoWin>(root, "infoWin");
        Fill(ui.infoWin.gameObject.AddComponent<InfoWinView>());
        ui.dialogWin = Fill(Win<DialogWin>(root, "dialogWin"));
        // The settings window has a "settingClose" button and an "info" button that opens infoWin.
        ui.settingWin = Plain<PlainWin>(root, "settingWin", "settingClose", "info", ui.infoWin);
        ui.dialyRewardWin = Plain<PlainWin>(root, "dialyRewardWin", "dailyClose", null, null);
        ui.saleWin = Plain<PlainWin>(root, "saleWin", "saleClose", null, null);
        ui.shopWin = Shop(root);
        // The play window has no close button; its "play" button opens the main window.
        ui.playWin = Plain<PlainWin>(root, "playWin", null, "play", ui.mainWin);
        BuildUpgradeWindows(ui, root.transform);

        GameObject map = Make("LevelMap");
        LevelShow show = map.AddComponent<LevelShow>();
        show.totalLevels = MapLevels;
        show.starPrefab = starPrefab;
        show.numPrefab = numPrefabs;
        // MenuLook reports a selection only while this object's parent has a LevelOne.
        show.selectParticles = Make("selectParticles", map).transform;
        LevelTen ten = Make("LevelTen", map).AddComponent<LevelTen>();
        show.levelTens = new[] { ten };
        ten.Ten = new LevelOne[MapLevels];
        for (int i = 0; i < MapLevels; i++)
        {
            LevelOne one = Make("LevelOne" + (i + 1), ten.gameObject).AddComponent<LevelOne>();
            // Levels are 4 units apart along z: level 1 at z 0, level 9 at z 32.
            one.transform.localPosition = new Vector3(0, 0, i * 4);
            // The level's plate is its click target, so a locked level, whose plate is off, can't be clicked.
            one.bg = Make("level" + (i + 1), one.gameObject);
            one.bg.AddComponent<LevelClick>();
            one.suo = Make("suo", one.gameObject);
            ten.Ten[i] = one;
        }
        map.AddComponent<MoveCamera>();
        Layer(root, UILayer);
    }

    static T Win<T>(GameObject root, string name) where T : Component
    {
        GameObject go = Make(name, root);
        // Every window is deactivated as soon as it is created, so all of them start hidden.
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    static T Plain<T>(GameObject root, string name, string close, string open, WindowBase openWin) where T : PlainWin
    {
        T w = Win<T>(root, name);
        // A null name leaves that button unset; openWin is assigned only together with an open
        // button.
        if (close != null)
        {
            w.closeBt = Make(close, w.gameObject);
        }
        if (open != null)
        {
            w.openBt = Make(open, w.gameObject);
            w.openWin = openWin;
        }
        return w;
    }

    /// <summary>
    /// The shop with its start items' art and their prices in coins, in shopStartItems' order.
    /// </summary>
    static ShopWin Shop(GameObject root)
    {
        ShopWin w = Plain<ShopWin>(root, "shopWin", "shopClose", null, null);
        // Art and prices share an index: buyBt0 shows the first art and costs 400, buyBt3 shows
        // the last art and costs 500.
        string[] art = { "daoJu_cheng er", "daoJu_fuHuo", "daoJu_500", "daoJu_1000" };
        for (int i = 0; i < art.Length; i++)
        {
            w.buyBt[i] = Button("buyBt" + i, w.gameObject);
            w.buyBt[i].AddComponent<UISprite>().spriteName = art[i];
            w.priceTxt[i] = Make("priceTxt" + i, w.buyBt[i]).AddComponent<UILabel>();
            w.numTxt[i] = Make("numTxt" + i, w.buyBt[i]).AddComponent<UILabel>();
        }
        w.prices = new[] { 400, 600, 300, 500 };
        return w;
    }

    /// <summary>
    /// set coins N | set gems N | set star LEVEL N | set chest KIND N | set daily DAY |
    /// set enter HOURS (the first enter that long ago) | menu (back to the menu scene, as after a run)
    /// </summary>
    static string MenuCommand(string[] w)
    {
        // "menu" is checked before the data manager is looked up, so it works even when no player
        // data exists.
        if (w[0] == "menu")
        {
            Host.Menu();
            return "";
        }
        PlayerDataManager pdm = PlayerDataManager.instance;
        // A null reply means this handler does not handle the words, so the unknown-command reply
        // can follow.
        if (w[0] != "set" || w.Length < 3 || pdm == null)
        {
            return null;
        }
        PlayerData pd = pdm.playerData;
        // The last word is parsed as a double so "set enter 1.5" keeps its fraction; the other
        // settings truncate it, so 2.9 becomes 2 and -3.7 becomes -3.
        double hours = double.Parse(w[w.Length - 1], CultureInfo.InvariantCulture);
        int n = (int)hours;
        switch (w[1])
        {
            case "coins":
                pdm.CoinNum = n;
                break;
            case "gems":
                pdm.GemNum = n;
                break;
            case "star":
                // LEVEL counts from 1: "set star 3 2" writes levelStar[2] = 2 and raises nextLevel
                // to at least 4.
                int level = int.Parse(w[2]);
                pd.levelStar[level - 1] = n;
                if (n > 0)
                {
                    // Setting zero stars leaves nextLevel unchanged; setting stars never lowers
                    // it.
                    pd.nextLevel = Mathf.Max(pd.nextLevel, level + 1);
                }
                break;
            case "chest":
                // KIND is used directly as the index into chestNum.
                pd.chestNum[int.Parse(w[2])] = n;
                break;
            case "daily":
                pd.shouldShowDaily = true;
                AndroidController.loginDay = n;
                break;
            case "enter":
                // "set enter 2" sets enterTick to two hours before the current local time.
                pd.enterTick = DateTime.Now.AddHours(-hours).Ticks;
                break;
            default:
                return null;
        }
        return "";
    }

    /// <summary>
    /// What the windows don't show: the map camera, each level's lock, digits and stars, the
    /// selected level, the tip; out of the menu, the mode and level it started.
    /// </summary>
    static string MenuLook()
    {
        // Outside the menu only this one line is reported.
        if (Application.loadedLevel != 0)
        {
            return "started mode " + (int)GlobalData.startGameMode + " (" + GlobalData.startGameMode + "), level " + GlobalData.SelectedLevelIndex + "\n";
        }
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat(CultureInfo.InvariantCulture, "map camera z {0:0.00}", UIScene.instance.sceneMainCamera.transform.position.z);
        foreach (GameObject go in Engine.Objects)
        {
            LevelOne one = go.GetComponent<LevelOne>();
            // This check comes before the LevelOne filter, because selectParticles has no LevelOne
            // of its own.
            if (go.name == "selectParticles" && go.transform.parent.GetComponent<LevelOne>() != null)
            {
                sb.Append(", select on " + go.transform.parent.name);
            }
            if (one == null)
            {
                continue;
            }
            // A level counts as open when its plate is active, which is the same rule that makes
            // it clickable.
            sb.Append("\n" + go.name + (one.bg.activeSelf ? " open" : " locked"));
            int stars = 0;
            foreach (Transform c in go.transform)
            {
                if (c.name.StartsWith("num"))
                {
                    // The character after "num" is the digit: "num7" gives "7", and it still does
                    // when a suffix such as "(Clone)" follows.
                    sb.Append(" digit " + c.name.Substring(3, 1));
                }
                // Stars are counted by name prefix, whether or not they are active.
                stars += c.name.StartsWith("star") ? 1 : 0;
            }
            sb.Append(" stars " + stars);
        }
        if (UIManager.instance.tipLabel.gameObject.activeInHierarchy)
        {
            sb.Append("\ntip \"" + UIManager.instance.tipLabel.text + "\"");
        }
        return sb.Append("\n").ToString();
    }
}
