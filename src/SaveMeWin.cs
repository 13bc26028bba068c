using UnityEngine;

/// <summary>
/// Shown on death: revive clears the items ahead and runs on, give up ends the run.
/// </summary>
public class SaveMeWin : WindowBase
{
    public GameObject reviveBt;
    public GameObject giveUpBt;

    protected override void Register()
    {
        UIEventListener.Get(reviveBt).onClick += Revive;
        UIEventListener.Get(giveUpBt).onClick += GiveUp;
    }

    void Revive(GameObject go)
    {
        GameController.instance.Revive();
    }

    void GiveUp(GameObject go)
    {
        GameController.instance.GameOver(false);
    }
}
