using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The item patterns of Resources/Patterns, one text file each: the pattern's length on the first
/// line, then one item a line, "name x y z [extend [extend2]]", in rising z; the names are read
/// through the ReadingModeHelper on the same object.
/// </summary>
public class DataManager : MonoBehaviour
{
    public static DataManager instance;
    internal ItemPattern[] runningModes;
    internal ItemPattern[] flyModes;
    internal ItemPattern beginMode;
    internal ItemPattern shootMode;
    private ItemPattern bridge;
    private ItemPattern buildingFall;
    private ItemPattern buildingTop;
    private ReadingModeHelper helper;

    void Awake()
    {
        instance = this;
        helper = GetComponent<ReadingModeHelper>();
        runningModes = LoadAll("Run");
        flyModes = LoadAll("Fly");
        beginMode = Load(GlobalData.IsLevelOne() ? "Tutorial" : "Begin");
        shootMode = Load("Shoot");
        bridge = Load("Bridge");
        buildingFall = Load("BuildingFall");
        buildingTop = Load("BuildingTop");
    }

    ItemPattern[] LoadAll(string prefix)
    {
        List<ItemPattern> list = new List<ItemPattern>();
        for (ItemPattern p = Load(prefix + 1); p != null; p = Load(prefix + (list.Count + 1)))
        {
            list.Add(p);
        }
        return list.ToArray();
    }

    ItemPattern Load(string name)
    {
        TextAsset asset = Resources.Load("Patterns/" + name) as TextAsset;
        if (asset == null)
        {
            return null;
        }
        string[] lines = asset.text.Replace("\r", "").Split('\n');
        ItemPattern p = new ItemPattern();
        p.length = F(lines[0]);
        List<ItemInfo> items = new List<ItemInfo>();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] w = lines[i].Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (w.Length < 4)
            {
                continue;
            }
            ItemInfo info = new ItemInfo();
            info.name = helper.GetItemName(w[0]);
            info.position = new Vector3(F(w[1]), F(w[2]), F(w[3]));
            info.extend = w.Length > 4 ? F(w[4]) : 0;
            info.extend2 = w.Length > 5 ? F(w[5]) : 0;
            items.Add(info);
        }
        p.itemArray = items.ToArray();
        return p;
    }

    static float F(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The mode ids SceneManager lays out: levels up to 5 go through them in order (begin, or the
    /// shoot section on level 5, then the running patterns, with the tall building second when a
    /// mission asks for buildings); later levels and endless mode pick at random among the
    /// running patterns, the bridge, the slope and the tall building, fly levels among the fly
    /// patterns.
    /// </summary>
    public int[] GetAvailableMode()
    {
        bool fly = GlobalData.startGameMode == GameMode.FLy;
        if (!fly && GlobalData.startGameMode != GameMode.EndlessMode && GlobalData.SelectedLevelIndex <= 5)
        {
            MissionData d = CSVData.instance.missionData[GlobalData.SelectedLevelIndex - 1];
            int b = (int)GameMissionID.SuccessBuilding;
            return GlobalData.SelectedLevelIndex == 5 ? new int[] { 1002, 1, 1002, 2 }
                : d.mission1 == b || d.mission2 == b || d.mission3 == b ? new int[] { 1001, 1, 120, 2 } : new int[] { 1001, 1, 2, 3 };
        }
        ItemPattern[] patterns = fly ? flyModes : runningModes;
        int[] modes = new int[patterns.Length + (fly ? 0 : 3)];
        for (int i = 0; i < patterns.Length; i++)
        {
            modes[i] = fly ? 200 + i : i + 1;
        }
        if (!fly)
        {
            modes[patterns.Length] = 100;
            modes[patterns.Length + 1] = 110;
            modes[patterns.Length + 2] = 120;
        }
        return modes;
    }

    public ItemPattern GetBridge()
    {
        return bridge;
    }

    public ItemPattern GetBuildingFall()
    {
        return buildingFall;
    }

    public ItemPattern GetBuildingTop()
    {
        return buildingTop;
    }

    public ItemPattern GetFlyMode()
    {
        return flyModes[Random.Range(0, flyModes.Length)];
    }

    public ItemPattern GetFlyBonusMode()
    {
        return flyModes[0];
    }
}
