/*
 * Checks the menu scene through the host's commands: window buttons, the shop, unlocking endless
 * mode and levels, scrolling the map, mission details, coin and gem labels, pop-ups, and going
 * back. Menu starts a new game, waits 0.1 seconds for the map to be built, then hands its commands
 * to Do. Do runs commands in order and returns only the last one's output, so most calls end with
 * "look". Shown looks for "window name:" in the printed scene, and CameraZ reads the map camera's
 * depth.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Scene 0 as the host builds it: the main window, the level map, the mission, info and dialog
/// windows, coins and gems, and the start of a level or of endless mode.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// A new game with the map set up; then the commands, returning what the last one printed.
    /// </summary>
    static string Menu(params string[] commands)
    {
        Host.Start();
        Host.Command("wait 0.1");
        return Do(commands);
    }

    static string Do(params string[] commands)
    {
        string output = "";
        foreach (string c in commands)
        {
            output = Host.Command(c);
        }
        return output;
    }

    static bool Shown(string window)
    {
        // The trailing colon makes the match exact, so a window name that starts with another
        // window's name does not count.
        return Host.Look().Contains("window " + window + ":");
    }

    static float CameraZ()
    {
        return UIScene.instance.sceneMainCamera.transform.position.z;
    }

    [Fact]
    public void MainWindowButtonsOpenTheirWindowsAndGoBack()
    {
        Assert.Contains("[endlessMode] [missions] [setting] [shop] [staging]", Menu("look"));
        // Each triple is a button, the window it opens and that window's close button. The main
        // window stays shown under each pop-up.
        foreach (string[] pair in new[] { new[] { "setting", "settingWin", "settingClose" }, new[] { "shop", "shopWin", "shopClose" } })
        {
            Do("click " + pair[0]);
            Assert.True(Shown(pair[1]) && Shown("mainWin"));
            Do("click " + pair[2]);
            Assert.False(Shown(pair[1]));
        }
        // From the main window, back leads to the level map (playWin) and play leads back again.
        Do("click back");
        Assert.True(Shown("playWin") && !Shown("mainWin"));
        Do("click play");
        Assert.True(Shown("mainWin") && !Shown("playWin"));
    }

    [Fact]
    public void ShopSellsStartItemsForTheirCoinsAndNothingWhenShort()
    {
        // 1000 coins pay for item 0 and for item 2 at 300, leaving 300, so item 0 cost 400. That
        // is below item 1's 600, so clicking buyBt1 buys nothing and its count stays x0.
        string look = Menu("set coins 1000", "click shop", "click buyBt0", "click buyBt2", "click buyBt1", "look");
        Assert.Contains("[numTxt0 \"x1\"] [buyBt1 daoJu_fuHuo] [priceTxt1 \"600\"] [numTxt1 \"x0\"] [buyBt2 daoJu_500] [priceTxt2 \"300\"] [numTxt2 \"x1\"]", look);
        Assert.Contains("[coinLabel \"300\"]", look);
        Assert.Equal(new[] { 1, 0, 1, 0 }, PlayerDataManager.instance.playerData.shopStartItems);
    }

    [Fact]
    public void EndlessModeNeedsAStarOnLevelSeven()
    {
        Assert.Contains("tip \"Complete level 7 to unlock ENDLESS MODE!\"", Menu("click endlessMode", "look"));
        // The lock tip goes away within 1.2 seconds and no scene loads.
        Assert.DoesNotContain("tip", Do("wait 1.2", "look"));
        Assert.Equal(0, Application.loadedLevel);
        // One star on level 7 is enough for endless mode to load scene 1 within 0.3 seconds.
        Do("set star 7 1", "click endlessMode", "wait 0.3");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(GameMode.EndlessMode, GlobalData.startGameMode);
    }

    [Fact]
    public void MapOpensALevelOnceTheOneBeforeHasAStar()
    {
        string look = Menu("look");
        Assert.Contains("LevelOne1 open digit 1 stars 0", look);
        Assert.Contains("LevelOne2 locked stars 0", look);
        Assert.Equal("no active object level2", Do("click level2"));
        // "menu" reloads the map after the stars change. Level 2 opens because level 1 has stars,
        // and level 3 stays locked because level 2 has 0.
        look = Do("set star 1 2", "set star 2 0", "menu", "wait 0.1", "look");
        Assert.Contains("LevelOne1 open digit 1 stars 2", look);
        Assert.Contains("LevelOne2 open digit 2 stars 0", look);
        Assert.Contains("LevelOne3 locked stars 0", look);
    }

    [Fact]
    public void DragScrollsTheMapAndSpringsBackPastItsLimits()
    {
        Menu();
        MoveCamera move = Object.FindObjectOfType<MoveCamera>();
        Do("drag 100");
        // A 100-pixel drag pushes the camera past zMin, and within 0.5 seconds it springs back to
        // the limit.
        Assert.True(CameraZ() < move.zMin);
        Do("wait 0.5");
        Assert.Equal(move.zMin, CameraZ(), 3);
        Do("drag -1000");
        Assert.True(CameraZ() > move.zMax);
        Do("wait 0.5");
        Assert.Equal(move.zMax, CameraZ(), 3);
        // 60 pixels move the camera 3 units; its momentum carries it further.
        Do("drag 60", "wait 2");
        Assert.InRange(CameraZ(), move.zMin, move.zMax - 4);
    }

    [Fact]
    public void LevelClickShowsItsMissionsAndPlayStartsIt()
    {
        // Three stars on level 1 show all three stars, the 50-coin reward and the reward-taken
        // mark.
        string look = Menu("set star 1 3", "menu", "wait 0.1", "click level1", "look");
        Assert.Contains("[title \"Level 01\"] [stars0 star] [stars1 star] [stars2 star] [coin \"50\"] [rewardGot]", look);
        Do("click closeBt");
        Assert.False(Shown("missionWin"));
        look = Do("click level2", "look");
        Assert.Contains("[stars0 star_gray]", look);
        Assert.DoesNotContain("rewardGot", look);
        Assert.Contains("[contents0 \"Collect 3 badges\"] [contents1 \"Collect 50 coins\"] [contents2 \"Score 2000 points\"]", look);
        // Play briefly loads scene 2 and is in scene 1 within 0.2 seconds, with the chosen level
        // and running mode stored in GlobalData.
        Do("click playBt");
        Assert.Equal(2, Application.loadedLevel);
        Do("wait 0.2");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(GameMode.Running, GlobalData.startGameMode);
        Assert.Equal(2, GlobalData.SelectedLevelIndex);
    }

    [Fact]
    public void FlyLevelStartsInFlyMode()
    {
        // A star on level 8 opens level 9, and clicking it alone sets fly mode without pressing
        // play.
        Menu("set star 8 1", "menu", "wait 0.1", "click level9");
        Assert.Equal(GameMode.FLy, GlobalData.startGameMode);
    }

    [Fact]
    public void InfoWindowHidesOnOkAndClose()
    {
        // Menu calls Host.Start, so each button is tried on a new game.
        foreach (string button in new[] { "okBt", "closeBt" })
        {
            Menu("click setting", "click info");
            Assert.True(Shown("infoWin"));
            Do("click " + button);
            Assert.False(Shown("infoWin"));
        }
    }

    [Fact]
    public void CoinAndGemLabelsFollowTheirNumbers()
    {
        Assert.Contains("[gemLabel \"7\"] [coinLabel \"500\"]", Menu("set coins 500", "set gems 7", "look"));
        // Changing coins while on the map still shows in the label once the main window opens
        // again.
        Do("click back", "set coins 20", "click play");
        Assert.Contains("[coinLabel \"20\"]", Do("set gems 3", "look"));
    }

    [Fact]
    public void MainWindowPopUpsFollowThePlayersData()
    {
        // These flags are static and last across tests, so they are switched off first to keep the
        // pop-ups predictable.
        GlobalData.ShowSale = GlobalData.ShowDaily = false;
        string look = Menu("look");
        Assert.DoesNotContain("dialogWin", look);
        Assert.Contains("[countDown \"47:59:", look);
        // A star on level 3 brings the rate dialog. Answering no leaves yesClick false and shows
        // the sale window next.
        look = Do("set star 3 1", "menu", "look");
        Assert.Contains("[text \"Do you like the game? Rate it!\"]", look);
        look = Do("click noBt", "look");
        Assert.False(DialogWin.yesClick);
        Assert.DoesNotContain("dialogWin", look);
        Assert.Contains("window saleWin", look);
        // Setting a chest brings the box item and its tutorial.
        look = Do("click saleClose", "set chest 0 1", "menu", "look");
        Assert.Contains("[boxItem box]", look);
        Assert.True(TutorialBox.isShowingTutorial);
        // With these enter and daily values, the box and the sale give way to the daily reward
        // window.
        look = Do("set enter 49", "set daily 1", "menu", "look");
        Assert.DoesNotContain("boxItem", look);
        Assert.DoesNotContain("sale", look);
        Assert.Contains("window dialyRewardWin", look);
        // loginDay is static, so it is reset here so the next test does not see it.
        AndroidController.loginDay = -1;
    }

    [Fact]
    public void TheLastLevelWonKeepsTheMarkerOnTheMap()
    {
        Assert.Contains("select on LevelOne9", Menu("set star 9 1", "menu", "look"));
    }

    [Fact]
    public void TheSaleButtonGoesWhenItsCountdownEnds()
    {
        // The enter value is set just short of where the sale's countdown ends, so a 1.5-second
        // sleep is enough for the sale button to be gone.
        Assert.Contains("[sale]", Menu("set enter 47.9997", "menu", "look"));
        Assert.Equal("no active object sale", Do("sleep 1.5", "click sale"));
    }

    [Fact]
    public void HomeFromAResultOpensTheNextLevelOnceThisOneHasAStar()
    {
        // With 1 star the mission patch is 3, and home opens the mission window for level 3. With
        // 0 it is 0, and level 2's window opens again.
        foreach (int stars in new[] { 1, 0 })
        {
            Host.Start();
            Progress.Play("play 2");
            Do("wait 3.5");
            PlayerState.instance.currentMissionPatch = 3 * stars;
            PlayerController pc = GameController.instance.playerController;
            pc.invincible = false;
            // Invincibility is turned off and a hit is sent directly, so the run ends on that hit
            // and the result window shows.
            pc.OnMessage(MsgType.HitOb);
            Do("wait 1", "click giveUpBt", "click homeBt", "wait 0.2");
            Assert.Contains("[title \"Level 0" + (2 + stars) + "\"]", Host.Look());
        }
    }

    [Fact]
    public void BackGoesFromTheMainWindowToTheMapAndPausesAndResumesARun()
    {
        // Three presses of back go from the mission window to the map. Inside a run, back pauses
        // with timeScale 0 and pressing it again resumes at 1.
        Menu("click level1", "back", "back", "back");
        Assert.True(Shown("playWin") && !Shown("mainWin") && !Shown("missionWin"));
        Progress.Play("play 1");
        Do("wait 4", "back");
        Assert.True(Shown("pauseWin") && Time.timeScale == 0);
        Do("back");
        Assert.True(Shown("gameWin") && Time.timeScale == 1);
    }
}
