using System;

/// <summary>
/// The player's saved progress. Level arrays are indexed by level - 1; chest arrays by chest kind
/// (chest id - 12001).
/// </summary>
[Serializable]
public class PlayerData
{
    public int coin;
    public int gem;
    public int[] levelStar = new int[99];
    public int[] levelPlayCount = new int[99];
    public int nextLevel = 1;
    public int starsRemain;
    public int[] shopStartItems = new int[4];

    public bool hasShowRate;
    public bool hasShowBoxTutorial;
    public bool shouldShowDaily;
    public long enterTick;

    public bool isDailyMissionOn;
    public int missionNeedID = -1;
    public int missionNeedNum;
    public int missionHaveNum;
    public long dailyMissionDay;

    public int characterLv;
    public int skateLv;
    public int superPowerLv;
    public int uavLv;

    public int[] chestNum = new int[3];
    /// <summary>
    /// End of a chest's unlock countdown in DateTime ticks; 0 while it is not unlocking.
    /// </summary>
    public long[] chestOpenTick = new long[3];
}
