using UnityEngine;

/// <summary>
/// A yes/no question over the current window, its text chosen by dialogType. Both buttons hide it;
/// yesClick tells the window under it which one was pressed.
/// </summary>
public class DialogWin : WindowBase
{
    public static DialogType dialogType;
    public static bool yesClick;
    public GameObject yesBt;
    public GameObject noBt;
    public UILabel text;
    static readonly string[] texts = { "Not enough gems!", "Do you like the game? Rate it!" };

    protected override void Register()
    {
        UIEventListener.Get(yesBt).onClick += Yes;
        UIEventListener.Get(noBt).onClick += No;
    }

    public override void Show()
    {
        base.Show();
        text.text = texts[(int)dialogType];
    }

    void Yes(GameObject go)
    {
        Close(true);
    }

    void No(GameObject go)
    {
        Close(false);
    }

    void Close(bool yes)
    {
        yesClick = yes;
        // The rate prompt is asked once, whatever the answer.
        if (dialogType == DialogType.ShowRate)
        {
            PlayerDataManager.instance.playerData.hasShowRate = true;
        }
        Hide();
        // Yes to "not enough gems" goes to the shop; the window under it hears back when it closes.
        if (yes && dialogType == DialogType.NoGem && UIManager.instance.shopWin != null)
        {
            UIManager.instance.ShowPopWin(UIManager.instance.shopWin);
        }
    }
}
