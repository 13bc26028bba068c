/*
 * Runs the chest window from PlayerData: chestNum[i] counts chests of kind i and chestOpenTick[i]
 * holds the tick its unlock ends, 0 while not started. Register wires each slot's buttons, Show,
 * Unlock and Open redraw slots through SetSlot, and CheckBoxes reports whether any kind can be
 * opened.
 */
using System;
using UnityEngine;

/// <summary>
/// The chest window: a slot a chest kind, set from the player's chests of that kind: none (shop),
/// waiting (unlock), unlocking (the countdown to chestOpenTick) or unlocked (open).
/// </summary>
public class BoxesWin : WindowBase
{
    public int[] unlockSeconds = new int[3];
    public int[] chestCoins = new int[3];
    internal BoxesView boxesView;

    public static bool CheckBoxes()
    {
        for (int i = 0; i < 3; i++)
        {
            if (IsReady(i))
            {
                return true;
            }
        }
        return false;
    }

    static bool IsReady(int i)
    {
        PlayerData d = PlayerDataManager.instance.playerData;
        // Ready needs a chest, a started unlock and its end reached: a tick set 60 seconds ahead
        // stays not ready for 60 seconds.
        return d.chestNum[i] > 0 && d.chestOpenTick[i] != 0 && d.chestOpenTick[i] <= DateTime.Now.Ticks;
    }

    protected override void Register()
    {
        boxesView = (BoxesView)view;
        UIEventListener.Get(boxesView.backBt).onClick += go => UIManager.instance.ChangeToNextWin(UIManager.instance.mainWin);
        for (int i = 0; i < boxesView.chests.Length; i++)
        {
            // A per-iteration copy: a for loop's variable is shared by every closure, so without k
            // each button would use i after the loop, 3.
            int k = i;
            ChestItem c = boxesView.chests[i];
            UIEventListener.Get(c.shopBt).onClick += go => UIManager.instance.ShowPopWin(UIManager.instance.shopWin);
            UIEventListener.Get(c.unlockBt).onClick += go => Unlock(k);
            UIEventListener.Get(c.openBt).onClick += go => Open(k);
        }
    }

    public override void Show()
    {
        base.Show();
        for (int i = 0; i < boxesView.chests.Length; i++)
        {
            SetSlot(i);
        }
    }

    public override void OnEscape()
    {
        UIManager.instance.ChangeToNextWin(UIManager.instance.mainWin);
    }

    void SetSlot(int i)
    {
        PlayerData d = PlayerDataManager.instance.playerData;
        ChestItem c = boxesView.chests[i];
        int num = d.chestNum[i];
        // Checked first, so no chests means the shop button even if a tick is left over.
        if (num == 0)
        {
            c.SetShop();
        }
        else if (d.chestOpenTick[i] == 0)
        {
            c.SetUnlock(num);
        }
        else if (IsReady(i))
        {
            c.SetOpen(num);
        }
        else
        {
            c.SetLeftTime(new DateTime(d.chestOpenTick[i]), num);
        }
    }

    void Unlock(int i)
    {
        // Starts the countdown from now; with 3 * 3600 for kind 0 it ends three hours later.
        PlayerDataManager.instance.playerData.chestOpenTick[i] = DateTime.Now.AddSeconds(unlockSeconds[i]).Ticks;
        SetSlot(i);
    }

    /// <summary>
    /// Opens one chest of the kind for its coins; the next one of the kind waits to be unlocked.
    /// </summary>
    void Open(int i)
    {
        PlayerData d = PlayerDataManager.instance.playerData;
        d.chestNum[i]--;
        // With the tick cleared, SetSlot shows the shop instead when this was the last chest of
        // the kind.
        d.chestOpenTick[i] = 0;
        PlayerDataManager.instance.CoinNum += chestCoins[i];
        SetSlot(i);
    }

    public void ChestFinishCountDown(int chestIdx)
    {
        boxesView.chests[chestIdx].SetOpen(PlayerDataManager.instance.playerData.chestNum[chestIdx]);
    }
}
