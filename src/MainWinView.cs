/*
 * The main menu's widgets: a button object for each menu entry, the redSign sprites and a
 * countdown label.
 */
using UnityEngine;

public class MainWinView : WindowView
{
    public GameObject back;
    public GameObject boxItem;
    public GameObject character;
    public CountDownLabel countDown;
    public GameObject endlessMode;
    public GameObject login;
    public GameObject missions;
    public UISprite[] redSign;
    public GameObject sale;
    public GameObject setting;
    public GameObject shop;
    public GameObject staging;
}
