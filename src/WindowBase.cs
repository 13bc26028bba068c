using UnityEngine;

/// <summary>
/// A window of the UI. It finds its view on its own object and registers its buttons once, before
/// its first Show. A window shown as a pop-up tells the window under it when it hides.
/// </summary>
public class WindowBase : MonoBehaviour
{
    internal WindowView view;
    internal bool isShowing;
    public static bool isShowFeatureView;
    internal WindowBase parentWin;
    private bool hasRegister;

    protected virtual void Register()
    {
    }

    public virtual void Show()
    {
        if (!hasRegister)
        {
            hasRegister = true;
            view = GetComponent<WindowView>();
            Register();
        }
        gameObject.SetActive(true);
        isShowing = true;
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
        isShowing = false;
        if (parentWin != null)
        {
            WindowBase parent = parentWin;
            parentWin = null;
            parent.ChildWinBack(this);
        }
    }

    /// <summary>
    /// The back key closes a pop-up; any other window keeps it unless it handles the key itself.
    /// </summary>
    public virtual void OnEscape()
    {
        if (parentWin != null)
        {
            Hide();
        }
    }

    /// <summary>
    /// Called when a pop-up shown over this window hides.
    /// </summary>
    public virtual void ChildWinBack(WindowBase child)
    {
    }
}
