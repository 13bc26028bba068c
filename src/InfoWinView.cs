/*
 * An info window's view: its ok and close buttons.
 */
using UnityEngine;

public class InfoWinView : WindowView
{
    public GameObject okBt;
    public GameObject closeBt;
}
