using UnityEngine;

/// <summary>
/// The chest won by a first 3-star clear: SetBox stores it among the player's chests for the chest
/// window; closing this window goes on to the result window.
/// </summary>
public class OpenBoxWin : WindowBase
{
    static readonly string[] boxes = { "baoXiang_Yin", "baoXiang_Jin", "baoXiang_Hei" };
    private static int boxIdx;
    public UISprite box;
    public GameObject okBt;

    public static void SetBox(int boxIndex, bool b)
    {
        boxIdx = boxIndex;
        PlayerDataManager.instance.playerData.chestNum[boxIndex]++;
    }

    protected override void Register()
    {
        UIEventListener.Get(okBt).onClick += Close;
    }

    public override void Show()
    {
        base.Show();
        box.spriteName = boxes[boxIdx];
    }

    void Close(GameObject go)
    {
        GameController.instance.AfterShowBox();
    }
}
