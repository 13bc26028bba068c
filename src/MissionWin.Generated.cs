/*
 * Fills the level briefing popup for GlobalData.SelectedLevelIndex: the title, earned stars,
 * reward coins and three mission lines from CSV data. It also sets the game mode from the level's
 * scene. Play loads the game scene; Close only hides the popup.
 */
using UnityEngine;

public class MissionWin : WindowBase
{
    internal MissionView gameView;

    #region WindowBase
    public override void Show()
    {
        base.Show();
        gameView=(MissionView)view;
        // SelectedLevelIndex is 1-based; idx is the zero-based index into missionData and
        // levelStar. The title shows the level with two digits, e.g. "Level 07".
        var idx=GlobalData.SelectedLevelIndex-1;
        PlayerData pd = PlayerDataManager.instance.playerData;
        var mission = CSVData.instance.missionData[idx];
        int stars=pd.levelStar[idx];
        gameView.title.text=string.Format("Level {0:00}",idx+1);
        gameView.SetStars(stars);
        
        // The reward view gets true only at three stars.
        gameView.SetGetReward(stars==3);
        gameView.SetCoin(mission.coins);
        
        SetContent(0, mission.mission1, mission.mission1_need, mission.star1_number);
        SetContent(1, mission.mission2, mission.mission2_need, mission.star2_number);
        SetContent(2, mission.mission3, mission.mission3_need, mission.star3_number);
        // Scene 1 starts Mission1 mode; any other value starts Mission2.
        GlobalData.startGameMode=(mission.scene==1)?GameMode.Mission1:GameMode.Mission2;
    }
    
    void SetContent(int index,int type,int itemID,int num)
    {
        // Follows the same mission-text rules as the in-game window's SetContent, including a null
        // text for other types with a nonzero itemID, but without the separate first-line label.
        var missionDesc=CSVData.instance.missionDescData[type-1];
        string str=null;
        if(type==1)
        {
            var patchIdx = itemID-9001;
            var name=CSVData.instance.patchData[patchIdx].name;
            str=string.Format(missionDesc.en,num,name);
        }
        else
        {
            if(itemID==0 && num==0)
            {
                str=missionDesc.en;
            }
            else if(itemID==0)
            {
                str=string.Format(missionDesc.en,num);
            }
        }
        gameView.SetContent(index,str);
    }
    protected override void Register()
    {
        gameView = (MissionView)view;
        UIEventListener.Get(gameView.closeBt).onClick += Close;
        UIEventListener.Get(gameView.playBt).onClick += Play;
    }
    
    void Play(GameObject go)
    {
        if(isShowFeatureView)
        {
            AndroidController.hideFeatureView();
        }
        Loading.nextLevel=1;
        Application.LoadLevel(2);
    }
    
    void Close(GameObject go)
    {
        Hide();
    }
    #endregion
}
