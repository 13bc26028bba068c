/*
 * Builds the upgrade side of scene 0 and answers its test commands. Each preview path gets a blank
 * draggable prefab, and the same paths go to a disabled preview camera; then come the audio
 * object, the hidden bottom bar, four upgrade windows sharing one UpgradeWin array, and the chest
 * and daily mission windows, stored on the UIManager. Handled commands change data or time and
 * step a frame.
 */
using System.Diagnostics;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Scene 0's upgrade and chest windows, the 3D preview camera, the audio, and the blank preview
/// prefabs UI3DLoader loads.
/// </summary>
public static partial class Scenes
{
    static readonly string[] previews = { "UI3D/Player0", "UI3D/Skate0", "UI3D/UAV", "UI3D/SuperPower", "UI3D/Upgrade", "UI3D/UIUpdate" };

    static void RegisterUpgradePrefabs()
    {
        foreach (string p in previews)
        {
            // Substring(5) drops the "UI3D/" prefix, so "UI3D/Skate0" makes a prefab named Skate0
            // registered under its full path; its layer matches the preview camera's culling mask.
            GameObject preview = Prefab(p.Substring(5), typeof(DragRotation));
            preview.layer = PreviewLayer;
            Engine.RegisterPrefab(p, preview);
        }
    }

    static GameObject Button(string name, GameObject parent)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<ButtonClick>();
        return go;
    }

    /// <summary>
    /// Builds one upgrade window: the view Win returns, its controller W stored at wins[i], its two
    /// buttons and the shared bottom bar; Fill runs last so it only makes children for fields still
    /// unset.
    /// </summary>
    static void UpgradeWindow<W, V>(string name, Transform root, BottomItemSign bar, UpgradeWin[] wins, int i) where W : UpgradeWin where V : UpgradeView
    {
        V v = Win<V>(root.gameObject, name);
        wins[i] = v.gameObject.AddComponent<W>();
        v.bottomBar = bar;
        v.upgradeBt = Button("upgradeBt", v.gameObject);
        v.backBt = Button("backBt", v.gameObject);
        if (v is CharacterView cv)
        {
            // The bar is inactive, so includeInactive true is needed to find the items; their
            // hierarchy order (character, skate, super power, UAV) matches the wins indices 0 to
            // 3.
            cv.barItems = System.Array.ConvertAll(bar.GetComponentsInChildren<BottomItem>(true), b => b.gameObject);
            cv.barWins = wins;
        }
        Fill(v);
    }

    public static void BuildUpgradeWindows(UIManager ui, Transform uiRoot)
    {
        GameObject cam = Make("UI3DLoader");
        Camera objCam = cam.AddComponent<Camera>();
        // Camera and UICamera start disabled; UpgradeLook lists previews only while this camera is
        // enabled.
        objCam.enabled = false;
        objCam.cullingMask = 1 << PreviewLayer;
        cam.AddComponent<UICamera>().enabled = false;
        UI3DLoader loader = cam.AddComponent<UI3DLoader>();
        loader.playerPrefabPath = new[] { previews[0] };
        loader.skatePrefabPath = new[] { previews[1] };
        loader.uavPrefabPath = previews[2];
        loader.superPowerPath = previews[3];
        loader.characterUpgrade = previews[4];
        loader.uiUpdatePath = previews[5];

        GameObject sound = Make("AudioManager");
        // The AudioSource goes on first, since AudioManager plays its clips through the object's
        // audio source.
        sound.AddComponent<AudioSource>();
        AudioManager audio = sound.AddComponent<AudioManager>();
        audio.buttonClip = new AudioClip("click", 0.2f);
        audio.shootClip = new AudioClip("shoot", 0.5f);

        GameObject barGo = Make("bottomBar", uiRoot);
        barGo.SetActive(false);
        BottomItemSign bar = barGo.AddComponent<BottomItemSign>();
        // A set length of 4 makes Fill create one UISprite child per slot, itemSign0 to itemSign3.
        bar.itemSign = new UISprite[4];
        Fill(bar);
        foreach (string n in new[] { "characterItem", "skateItem", "superPowerItem", "uavItem" })
        {
            Fill(Button(n, barGo).AddComponent<BottomItem>()).selectedSprite.enabled = false;
        }
        UpgradeWin[] wins = new UpgradeWin[4];
        UpgradeWindow<SkateWin, UpgradeView>("skateWin", uiRoot, bar, wins, 1);
        UpgradeWindow<SuperPowerWin, UpgradeView>("superPowerWin", uiRoot, bar, wins, 2);
        UpgradeWindow<UAVWin, UpgradeView>("uavWin", uiRoot, bar, wins, 3);
        // Built last, so every other slot of the shared wins array is already set when its view
        // takes the array.
        UpgradeWindow<CharacterWin, CharacterView>("characterWin", uiRoot, bar, wins, 0);
        ui.characterWin = (CharacterWin)wins[0];

        BoxesView bv = Win<BoxesView>(uiRoot.gameObject, "boxesWin");
        for (int i = 0; i < 3; i++)
        {
            ChestItem c = Make("chest" + (i + 1), bv.gameObject).AddComponent<ChestItem>();
            c.gameObject.AddComponent<UISprite>();
            // Equals the slot index, as BoxesView requires.
            c.chestIdx = i;
            c.timeGo = Make("timeGo", c.gameObject);
            c.timeLeftTxt = Make("timeLeftTxt", c.timeGo).AddComponent<UILabel>();
            c.timeLeftTxt.gameObject.AddComponent<CountDownLabel>();
            c.shopBt = Button("shopBt", c.gameObject);
            c.unlockBt = Button("unlockBt", c.gameObject);
            c.openBt = Button("openBt", c.gameObject);
            bv.chests[i] = Fill(c);
        }
        bv.backBt = Button("backBt", bv.gameObject);
        ui.boxesWin = bv.gameObject.AddComponent<BoxesWin>();
        // Unlock times per chest kind: 10800, 28800 and 86400 seconds.
        ui.boxesWin.unlockSeconds = new[] { 3 * 3600, 8 * 3600, 24 * 3600 };
        ui.boxesWin.chestCoins = new[] { 100, 300, 1000 };

        DailyMissionView dv = Win<DailyMissionView>(uiRoot.gameObject, "dailyMissionWin");
        dv.getBt = Button("getBt", dv.gameObject);
        dv.closeBt = Button("closeBt", dv.gameObject);
        Fill(dv);
        ui.dailyMissionWin = dv.gameObject.AddComponent<DailyMissionWin>();
        ui.dailyMissionWin.rewardCoins = 200;
    }

    /// <summary>
    /// unlocking KIND SECONDS (that chest kind's countdown ends then) | unlocktime SECONDS (of the
    /// unlock button) | collected N (daily mission patches) | turn NAME DX (a drag on a 3D preview)
    /// | sleep SECONDS (real time passes while frames run; the countdowns read the clock).
    /// </summary>
    static string UpgradeCommand(string[] w)
    {
        PlayerData d = PlayerDataManager.instance.playerData;
        // The last word as a number, read with the invariant culture; 0 for a one-word command.
        // For "unlocking 1 60", n is 60 and kind 1's countdown ends a minute from now.
        float n = w.Length > 1 ? float.Parse(w[w.Length - 1], CultureInfo.InvariantCulture) : 0;
        switch (w[0])
        {
            case "unlocking":
                d.chestOpenTick[int.Parse(w[1])] = System.DateTime.Now.AddSeconds(n).Ticks;
                break;
            case "unlocktime":
                // Casting truncates, so "unlocktime 2.9" gives every kind 2 seconds.
                UIManager.instance.boxesWin.unlockSeconds = new[] { (int)n, (int)n, (int)n };
                break;
            case "collected":
                DailyMissionWin.CheckDailyMission();
                d.missionHaveNum = (int)n;
                break;
            case "turn":
                UICamera.Drag(Host.Find(w[1]), new Vector2(n, 0));
                break;
            case "sleep":
                Stopwatch sw = Stopwatch.StartNew();
                // Sleeps 30 ms and steps a frame per pass until n seconds of real time have
                // passed, so clock-driven countdowns advance.
                while (sw.Elapsed.TotalSeconds < n)
                {
                    System.Threading.Thread.Sleep(30);
                    Engine.Step(Host.Frame);
                }
                break;
            default:
                // Unknown commands return null so Command tries RunCommand next; handled ones step
                // one more frame and return an empty string.
                return null;
        }
        Engine.Step(Host.Frame);
        return "";
    }

    static string UpgradeLook()
    {
        string s = "";
        UI3DLoader l = UI3DLoader.instance;
        if (l && l.camera.enabled)
        {
            s += "preview:";
            foreach (Transform t in l.transform)
            {
                if (t.gameObject.activeSelf)
                {
                    // Each active preview's name with its Y rotation rounded to whole degrees,
                    // such as "Skate0 (turned 90)".
                    s += string.Format(CultureInfo.InvariantCulture, " {0} (turned {1:0})", t.name, t.eulerAngles.y);
                }
            }
            s += "\n";
        }
        GameObject bar = Host.Find("bottomBar");
        if (bar)
        {
            s += "bottom bar:";
            foreach (UISprite sign in bar.GetComponent<BottomItemSign>().itemSign)
            {
                s += " " + sign.name + (sign.enabled ? " on" : " off");
            }
            s += "\n";
        }
        return s;
    }
}
