/*
 * Runs the main menu window. Register wires each menu button to a handler that opens a popup or
 * switches window. Show picks at most one automatic popup per entry from a fixed priority order,
 * then refreshes the sale and daily buttons and the three badge icons. It also enables the
 * UICamera, which Hide disables again. Returning from the dialog re-runs Show so the next popup in
 * the chain can appear; any other child return only refreshes buttons and badges.
 */
using UnityEngine;

public class MainWin : WindowBase
{
    internal MainWinView gameView;

    protected override void Register()
    {
        gameView = (MainWinView)view;
        UIEventListener.Get(gameView.back).onClick += Back;
        UIEventListener.Get(gameView.character).onClick += Character;
        UIEventListener.Get(gameView.shop).onClick += Shop;
        UIEventListener.Get(gameView.staging).onClick += Staging;
        UIEventListener.Get(gameView.endlessMode).onClick += EndlessMode;
        UIEventListener.Get(gameView.setting).onClick += Setting;
        UIEventListener.Get(gameView.missions).onClick += Mission;
        // Login and sale clicks are only hooked up when their flags are true at registration;
        // CheckSaleAndDaily hides those buttons while the flags are false.
        if(PlayerDataManager.instance.playerData.shouldShowDaily)
        {
            UIEventListener.Get(gameView.login).onClick += Login;
        }
        if(PlayerDataManager.ShouldShowSale())
        {
            UIEventListener.Get(gameView.sale).onClick += Sale;
        }
    }
    
    static bool hasShowDaily=false;
    #region WindowBase
    public override void Show()
    {
        base.Show();
        // The else-if chain shows at most one popup per Show. The very first entry only clears
        // isFirstEnter and shows none.
        if(PlayerDataManager.isFirstEnter)
        {
            PlayerDataManager.isFirstEnter=false;
        }
        else if(PlayerDataManager.ShouldShowRate())
        {
            DialogWin.dialogType=DialogType.ShowRate;
            UIManager.instance.ShowPopWin(UIManager.instance.dialogWin);
        }
        else if(PlayerDataManager.ShouldShowBoxTutorial)
        {
            TutorialBox.instance.ShowMainWainClick(this.gameView.boxItem,this.gameView.staging);
        }
        else if(GlobalData.ShowBoost)
        {
            GlobalData.ShowBoost=false;
            ShopWin.isInShop=false;
            UIManager.instance.ShowPopWin(UIManager.instance.shopWin);
        }
        else if(GlobalData.ShowLevel)
        {
            // Moves to the next level unless the current one has no stars yet. With
            // SelectedLevelIndex 5, levelStar[4] above 0 selects 6, otherwise 5 stays; the result
            // is capped at 99.
            int i=GlobalData.SelectedLevelIndex+1;
            if(PlayerDataManager.instance.playerData.levelStar[i-2]==0)
            {
                i--;
            }
            GlobalData.SelectedLevelIndex=Mathf.Min(i,99);
            UIManager.instance.ShowPopWin(UIManager.instance.missionWin);
            GlobalData.ShowLevel=false;
        }
        else if(Screen.width!=240)
        {
            SaleAndDailyPop();
        }
        CheckSaleAndDaily();
        CheckRedSign();
        Camera.main.GetComponent<UICamera>().enabled=true;
    }

    private void CheckRedSign()
    {
        // Badge 0 reflects CheckUpdate, badge 1 the boxes check and badge 2 the daily-mission
        // check.
        gameView.redSign[0].enabled=CheckUpdate();
        gameView.redSign[1].enabled=BoxesWin.CheckBoxes();
        gameView.redSign[2].enabled=DailyMissionWin.CheckDailyMission();
    }
    
    public static bool CheckUpdate()
    {
        // True as soon as any of the four windows reports a state; the remaining checks are
        // skipped.
        return CharacterWin.CheckStates() || SkateWin.CheckStates() || SuperPowerWin.CheckStates() || UAVWin.CheckStates();
    }

