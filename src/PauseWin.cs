using UnityEngine;

/// <summary>
/// The pause window: resume, or the back key, goes back to the HUD with time running, restart loads the level again.
/// </summary>
public class PauseWin : WindowBase
{
    public GameObject resumeBt;
    public GameObject restartBt;

    protected override void Register()
    {
        UIEventListener.Get(resumeBt).onClick += Resume;
        UIEventListener.Get(restartBt).onClick += Restart;
    }

    public override void OnEscape()
    {
        Resume(null);
    }

    void Resume(GameObject go)
    {
        GameController.instance.Resume();
        UIManager.instance.ShowWin(UIManager.instance.gameWin);
    }

    void Restart(GameObject go)
    {
        GameController.instance.Resume();
        GameController.instance.Restart();
    }
}
