using UnityEngine;

/// <summary>
/// A window with no logic of its own: its close button hides it, its open button opens openWin,
/// in its place, or over the current window when this one is a pop-up.
/// </summary>
public class PlainWin : WindowBase
{
    public GameObject closeBt;
    public GameObject openBt;
    public WindowBase openWin;

    protected override void Register()
    {
        if (closeBt != null)
        {
            UIEventListener.Get(closeBt).onClick += Close;
        }
        if (openBt != null)
        {
            UIEventListener.Get(openBt).onClick += Open;
        }
    }

    void Close(GameObject go)
    {
        Hide();
    }

    void Open(GameObject go)
    {
        if (parentWin != null)
        {
            UIManager.instance.ShowPopWin(openWin);
        }
        else
        {
            UIManager.instance.ChangeToNextWin(openWin);
        }
    }
}
