using UnityEngine;

/// <summary>
/// The end of a run: score, coins (added to the player's) and stars; while it shows the player
/// runs on behind it. Restart plays again, home goes back to the menu, where a mission level but
/// the last opens the next level's missions.
/// </summary>
public class ResultWin : WindowBase
{
    public UILabel scoreLabel;
    public UILabel coinLabel;
    public UILabel starLabel;
    public GameObject restartBt;
    public GameObject homeBt;

    protected override void Register()
    {
        UIEventListener.Get(restartBt).onClick += go => GameController.instance.Restart();
        UIEventListener.Get(homeBt).onClick += Home;
    }

    void Home(GameObject go)
    {
        GlobalData.ShowLevel = GlobalData.startGameMode != GameMode.EndlessMode
            && GlobalData.SelectedLevelIndex < CSVData.instance.missionData.Length;
        Application.LoadLevel(0);
    }

    public override void Show()
    {
        base.Show();
        GameController gc = GameController.instance;
        gc.inResultWin = true;
        PlayerState ps = gc.playerState;
        scoreLabel.text = ps.score.ToString();
        coinLabel.text = ps.coin.ToString();
        PlayerDataManager.instance.CoinNum += ps.coin;
        starLabel.text = GlobalData.startGameMode == GameMode.EndlessMode ? "" : gc.GetStars() + "/3";
    }

    public override void Hide()
    {
        base.Hide();
        GameController.instance.inResultWin = false;
    }
}
