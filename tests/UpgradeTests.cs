/*
 * Checks scene 0's upgrade, chest and daily mission windows through host commands and the windows'
 * static check methods. The constructor starts the host and waits 0.1 s before each test. Run
 * feeds commands in order and returns only the last one's output, so a trailing look returns the
 * screen. Data reads the live player data. Previews lists the active children of the 3D preview
 * loader, which are the models currently shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The upgrade windows with their previews and bottom bar, the red signs, the chest window and the
/// daily mission, in scene 0 as the host builds it.
/// </summary>
public class UpgradeTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test begins on a freshly started host.
    /// </summary>
    public UpgradeTests()
    {
        Host.Start();
        Host.Command("wait 0.1");
    }

    /// <summary>
    /// The outputs of the earlier commands are dropped.
    /// </summary>
    static string Run(params string[] commands)
    {
        string output = "";
        foreach (string c in commands)
        {
            output = Host.Command(c);
        }
        return output;
    }

    static PlayerData Data
    {
        get { return PlayerDataManager.instance.playerData; }
    }

    static List<string> Previews()
    {
        List<string> names = new List<string>();
        foreach (Transform t in UI3DLoader.instance.transform)
        {
            if (t.gameObject.activeSelf)
            {
                names.Add(t.name);
            }
        }
        return names;
    }

    [Fact]
    public void CharacterWindowShowsItsPreviewThatTurnsAndItsBarOpensTheOtherWindows()
    {
        // With 300 coins only the bar's second sign is on; turning the preview by 100 reports a
        // turn of 298.
        string look = Run("set coins 300", "click character", "look");
        Assert.Contains("window characterWin: [upgradeBt] [backBt] [levelTxt \"Lv 1\"] [priceTxt \"500\"]", look);
        Assert.Contains("preview: Player0(Clone) (turned 0)", look);
        Assert.Contains("bottom bar: itemSign0 off itemSign1 on itemSign2 off itemSign3 off", look);
        Assert.Contains("(turned 298)", Run("turn Player0(Clone) 100", "look"));
        BottomItem item = Host.Find("skateItem").GetComponent<BottomItem>();
        // An item shows its selected sprite only while it is held.
        UICamera.Press(item.gameObject, true);
        Assert.True(item.selectedSprite.enabled);
        UICamera.Press(item.gameObject, false);
        Assert.False(item.selectedSprite.enabled);
        // Each bar item opens its window, exactly one line shows a window's upgradeBt, and the
        // only active preview is the clone of the paired prefab.
        string[][] bar = { new[] { "skate", "Skate0" }, new[] { "superPower", "SuperPower" }, new[] { "uav", "UAV" }, new[] { "character", "Player0" } };
        foreach (string[] b in bar)
        {
            look = Run("click " + b[0] + "Item", "look");
            Assert.Contains("window " + b[0] + "Win:", look);
            Assert.Single(look.Split('\n'), l => l.Contains("Win: [upgradeBt]"));
            Assert.Equal(new[] { b[1] + "(Clone)" }, Previews());
        }
    }

    [Fact]
    public void PreviewIsLoadedOnceThenHiddenAndReactivatedAndAnUpgradeShowsItsEffectUntilThen()
    {
        // Upgrading adds an effect next to the preview. Going back hides the preview and the
        // loader's camera, and reopening reactivates the same clone, with two children in all, so
        // nothing is loaded twice.
        Run("set coins 500", "click character", "click upgradeBt");
        Assert.Equal(new[] { "Player0(Clone)", "Upgrade(Clone)" }, Previews());
        Run("click backBt");
        GameObject player = UI3DLoader.instance.transform.Find("Player0(Clone)").gameObject;
        Assert.False(player.activeSelf || UI3DLoader.instance.camera.enabled);
        Run("click character");
        Assert.True(player.activeSelf && UI3DLoader.instance.camera.enabled);
        Assert.Equal(new[] { "Player0(Clone)" }, Previews());
        Assert.Equal(2, UI3DLoader.instance.transform.childCount);
        // The skate upgrade shows a different effect, and going back leaves no active preview.
        Run("set coins 300", "click skateItem", "click upgradeBt");
        Assert.Equal(new[] { "Skate0(Clone)", "UIUpdate(Clone)" }, Previews());
        Run("click backBt");
        Assert.Empty(Previews());
    }

    [Fact]
    public void UpgradeSignsFollowTheCoinsAndTheNextLevelsPrice()
    {
        // redSign0 turns on between 299 and 300 coins at skate level 1, and buying spends all 300.
        Assert.DoesNotContain("[redSign0]", Run("set coins 299", "click character", "click backBt", "look"));
        Assert.Contains("[redSign0]", Run("set coins 300", "click character", "click backBt", "look"));
        Assert.DoesNotContain("[redSign0]", Run("click character", "click skateItem", "click upgradeBt", "click backBt", "look"));
        Assert.Equal(1, Data.skateLv);
        Assert.Equal(0, Data.coin);
        // At skate level 4, 600 coins cannot pay for the skate's next level but can pay for a UAV
        // upgrade.
        Data.skateLv = 4;
        Run("set coins 600");
        Assert.False(SkateWin.CheckStates());
        Assert.True(UAVWin.CheckStates());
        // itemSign3 stays off until level 5 has a star.
        Assert.Contains("itemSign3 off", Run("click character", "look"));
        Assert.Contains("itemSign3 on", Run("set star 5 1", "click characterItem", "look"));
    }

    [Fact]
    public void ChestSlotsShowEachStateAndTheCountdownEndOpensItsSlot()
    {
        // Sets chests of types 1 and 2 with type 2 counting down 0.3 s: chest2 shows x2 with
        // unlockBt and chest3 shows x1 with a timer, and CheckBoxes stays false until 0.4 s of
        // sleep makes chest3 openable.
        string look = Run("set chest 1 2", "set chest 2 1", "unlocking 2 0.3", "click staging", "look");
        Assert.Contains("[chest1] [shopBt] [chest2] [unlockBt] [numTxt \"x2\"] [chest3] [timeLeftTxt \"00:00:00\"] [numTxt \"x1\"] [backBt]", look);
        Assert.False(BoxesWin.CheckBoxes());
        Assert.Contains("[chest3] [openBt] [numTxt \"x1\"]", Run("sleep 0.4", "look"));
        Assert.True(BoxesWin.CheckBoxes());
        // Opening chest3 turns 0 coins into 1000.
        Assert.Contains("[chest3] [shopBt] [backBt]", Run("set coins 0", "click openBt", "look"));
        Assert.Equal(1000, Data.coin);
        // With unlocktime 5, the unlock shows 00:00:04, and chestOpenTick[1] lies 4 to 5 s from
        // now.
        Assert.Contains("[chest2] [timeLeftTxt \"00:00:04\"]", Run("unlocktime 5", "click unlockBt", "look"));
        Assert.InRange(new DateTime(Data.chestOpenTick[1]) - DateTime.Now, TimeSpan.FromSeconds(4), TimeSpan.FromSeconds(5));
    }

    [Fact]
    public void DailyMissionIsSetEachDayAndItsRewardWaitsUntilTaken()
    {
        // A mission day of yesterday forces a new mission: it is on with 0 of 5 done and an id
        // from 0 to 4, and the check returns false.
        Data.dailyMissionDay = DateTime.Today.AddDays(-1).Ticks;
        Data.isDailyMissionOn = false;
        Assert.False(DailyMissionWin.CheckDailyMission());
        Assert.True(Data.isDailyMissionOn && Data.missionHaveNum == 0 && Data.missionNeedNum == 5);
        Assert.InRange(Data.missionNeedID, 0, 4);
        // Collecting 5 shows redSign2 until getBt pays 200 coins and turns the mission off.
        Assert.Contains("[redSign2]", Run("collected 5", "click missions", "click closeBt", "look"));
        Assert.DoesNotContain("[redSign2]", Run("set coins 0", "click missions", "click getBt", "look"));
        Assert.Equal(200, Data.coin);
        Assert.False(DailyMissionWin.CheckDailyMission() || Data.isDailyMissionOn);
    }
}
