/*
 * Drives the in-game HUD. Register binds to a GameWinView. Show fills the mission text, progress,
 * collect-item and UAV widgets, and subscribes to the PlayerState coin, score and multiplier
 * events, which Hide removes again. Coin, score and non-smooth progress changes only store a value
 * and a dirty flag, and Update pushes them to the view no more often than updateGap, which Awake
 * picks from the quality level. Timed boosts claim free slots in the view's BoostCD array through
 * SetBoost, and OnBoostEnd drops the matching reference. Several effects, such as the progress
 * bar, stars, ammo prompts and mission panel, return immediately at Low quality.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameWin : WindowBase
{
    /// <summary>
    /// Cast from the base view in Register; the other members read it without a null check, so
    /// Register must run before them.
    /// </summary>
    internal GameWinView gameView;

    /// <summary>
    /// StartShowClick reuses this cached wait, so hiding the hint does not allocate a new wait
    /// object each time.
    /// </summary>
    private WaitForSeconds wait3s=new WaitForSeconds(3);

    /// <summary>
    /// Box sprite names for ShowAllStarsCollected, which maps any index outside 0..2 to 0.
    /// </summary>
    private string[] boxes=new string[]{"baoXiang_Yin","baoXiang_Jin","baoXiang_Hei"};

    private bool hasStart;

    /// <summary>
    /// Each of these four fields holds the BoostCD slot currently showing that boost, or null. The
    /// matching Show method restarts it if set, and OnBoostEnd clears it.
    /// </summary>
    private BoostCD flyCD;//jian sheng zhuang bei bao cun

    private BoostCD magnetCD;//xi tie shi

    private BoostCD doubleScoreCD;//shuang bei fen shu

    private BoostCD doubleJumpCD;//er duan tiao

    /// <summary>
    /// Seconds between HUD label refreshes in Update. Awake sets 1, 0.2 or 0.1 for Low, Medium and
    /// High quality; any other level keeps this 0.1.
    /// </summary>
    private float updateGap=0.1f;

    /// <summary>
    /// Starts at -1 so the first Update refreshes at once instead of waiting a full gap.
    /// </summary>
    private float nextUpdateTime=-1;

    /// <summary>
    /// Pending progress value from a non-smooth SetProgressBar call; the flag tells Update to apply
    /// it on its next refresh tick.
    /// </summary>
    private float progressTarget;
    private bool hasNewProgressTarget;

    private bool isUavOn;

    /// <summary>
    /// Latest coin total from PlayerState plus a dirty flag, so a burst of pickups between ticks
    /// costs one label write.
    /// </summary>
    private int coinNum;
    private bool hasNewCoin;
    
    /// <summary>
    /// Same stored-value-plus-flag pattern for the score label.
    /// </summary>
    private int scoreNum;
    private bool hasNewScore;

    /// <summary>
    /// Boosts in game 
    /// <b>be careful of the order,must keep up with the sprites' in preparing window</b>
    /// </summary>
    private BoostType[] boostTypeArr=new BoostType[]
    {
        //startGame boost
        BoostType.StartDoubleScore,
        BoostType.OneLife,
        BoostType.Start500m,
        BoostType.Start1000m,
    };

    /// <summary>
    /// Sprites of boost
    /// </summary>
    private string[] spriteNameArr=new string[]
    {
        "daoJu_cheng er",
        "daoJu_fuHuo",
        "daoJu_500",
        "daoJu_1000",
    };

    /// <summary>
    /// positionArr[i] is the fixed slot for start item i when fewer than two items are owned; e.g.
    /// owning only Start500m (index 2) puts its button in slot 0. boostTypeArr, spriteNameArr,
    /// positionArr and shopStartItems all share the same index i.
    /// </summary>
    private int[] positionArr=new int[]{1,2,0,3};

    public void SetClick(bool visible)
    {
        //hold first level
        //do not show click in first level when in Running mode
        if(GlobalData.SelectedLevelIndex==1 && GlobalData.startGameMode==GameMode.Running)
        {
            return;
        }
        // Stopping by name before restarting resets the 3-second auto-hide whenever the hint is
        // shown again, and a hide request also cancels any pending timer.
        StopCoroutine("StartShowClick");
        gameView.clickObj.active=visible;
        if(visible)
        {
            StartCoroutine("StartShowClick");
        }
    }

    IEnumerator StartShowClick()
    {
        yield return wait3s;
        gameView.clickObj.active=false;
    }

    #region WindowBase
    public override void Show()
    {
        base.Show();
        
        HideStartProp();
        
        gameView.missionObj.SetActiveRecursively(false);
        
        //listen on value change events
        PlayerState.instance.coinNumChanged+=ChangeCoinsLabel;
        // Hide removes these three handlers; a second Show without a Hide in between would add
        // them twice.
        PlayerState.instance.scoreNumChanged+=ChangeScoreLabel;
        PlayerState.instance.multiplyNumChanged+=ChangeMultiplyLabel;
        
        //show mission if is mission mode
        if(GlobalData.startGameMode!=GameMode.EndlessMode)
        {
            // SelectedLevelIndex is 1-based, so level 1 reads missionData[0].
            var idx = GlobalData.SelectedLevelIndex;
            PlayerData pd = PlayerDataManager.instance.playerData;
            
            var mission = CSVData.instance.missionData[idx-1];
            SetContent(0, mission.mission1, mission.mission1_need, mission.star1_number);
            SetContent(1, mission.mission2, mission.mission2_need, mission.star2_number);
            SetContent(2, mission.mission3, mission.mission3_need, mission.star3_number);

            // The bar starts at the controller's current progress without smoothing, and all three
            // stars stay hidden until ShowProgressStar reveals them.
            gameView.progressBar.SetProgress(GameController.instance.GetMissionProgress());
            gameView.progressStars[0].active=false;
            gameView.progressStars[1].active=false;
            gameView.progressStars[2].active=false;

            // At Low quality the progress widgets stay hidden, which matches the early returns in
            // SetProgressBar and ShowProgressStar.
            if(QualityManager.CurrentQuality == Quality.Low)
            {
                gameView.progressObj.SetActiveRecursively(false);
            }
        }
        else
        {
            gameView.progressObj.SetActiveRecursively(false);
        }
        
        
        gameView.missionPanel.SetActiveRecursively(false);
        // -1 means the mission has no item to collect; any other value indexes
        // GlobalDefine.FivePatchName for the icon.
        if(GameController.instance.patchNeedForMission == -1)
        {
            gameView.collectItem.SetActiveRecursively(false);
        }
        else
        {
            gameView.itemNeedIcon.spriteName=GlobalDefine.FivePatchName[GameController.instance.patchNeedForMission];
            
            gameView.SetItemNeed(GameController.instance.MissionNeedNum);
        }
        
        // isUavOn survives between Show calls, so a counter set up by InitUav appears again when
        // the window reopens.
        gameView.uavObj.SetActiveRecursively(isUavOn);
        
        gameView.missionCompleteTex.gameObject.active=false;
        
        gameView.clickObj.active=false;
        
        gameView.buyAmmoBt.SetActiveRecursively(false);
        gameView.AllStarsCollected.SetActiveRecursively(false);
    }
    
    
    public void ShowAllStarsCollected(int boxidx)
    {
        if(boxidx<0 || boxidx>2)
        {
            boxidx=0;
        }
        gameView.boxSprite.spriteName=boxes[boxidx];
        gameView.AllStarsCollected.SetActiveRecursively(true);
        
        gameView.bulletCD.Hide();
    }
    
    
    #region Progress
    /// <summary>
    /// Sets the progress bar's value between 0 to 1
    /// </summary>
    /// <param name="target">Value of bar</param>
    /// <param name="smooth">If true ,bar will smoothly change</param>
    public void SetProgressBar(float target,bool smooth)
    {
        // At Low quality every progress request is dropped, so the bar keeps its last value.
        if(QualityManager.CurrentQuality == Quality.Low)
        {
            return;
        }
        // Smooth changes go straight to the bar. Direct values are only stored and applied on
        // Update's next tick, so several calls within one updateGap collapse into the last one.
        if(smooth)
        {
            gameView.progressBar.SetProgressSmooth(target);
        }
        else
        {
            hasNewProgressTarget=true;
            progressTarget=target;
        }
    }

    public void ShowProgressStar(int idx)
    {
        if(QualityManager.CurrentQuality == Quality.Low)
        {
            return;
        }
        // The star is enabled before its pop animation starts so it is visible from the first
        // scaled frame.
        gameView.progressStars[idx].active=true;
        StartCoroutine(_ShowStar(idx,gameView.progressStars[idx]));
    }
    #endregion

    /// <summary>
    /// Shows bullet count down
    /// </summary>
    /// <param name="len">Duration</param>
    public void ShowBulletCD(float len)
    {
        if(QualityManager.CurrentQuality == Quality.Low)
        {
            return;
        }
        gameView.bulletCD.Init(len,true);
    }

    public void ShowNoAmmo()
    {
        if(QualityManager.CurrentQuality == Quality.Low)
        {
            return;
        }
        gameView.noAmmo.enabled=true;
        Invoke("HideNoAmmo",1);
    }
    
    void HideNoAmmo()
    {
        gameView.noAmmo.enabled=false;
    }
    
    public void ShowBuyAmmoButton()
    {
        if(QualityManager.CurrentQuality == Quality.Low)
        {
            return;
        }
        
        //close buy ammo button in world one.
        if(GlobalData.IsLevelOne())
        {
            return;
        }
        
        gameView.buyAmmoBt.SetActiveRecursively(true);
        // Cancelling first means a repeat call restarts the full 5-second hide timer instead of
        // keeping the earlier one.
        CancelInvoke("HideBuyAmmo");
        Invoke("HideBuyAmmo",5);
    }
    
    public void HideBuyAmmo()
    {
        gameView.buyAmmoBt.SetActiveRecursively(false);
    }

    IEnumerator _ShowStar(int idx,GameObject go)
    {
        // Level 1 skips the collected labels. On other levels, stars 0 and 1 also show a label
        // that the end of this coroutine hides 3 seconds after the animation.
        if(GlobalData.SelectedLevelIndex!=1)
        {
            if(idx==0)
            {
                gameView.starCollected.enabled=true;
            }
            else if(idx==1)
            {
                gameView.star2Collected.enabled=true;
            }
        }

        var t = go.transform;
        // Pop animation: scale grows at 4 per second for 0.25 s (from 1 to about 2), then shrinks
        // at 2 per second for 0.5 s (back to about 1). The exact end size depends on frame timing
        // because it is summed from deltaTime.
        float endTime=Time.time+0.25f;
        var s = 1f;
        while(Time.time<endTime)
        {
            s+=4f*Time.deltaTime;
            t.localScale=new Vector3(s,s,s);
            yield return null;
        }
        endTime=Time.time+0.5f;
        while(Time.time<endTime)
        {
            s-=2f*Time.deltaTime;
            t.localScale=new Vector3(s,s,s);
            yield return null;
        }
        if(GlobalData.SelectedLevelIndex!=1)
        {
            if(idx==0 || idx == 1)
            {
                yield return new WaitForSeconds(3);
                if(idx==0)
                {
                    gameView.starCollected.enabled=false;
                }
                else if(idx==1)
                {
                    gameView.star2Collected.enabled=false;
                }
            }
        }
    }

    public void ShowMission()
    {
        gameView.missionObj.SetActiveRecursively(true);
        StartCoroutine(_ShowMission());
    }

    IEnumerator _ShowMission()
    {
        Transform t = gameView.missionObj.transform;
        // Slides the banner to x=0 at 2000 units per second, holds two seconds, then slides it to
        // x=600. All of this timing uses realtimeSinceStartup, so it still plays when
        // Time.timeScale is lowered.
        yield return StartCoroutine(MoveToPos(t,0,2000));
        float endTime = Time.realtimeSinceStartup+2;
        while(Time.realtimeSinceStartup<endTime)
        {
            yield return null;
        }
        yield return StartCoroutine(MoveToPos(t,600,2000));
        yield return null;
    }

    public void InitUav(int num)
    {
        isUavOn=true;
        gameView.uavObj.SetActiveRecursively(true);
        // The counter starts full as have/need; e.g. num 3 shows "3" and "/3". SetUav then only
        // rewrites the have part.
        gameView.uavNeed.text="/"+num.ToString();
        gameView.uavHave.text=num.ToString();
    }

    public void SetUav(int haveNum)
    {
        // SetUav does nothing until InitUav has switched the counter on.
        if(!isUavOn)
        {
            Debug.LogError(string.Empty);
            return;
        }
        gameView.uavHave.text=haveNum.ToString();
    }
    
    /// <summary>
    /// Hide some boost icon
    /// </summary>
    /// <param name='spriteName'>
    /// Sprite name need to hide
    /// </param>
    public void HideOneBoostCD(string spriteName)
    {
        var arr = gameView.boostCDArray;
        // Scans from the end and hides only the last showing slot with this icon. That frees the
        // slot for SetBoost.
        for(int i=arr.Length-1;i>=0;i--)
        {
            if(arr[i].isShowBoostCD && arr[i].boostIcon.spriteName==spriteName)
            {
                arr[i].gameObject.SetActiveRecursively(false);
                arr[i].isShowBoostCD=false;
                break;
            }
        }
    }
    
    public void OnCollectItemChange(int num)
    {
        gameView.SetItemNum(num);
    }

    public void ShowMissionState()
    {
        if(QualityManager.CurrentQuality == Quality.Low)
        {
            return;
        }
        gameView.missionPanel.SetActiveRecursively(true);
        // Each row gets its finished state from GameController before the panel slides in.
        gameView.SetMissionContent(0,GameController.instance.IsMissionFinished(0));
        gameView.SetMissionContent(1,GameController.instance.IsMissionFinished(1));
        gameView.SetMissionContent(2,GameController.instance.IsMissionFinished(2));
        StopCoroutine("MoveMissionLable");
        StopCoroutine("MoveToPos");
        StartCoroutine(MoveMissionLable());
    }

    public void HideMissionState()
    {
        gameView.missionPanel.SetActiveRecursively(false);
    }

    IEnumerator MoveMissionLable()
    {
        Transform t=gameView.missionPanel.transform;
        // W is the screen width scaled to a height of 800 units. At 1280x720, W is about 1422, so
        // the panel stops near x 587, waits, then leaves toward x 1111.
        float W = 800f / Screen.height * Screen.width;
        float endPos = 0.5f * W - 124;
        yield return StartCoroutine(MoveToPos(t, endPos, 500));
        // Unlike MoveToPos, this pause uses scaled time.
        yield return new WaitForSeconds(1.5f);
        endPos = 0.5f * W + 400;
        yield return StartCoroutine(MoveToPos(t, endPos, 600));
    }
    
    IEnumerator MoveToPos(Transform t,float endPos,float speed)
    {
        var startPos = t.localPosition.x;
        // The duration is distance over speed; e.g. moving from 600 to 0 at 2000 takes 0.3 s. A
        // zero distance gives time 0, which skips the loop and avoids dividing by zero in the
        // Lerp.
        var time = Mathf.Abs(startPos-endPos)/speed;
        float startTime=Time.realtimeSinceStartup;
        float endTime=Time.realtimeSinceStartup+time;
        while(time>0 && Time.realtimeSinceStartup<endTime)
        {
            var x=Mathf.Lerp(startPos,endPos,(Time.realtimeSinceStartup-startTime)/time);
            t.SetLocalPositionX(x);
            yield return null;
        }
        // Setting endPos after the loop lands exactly on the target even if the last frame stopped
        // short of it.
        t.SetLocalPositionX(endPos);
    }

    void SetContent(int index,int type,int itemID,int num)
    {
        // type is 1-based into missionDescData. Type 1 fills in the count and the patch name
        // stored at itemID minus 9001. Other types format only num when itemID is 0, use the text
        // unchanged when num is also 0, and leave str null otherwise.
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
    
        // Only the first mission also fills the single mission label.
        if(index==0)
        {
            gameView.missionLabel.text=str;
        }
        gameView.SetContent(index,str);
    }
    
    public override void OnEscape()
    {
        // Escape acts like the pause button, with no button object.
        Pause(null);
    }
    
    public override void Hide()
    {
        base.Hide();
        PlayerState.instance.coinNumChanged-=ChangeCoinsLabel;
        PlayerState.instance.scoreNumChanged-=ChangeScoreLabel;
        PlayerState.instance.multiplyNumChanged-=ChangeMultiplyLabel;
    }
    
    /// <summary>
    /// Call by GameController,set complete tex.
    /// </summary>
    /// <param name="b">Set whether to show or hide</param>
    public void MissionComplete(bool b=true)
    {
        gameView.missionCompleteTex.active=b;
    }

    protected override void Register()
    {
        gameView = (GameWinView)view;
        UIEventListener.Get(gameView.pauseButton).onClick += Pause;
        // Every start-prop button shares UseStartProp, which tells them apart by the GameObject it
        // receives.
        for(int i = 0; i < gameView.startPropBt.Length; i++)
        {
            UIEventListener.Get(gameView.startPropBt[i]).onClick += UseStartProp;
        }
        UIEventListener.Get(gameView.buyAmmoBt).onClick+=BuyAmmo;
    }
    
    void BuyAmmo(GameObject go)
    {
        // Two gems buy five bullets. Without enough gems, time is nearly frozen at a scale of
        // 0.0001 and the no-gem dialog opens; ChildWinBack handles the return.
        if(PlayerDataManager.instance.GemNum >= 2)
        {
            GameController.instance.playerController.pet.AddBulletNum(5);
            PlayerDataManager.instance.GemNum-=2;
            UIManager.instance.ShowTips("Success!",200,1);
            HideBuyAmmo();
        }
        else
        {
            Time.timeScale=0.0001f;
            DialogWin.dialogType=DialogType.NoGem;
            UIManager.instance.ShowPopWin(UIManager.instance.dialogWin);
        }
        
    }
    
    public override void ChildWinBack(WindowBase child)
    {
        // When the dialog closes with yesClick set, the method returns before touching
        // Time.timeScale. Any other return restores normal speed and retries the 2-gem purchase if
        // the balance now allows it.
        if(child==UIManager.instance.dialogWin && DialogWin.yesClick)
        {
            return;
        }
        Time.timeScale=1f;
        if(PlayerDataManager.instance.GemNum >= 2)
        {
            GameController.instance.playerController.pet.AddBulletNum(5);
            gameView.buyAmmoBt.SetActiveRecursively(false);
            PlayerDataManager.instance.GemNum-=2;
        }
    }
    #endregion

    #region PlayerState

    public void ChangeCoinsLabel(int num)
    {
        // Called from PlayerState events; it only records the value so Update can batch label
        // writes.
        coinNum=num;
        hasNewCoin=true;
    }
    public void ChangeScoreLabel(int num)
    {
        scoreNum=num;
        hasNewScore=true;
    }
    #endregion

    #region MonoBehaviour
    void Awake()
    {
        if(QualityManager.CurrentQuality == Quality.Low)
        {
            updateGap=1;
        }
        else if(QualityManager.CurrentQuality == Quality.Medium)
        {
            updateGap=0.2f;
        }
        else if(QualityManager.CurrentQuality == Quality.High)
        {
            updateGap=0.1f;
        }
    }
    
    void Update()
    {
        // Refreshes at most once per updateGap. Each flag is cleared after its write, so unchanged
        // values are not pushed again.
        if(nextUpdateTime<Time.time)
        {
            if(hasNewScore)
            {
                gameView.SetScoreNum(scoreNum);
                hasNewScore=false;
            }
            if(hasNewCoin)
            {
                gameView.SetCoinNum(coinNum);
                hasNewCoin=false;
            }
            if(hasNewProgressTarget)
            {
                hasNewProgressTarget=false;
                gameView.progressBar.SetProgress(progressTarget);
            }
            nextUpdateTime=Time.time+updateGap;
        }
    }

    

    /// <summary>
    /// Change the multiply label. 
    /// </summary>
    public void ChangeMultiplyLabel(int num)
    {
        // The multiplier label is written at once rather than batched through Update.
        gameView.SetMultiplyNum(num);
    }
    #endregion
    
    
    public void Pause(GameObject go)
    {
        // The game is paused before the window switch; both the pause button and OnEscape end
        // here.
        GameController.instance.Pause();
        UIManager.instance.ChangeToNextWin(UIManager.instance.pauseWin);
    }

    public void OnPlayerDie()
    {
        UIManager.instance.ChangeToNextWin(UIManager.instance.saveMeWin);
    }
    
    
    
    #region BoostCD
    public void Reset()
    {
    }

    public void ShowDoubleScore()
    {
        // An active slot is restarted with the full duration. Otherwise a free slot is claimed,
        // which yields null when every slot is busy. The three Show methods below follow the same
        // pattern.
        if(doubleScoreCD)
        {
            doubleScoreCD.Show(PlayerState.DoubleScoreTime);
        }
        else
        {
            doubleScoreCD=SetBoost("daoJu_cheng er",PlayerState.DoubleScoreTime);
        }
    }
    
    public void ShowMagnet()
    {
        if(magnetCD)
        {
            magnetCD.Show(PlayerState.MagnetTime);
        }
        else
        {
            magnetCD=SetBoost("xiTieShi",PlayerState.MagnetTime);
        }
    }
    
    public void ShowSuperPower()
    {
        if(flyCD)
        {
            flyCD.Show(PlayerState.FlyTime);
        }
        else
        {
            flyCD=SetBoost("daoJu_ChaoJiZhuangBei",PlayerState.FlyTime);
        }
    }
    
    public void ShowDoubleJump()
    {
        if(doubleJumpCD)
        {
            doubleJumpCD.Show(PlayerState.SecondJumpTime);
        }
        else
        {
            doubleJumpCD=SetBoost("daoJu_ErDuanTiao",PlayerState.SecondJumpTime);
        }
    }
    
    /// <summary>
    /// Get a free BoostCD in the BoostCD array ,set its icon and start count down. 
    /// </summary>
    /// <returns>
    /// The boost.
    /// </returns>
    /// <param name='spriteName'>
    /// Sprite name of the icon
    /// </param>
    public BoostCD SetBoost(string spriteName,float time=0)
    {
        bool zero=false;
        var arr = gameView.boostCDArray;
        int i=0;
        // Takes the first slot whose isShowBoostCD is false; after the break, i still points to
        // that slot for the return.
        for(i=0;i<arr.Length;i++)
        {
            if(!arr[i].isShowBoostCD)
            {
                arr[i].boostIcon.spriteName=spriteName;
                arr[i].Show(time);
                zero=true;
                break;
            }
        }
        // When no slot is free, the error is logged and null is returned, so the caller's field
        // stays null.
        if(!zero)
        {
            Debug.LogError("more than 6 boost on!!!");
            return null;
        }
        return arr[i];
    }
    #endregion

     #region Operation of StartProp
    public void UseStartProp(GameObject go)
    {
        string name = null;
        // The pressed button is matched by position, and its icon's sprite name identifies the
        // item. If no button matches, name stays null and no item is used.
        for(int i=0;i<gameView.startPropBt.Length;i++)
        {
            if(go==gameView.startPropBt[i])
            {
                name=gameView.propTex[i].spriteName;
                break;
            }
        }
        
        for(int i=0;i<spriteNameArr.Length;i++)
        {
            // A match uses up one owned item, reports the 1-based item number and grants the
            // BoostType at the same index.
            if(spriteNameArr[i]==name)
            {
                PlayerDataManager.instance.playerData.shopStartItems[i]--;
                FlurryManager.OpenItem(i+1);
                GameController.instance.playerController.playerState.GetItem(boostTypeArr[i], null);
            }
        }

        HideStartProp();
    }
    
    /// <summary>
    /// Hide the prop window
    /// </summary>
    public void HideStartProp()
    {
        gameView.startPropRoot.SetActive(false);
    }
    
    public void ShowStartProp()
    {
        gameView.tweenStartPropObj.active=true;
        int[] items=PlayerDataManager.instance.playerData.shopStartItems;
        int showItemCount=0;
        for(int i=0;i<items.Length;i++)
        {
            if(items[i]>0)
            {
                showItemCount++;
            }
        }
        
        // With fewer than two owned items, each goes to its fixed slot from positionArr. With two
        // or more, they are packed from slot 0 in index order; e.g. owning items 1 and 3 fills
        // slots 0 and 1.
        if(showItemCount<2)
        {
            for(int i=0;i<items.Length;i++)
            {
                if(items[i]>0)
                {
                    gameView.SetStartProp(positionArr[i],spriteNameArr[i]);
                }
            }
        }
        else
        {
            int index=0;
            for(int i=0;i<items.Length;i++)
            {
                if(items[i]>0)
                {
                    gameView.SetStartProp(index++,spriteNameArr[i]);
                }
            }
        }
    }
    
    
    #endregion
    
    
    public void OnBoostEnd(BoostCD cd)
    {
        // Clearing the reference makes the next activation of that boost claim a new slot through
        // SetBoost instead of restarting one that has ended.
        if(flyCD==cd)
        {
            flyCD=null;
        }
        if(doubleJumpCD==cd)
        {
            doubleJumpCD=null;
        }
        if(doubleScoreCD==cd)
        {
            doubleScoreCD=null;
        }
        if(magnetCD==cd)
        {
            magnetCD=null;
        }
        
    }
}