    void SaleAndDailyPop()
    {
        // The GlobalData flags keep the sale and daily popups to one showing each while they stay
        // set. The daily popup also needs a login day of 0 or more.
        if(PlayerDataManager.ShouldShowSale() && !GlobalData.ShowSale)
        {
            UIManager.instance.ShowPopWin(UIManager.instance.saleWin);
            GlobalData.ShowSale=true;
        }
        if(PlayerDataManager.instance.playerData.shouldShowDaily && !GlobalData.ShowDaily && AndroidController.GetLoginDay()>=0)
        {
            UIManager.instance.ShowPopWin(UIManager.instance.dialyRewardWin);
            GlobalData.ShowDaily=true;
        }
    }
    
    void CheckSaleAndDaily()
    {
        if(!PlayerDataManager.ShouldShowSale())
        {
            gameView.sale.SetActiveRecursively(false);
        }
        else
        {
            // The sale countdown ends 48 hours after the enter tick; FinishCountDown then re-runs
            // this check.
            gameView.countDown.StartShow(gameObject,PlayerDataManager.GetEnterTick().AddHours(48));
        }
        if(!PlayerDataManager.instance.playerData.shouldShowDaily)
        {
            gameView.login.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Sent by the sale's CountDownLabel when the sale ends.
    /// </summary>
    void FinishCountDown()
    {
        CheckSaleAndDaily();
    }

    public override void Hide()
    {
        Camera.main.GetComponent<UICamera>().enabled=false;
        base.Hide();
    }
    
    public override void OnEscape()
    {
        // Escape is ignored while a tutorial is showing; otherwise it goes to playWin, like the
        // back button.
        if(TutorialBox.isShowingTutorial)
        {
            return;
        }
        UIManager.instance.ChangeToNextWin(UIManager.instance.playWin);
    }
    #endregion

    #region Click
    public void Setting(GameObject go)
    {
        FlurryManager.Function("Setting");
        UIManager.instance.ShowPopWin(UIManager.instance.settingWin);
    }
    public void Mission(GameObject go)
    {
        FlurryManager.Function("Missions");
        UIManager.instance.ShowPopWin(UIManager.instance.dailyMissionWin);
    }
    public void Login(GameObject go)
    {
        UIManager.instance.ShowPopWin(UIManager.instance.dialyRewardWin);
    }
    public void Sale(GameObject go)
    {
        UIManager.instance.ShowPopWin(UIManager.instance.saleWin);
    }
    public void Shop(GameObject go)
    {
        UIManager.instance.ShowPopWin(UIManager.instance.shopWin);
    }
    public void Back(GameObject go)
    {
        UIManager.instance.ChangeToNextWin(UIManager.instance.playWin);
    }
    public void Character(GameObject go)
    {
        FlurryManager.Function("Character");
        UIManager.instance.ChangeToNextWin(UIManager.instance.characterWin);
    }
    public void Staging(GameObject go)
    {
        FlurryManager.Function("Staging");
        UIManager.instance.ChangeToNextWin(UIManager.instance.boxesWin);
    }
    public void EndlessMode(GameObject go)
    {
        FlurryManager.Function("EndlessMode");
        // levelStar is zero-based, so index 6 holds level 7. Hide runs before the scene load.
        if(PlayerDataManager.instance.playerData.levelStar[6]<1)
        {
            UIManager.instance.ShowTips("Complete level 7 to unlock ENDLESS MODE!",400,1);
            return;
        }
        Hide();
        GlobalData.startGameMode=GameMode.EndlessMode;
        Loading.nextLevel=1;
        Application.LoadLevel(2);
    }
    public override void ChildWinBack(WindowBase child)
    {
        base.ChildWinBack(child);
        if(child==UIManager.instance.dialogWin)
        {
            Show();
            return;
        }
        CheckSaleAndDaily();
        CheckRedSign();
    }
    #endregion
}
