/*
 * Binds a simple info popup whose OK and close buttons both just hide it; Show adds nothing to the
 * base behaviour.
 */
using UnityEngine;

public class InfoWin : WindowBase
{
    internal InfoWinView gameView;


    #region WindowBase
    public override void Show()
    {
        base.Show();
    }
    
    protected override void Register()
    {
        gameView = (InfoWinView)view;
        UIEventListener.Get(gameView.okBt).onClick += No;
        UIEventListener.Get(gameView.closeBt).onClick += No;
        
    }
    
    public void No(GameObject go)
    {
        Hide();
    }
    #endregion
}
