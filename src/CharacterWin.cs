using UnityEngine;

public class CharacterWin : UpgradeWin
{
    public static bool CheckStates()
    {
        return CanUpgrade(0);
    }

    protected override int Kind
    {
        get { return 0; }
    }

    /// <summary>
    /// The bottom bar is wired here: the character window is the only way into the other three.
    /// </summary>
    protected override void Register()
    {
        base.Register();
        CharacterView v = (CharacterView)view;
        for (int i = 0; i < v.barItems.Length; i++)
        {
            UpgradeWin win = v.barWins[i];
            UIEventListener.Get(v.barItems[i]).onClick += go => UIManager.instance.ChangeToNextWin(win);
        }
    }

    protected override void Preview(bool show)
    {
        if (show)
        {
            UI3DLoader.instance.LoadPlayer(0);
        }
        else
        {
            UI3DLoader.instance.HidePlayer(0);
            UI3DLoader.instance.ShowUpgrade(false);
        }
    }

    /// <summary>
    /// The upgrade effect shows over the preview until the preview hides.
    /// </summary>
    protected override void Upgraded()
    {
        UI3DLoader.instance.ShowUpgrade(true);
    }
}
