/*
 * Holds the HUD's widgets, with setters that write numbers as label text, mission states as sprite
 * names and start props into their slots.
 */
using UnityEngine;

/// <summary>
/// The HUD's widgets: labels for coins, score and multiplier, the mission banner (missionObj, with
/// one text a mission) and panel (missionPanel, with one mark a mission), the collect counter,
/// progress bar and stars, six boost slots, the drone's ammo and the start-prop buttons.
/// </summary>
public class GameWinView : WindowView
{
    public GameObject AllStarsCollected;
    public BoostCD[] boostCDArray = new BoostCD[6];
    public UISprite boxSprite;
    public CDEffect bulletCD;
    public GameObject buyAmmoBt;
    public GameObject clickObj;
    public GameObject collectItem;
    public UISprite itemNeedIcon;
    public GameObject missionCompleteTex;
    public UILabel missionLabel;
    public GameObject missionObj;
    public GameObject missionPanel;
    public UISprite noAmmo;
    public GameObject pauseButton;
    public ProgressBar progressBar;
    public GameObject progressObj;
    public GameObject[] progressStars = new GameObject[3];
    public UISprite[] propTex = new UISprite[4];
    public UILabel star2Collected;
    public UILabel starCollected;
    public GameObject[] startPropBt = new GameObject[4];
    public GameObject startPropRoot;
    public GameObject tweenStartPropObj;
    public UILabel uavHave;
    public UILabel uavNeed;
    public GameObject uavObj;

    public UILabel coinLabel;
    public UILabel scoreLabel;
    public UILabel multiplyLabel;
    public UILabel itemNeedLabel;
    public UILabel itemNumLabel;
    public UILabel[] contents = new UILabel[3];
    public UISprite[] missionStates = new UISprite[3];

    public void SetCoinNum(int num)
    {
        // The default format has no digit grouping, so 12000 shows as 12000.
        coinLabel.text = num.ToString();
    }

    public void SetScoreNum(int num)
    {
        scoreLabel.text = num.ToString();
    }

    public void SetMultiplyNum(int num)
    {
        // Adds an x in front, so 3 shows as x3.
        multiplyLabel.text = "x" + num;
    }

    public void SetContent(int index, string text)
    {
        // The index picks one of the three mission texts; any index outside 0 to 2 throws.
        contents[index].text = text;
    }

    public void SetItemNeed(int num)
    {
        // The needed count shows with a leading slash, so 5 shows as /5, beside the collected
        // count from SetItemNum.
        itemNeedLabel.text = "/" + num;
    }

    public void SetItemNum(int num)
    {
        itemNumLabel.text = num.ToString();
    }

    public void SetMissionContent(int index, bool finished)
    {
        // Uses the same three-slot indexing as SetContent; the sprite name is either finished or
        // unfinished.
        missionStates[index].spriteName = finished ? "finished" : "unfinished";
    }

    public void SetStartProp(int slot, string spriteName)
    {
        // Every call activates the root as well as the slot's button, so filling any slot shows
        // the whole start-prop row; slot runs 0 to 3 across the four buttons and sprites.
        startPropRoot.SetActive(true);
        startPropBt[slot].SetActive(true);
        propTex[slot].spriteName = spriteName;
    }
}
