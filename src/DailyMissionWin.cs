using UnityEngine;

/// <summary>
/// The daily mission: collect a number of one patch in runs, then take its coins.
/// </summary>
public class DailyMissionWin : WindowBase
{
    public int rewardCoins;
    internal DailyMissionView missionView;

    /// <summary>
    /// On a new day sets a new mission (one of the five patches, five of them); answers whether
    /// the mission is done and its reward not taken yet.
    /// </summary>
    public static bool CheckDailyMission()
    {
        PlayerData d = PlayerDataManager.instance.playerData;
        if (d.dailyMissionDay != System.DateTime.Today.Ticks)
        {
            d.dailyMissionDay = System.DateTime.Today.Ticks;
            d.isDailyMissionOn = true;
            d.missionNeedID = Random.Range(0, GlobalDefine.FivePatchName.Length);
            d.missionNeedNum = 5;
            d.missionHaveNum = 0;
        }
        return d.isDailyMissionOn && d.missionHaveNum >= d.missionNeedNum;
    }

    protected override void Register()
    {
        missionView = (DailyMissionView)view;
        UIEventListener.Get(missionView.closeBt).onClick += go => Hide();
        UIEventListener.Get(missionView.getBt).onClick += Get;
    }

    public override void Show()
    {
        base.Show();
        bool reward = CheckDailyMission();
        PlayerData d = PlayerDataManager.instance.playerData;
        missionView.patchIcon.spriteName = GlobalDefine.FivePatchName[d.missionNeedID];
        missionView.progressTxt.text = d.isDailyMissionOn ? Mathf.Min(d.missionHaveNum, d.missionNeedNum) + "/" + d.missionNeedNum : "Done";
        missionView.getBt.SetActiveRecursively(reward);
    }

    void Get(GameObject go)
    {
        PlayerDataManager.instance.playerData.isDailyMissionOn = false;
        PlayerDataManager.instance.CoinNum += rewardCoins;
        Hide();
    }
}
