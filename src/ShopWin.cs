using UnityEngine;

/// <summary>
/// The shop pop-up: it sells the run's start items, in the order of playerData.shopStartItems, each
/// for its price in coins; nothing is bought when the coins are short. isInShop is false when it
/// opens for the start boosts after a run.
/// </summary>
public class ShopWin : PlainWin
{
    public static bool isInShop;
    public int[] prices = new int[4];
    public GameObject[] buyBt = new GameObject[4];
    public UILabel[] priceTxt = new UILabel[4];
    public UILabel[] numTxt = new UILabel[4];

    protected override void Register()
    {
        base.Register();
        for (int i = 0; i < buyBt.Length; i++)
        {
            int k = i;
            UIEventListener.Get(buyBt[i]).onClick += go => Buy(k);
            priceTxt[i].text = prices[i].ToString();
        }
    }

    public override void Show()
    {
        base.Show();
        Refresh();
    }

    void Refresh()
    {
        int[] items = PlayerDataManager.instance.playerData.shopStartItems;
        for (int i = 0; i < numTxt.Length; i++)
        {
            numTxt[i].text = "x" + items[i];
        }
    }

    void Buy(int i)
    {
        if (PlayerDataManager.instance.CoinNum < prices[i])
        {
            return;
        }
        PlayerDataManager.instance.CoinNum -= prices[i];
        PlayerDataManager.instance.playerData.shopStartItems[i]++;
        Refresh();
    }
}
