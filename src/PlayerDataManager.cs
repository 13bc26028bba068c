using System;
using UnityEngine;

/// <summary>
/// Holds the player's data for the whole session (kept in memory, kept across scenes) and answers
/// the menu's questions from it.
/// </summary>
public class PlayerDataManager : MonoBehaviour
{
    public static PlayerDataManager instance;
    /// <summary>
    /// True until the main window has been shown once this session.
    /// </summary>
    public static bool isFirstEnter = true;

    public delegate void NumChange(int num);
    public event NumChange onCoinChange;
    public event NumChange onGemChange;

    internal PlayerData playerData;

    public int CoinNum { get { return playerData.coin; } set { playerData.coin = value; if (onCoinChange != null) onCoinChange(value); } }
    public int GemNum { get { return playerData.gem; } set { playerData.gem = value; if (onGemChange != null) onGemChange(value); } }

    /// <summary>
    /// A new player: level 1 open, no stars, nextLevel 1, entering now.
    /// </summary>
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        isFirstEnter = true;
        playerData = new PlayerData();
        playerData.enterTick = DateTime.Now.Ticks;
    }

    /// <summary>
    /// While a chest waits and the box tutorial has not been shown.
    /// </summary>
    public static bool ShouldShowBoxTutorial
    {
        get { PlayerData pd = instance.playerData; return !pd.hasShowBoxTutorial && Array.Exists(pd.chestNum, n => n > 0); }
    }

    /// <summary>
    /// The sale runs for 48 hours after the first enter tick.
    /// </summary>
    public static bool ShouldShowSale()
    {
        return DateTime.Now < GetEnterTick().AddHours(48);
    }

    /// <summary>
    /// Once level 3 has a star, until the rate prompt has been shown.
    /// </summary>
    public static bool ShouldShowRate()
    {
        PlayerData pd = instance.playerData;
        return pd.levelStar[2] > 0 && !pd.hasShowRate;
    }

    public static DateTime GetEnterTick()
    {
        return new DateTime(instance.playerData.enterTick);
    }
}
