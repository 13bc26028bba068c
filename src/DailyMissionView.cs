/*
 * Widgets DailyMissionWin fills: the wanted patch, the progress text, and the get and close
 * buttons.
 */
using UnityEngine;

public class DailyMissionView : WindowView
{
    public UISprite patchIcon;
    public UILabel progressTxt;
    public GameObject getBt;
    public GameObject closeBt;
}
