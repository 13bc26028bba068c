using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The scene's windows. ShowWin and ChangeToNextWin replace the current window; ShowPopWin shows a
/// window over it.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    public CameraFade cameraFade;
    public UILabel tipLabel;
    public GameObject runningTutorialPrefab;

    public GameWin gameWin;
    public WindowBase pauseWin;
    public WindowBase saveMeWin;
    public WindowBase resultWin;
    public OpenBoxWin openBoxWin;

    public WindowBase playWin;
    public MainWin mainWin;
    public MissionWin missionWin;
    public InfoWin infoWin;
    public DialogWin dialogWin;
    public WindowBase settingWin;
    public DailyMissionWin dailyMissionWin;
    public WindowBase dialyRewardWin;
    public WindowBase saleWin;
    public ShopWin shopWin;
    public CharacterWin characterWin;
    public BoxesWin boxesWin;

    internal WindowBase currentWin;
    private List<WindowBase> popWins = new List<WindowBase>();
    private float tipEndTime;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The menu opens on its main window; the game scene's controller shows its own.
    /// </summary>
    void Start()
    {
        if (mainWin != null)
        {
            ShowWin(mainWin);
        }
    }

    /// <summary>
    /// The device's back key goes to the shown window: the last pop-up still showing, else the
    /// current window.
    /// </summary>
    void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
        {
            return;
        }
        while (popWins.Count > 0 && !popWins[popWins.Count - 1].isShowing)
        {
            popWins.RemoveAt(popWins.Count - 1);
        }
        WindowBase win = popWins.Count > 0 ? popWins[popWins.Count - 1] : currentWin;
        if (win != null)
        {
            win.OnEscape();
        }
    }

    public void ShowWin(WindowBase win)
    {
        if (currentWin != null && currentWin != win && currentWin.isShowing)
        {
            currentWin.Hide();
        }
        currentWin = win;
        win.Show();
    }

    public void ChangeToNextWin(WindowBase win)
    {
        ShowWin(win);
    }

    /// <summary>
    /// The current window stays; it gets ChildWinBack when the pop-up hides.
    /// </summary>
    public void ShowPopWin(WindowBase win)
    {
        win.parentWin = currentWin;
        popWins.Remove(win);
        popWins.Add(win);
        win.Show();
    }

    public void ShowTips(string text, int width, float time)
    {
        tipLabel.text = text;
        NGUITools.SetActive(tipLabel.gameObject, true);
        tipEndTime = Time.realtimeSinceStartup + time;
        StartCoroutine(HideTips());
    }

    IEnumerator HideTips()
    {
        while (Time.realtimeSinceStartup < tipEndTime)
        {
            yield return null;
        }
        NGUITools.SetActive(tipLabel.gameObject, false);
    }

    /// <summary>
    /// Puts the running tutorial's hints under the UI.
    /// </summary>
    public void LoadRunningTutorial()
    {
        GameObject go = (GameObject)Instantiate(runningTutorialPrefab);
        go.transform.parent = transform;
    }
}
