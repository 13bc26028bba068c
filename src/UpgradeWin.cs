using UnityEngine;

/// <summary>
/// A window that upgrades one item with coins: it shows the item's preview and the shared bottom
/// bar while shown, the level and the next level's price from the Upgrade table.
/// </summary>
public abstract class UpgradeWin : WindowBase
{
    internal UpgradeView upgradeView;

    /// <summary>
    /// The item's row in the Upgrade table: 0 character, 1 skate, 2 super power, 3 drone.
    /// </summary>
    protected abstract int Kind { get; }

    protected abstract void Preview(bool show);

    /// <summary>
    /// The upgrade effect shows beside the preview until the window hides.
    /// </summary>
    protected virtual void Upgraded()
    {
        UI3DLoader.instance.LoadUIUpdate();
    }

    protected override void Register()
    {
        upgradeView = (UpgradeView)view;
        UIEventListener.Get(upgradeView.upgradeBt).onClick += Upgrade;
        UIEventListener.Get(upgradeView.backBt).onClick += Back;
    }

    public override void Show()
    {
        base.Show();
        Preview(true);
        upgradeView.bottomBar.gameObject.SetActiveRecursively(true);
        Refresh();
    }

    public override void Hide()
    {
        Preview(false);
        UI3DLoader.instance.HideUIUpdate();
        upgradeView.bottomBar.gameObject.SetActiveRecursively(false);
        base.Hide();
    }

    public override void OnEscape()
    {
        Back(null);
    }

    void Refresh()
    {
        int lv = Lv(Kind);
        float[] price = CSVData.instance.upgradeData[Kind].price;
        upgradeView.levelTxt.text = "Lv " + (lv + 1);
        upgradeView.priceTxt.text = lv < price.Length ? price[lv].ToString() : "MAX";
        upgradeView.bottomBar.SetSign();
    }

    void Upgrade(GameObject go)
    {
        if (!CanUpgrade(Kind))
        {
            return;
        }
        PlayerDataManager.instance.CoinNum -= (int)CSVData.instance.upgradeData[Kind].price[Lv(Kind)];
        Lv(Kind, 1);
        Refresh();
        Upgraded();
    }

    void Back(GameObject go)
    {
        UIManager.instance.ChangeToNextWin(UIManager.instance.mainWin);
    }

    /// <summary>
    /// The item's level in the player's data, raised by add first.
    /// </summary>
    static int Lv(int kind, int add = 0)
    {
        PlayerData d = PlayerDataManager.instance.playerData;
        switch (kind)
        {
            case 0:
                return d.characterLv += add;
            case 1:
                return d.skateLv += add;
            case 2:
                return d.superPowerLv += add;
            default:
                return d.uavLv += add;
        }
    }

    /// <summary>
    /// Whether the item has a next level whose price the player's coins pay.
    /// </summary>
    protected static bool CanUpgrade(int kind)
    {
        int lv = Lv(kind);
        float[] price = CSVData.instance.upgradeData[kind].price;
        return lv < price.Length && PlayerDataManager.instance.CoinNum >= price[lv];
    }
}
