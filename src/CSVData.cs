/*
 * Defines the row types of the game's tables and loads them: CSVData.Awake fills one array per
 * table through Read, which maps each header cell to the row type's public field of that name by
 * reflection and converts each cell with Parse. The object survives scene loads, so the static
 * instance outlives scene 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One row of the mission table: a level.
/// </summary>
public class MissionData
{
    public int level;
    public int scene;
    public float basicSpeed;
    public int coins;
    public int chest;
    public int mission1;
    public int mission1_need;
    public int star1_number;
    public int mission2;
    public int mission2_need;
    public int star2_number;
    public int mission3;
    public int mission3_need;
    public int star3_number;
}

public class MissionDescData
{
    public int id;
    public string en;
}

public class PatchData
{
    public int id;
    public string name;
}

public class ChestData
{
    public int id;
    public int caseLevel;
}

/// <summary>
/// One row of the upgrade table: an item's price for each next level.
/// </summary>
public class UpgradeData
{
    /// <summary>
    /// One value per ';'-separated entry, so "10;20;40" gives three prices.
    /// </summary>
    public float[] price;
}

public class UAVAData
{
    public int ammo;
    public float[] upgradeAddAbilityPerLevel;
}

/// <summary>
/// The game's tables, read on Awake from the CSV files under Resources/Data: a header row of
/// field names, then one row per entry; array cells are separated by ';'.
/// </summary>
public class CSVData : MonoBehaviour
{
    public static CSVData instance;

    public MissionData[] missionData;
    public MissionDescData[] missionDescData;
    public PatchData[] patchData;
    public ChestData[] chestData;
    public UAVAData[] uavaData;
    public UpgradeData[] upgradeData;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        missionData = Read<MissionData>("Data/Mission");
        missionDescData = Read<MissionDescData>("Data/MissionDesc");
        patchData = Read<PatchData>("Data/Patch");
        chestData = Read<ChestData>("Data/Chest");
        uavaData = Read<UAVAData>("Data/UAVA");
        upgradeData = Read<UpgradeData>("Data/Upgrade");
    }

    public static T[] Read<T>(string path) where T : new()
    {
        // A missing or non-text asset logs an error and yields an empty array rather than
        // throwing.
        TextAsset asset = Resources.Load(path) as TextAsset;
        if (asset == null)
        {
            Debug.LogError("No table : " + path);
            return new T[0];
        }
        // Removing carriage returns lets files with CRLF line endings split the same as LF ones.
        string[] lines = asset.text.Replace("\r", "").Split('\n');
        // A header with no matching public field maps to null and its column is skipped.
        FieldInfo[] fields = Array.ConvertAll(lines[0].Split(','), h => typeof(T).GetField(h.Trim()));
        List<T> rows = new List<T>();
        for (int i = 1; i < lines.Length; i++)
        {
            // Blank lines, such as one after a trailing newline, make no row.
            if (lines[i].Trim().Length == 0)
            {
                continue;
            }
            string[] cells = lines[i].Split(',');
            T row = new T();
            // Bounded by both counts: a short row leaves its remaining fields at their defaults
            // and extra cells are ignored.
            for (int c = 0; c < fields.Length && c < cells.Length; c++)
            {
                if (fields[c] != null)
                {
                    fields[c].SetValue(row, Parse(fields[c].FieldType, cells[c].Trim()));
                }
            }
            rows.Add(row);
        }
        return rows.ToArray();
    }

    static object Parse(Type type, string cell)
    {
        if (type == typeof(int))
        {
            // An empty or non-numeric cell in an int or float column makes the parse throw.
            return int.Parse(cell, CultureInfo.InvariantCulture);
        }
        if (type == typeof(float))
        {
            return float.Parse(cell, CultureInfo.InvariantCulture);
        }
        if (type == typeof(float[]))
        {
            return Array.ConvertAll(cell.Split(';'), s => float.Parse(s, CultureInfo.InvariantCulture));
        }
        // Other fields get the cell as text, with each written backslash-n turned into a line
        // break.
        return cell.Replace("\\n", "\n");
    }
}
