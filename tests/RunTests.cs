/*
 * Drives scene 1 through the host's text commands and checks the run's state after each step. Play
 * starts the host, opens the level with Progress.Play, which first grants a star on the level
 * before, and waits 3.5 seconds. It then returns the controller singleton that the tests read.
 * Shown finds a window object by name and reads its isShowing flag. The tests mix host commands
 * such as swipe, wait and click with direct calls on the controllers and player state, and read
 * the world back through Host.Look and Engine.Objects. Every test starts through Host.Start,
 * either directly or through Play.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The run of scene 1, through the host: levels and endless mode, input, missions, death, pause.
/// </summary>
public class RunTests
{
    /// <summary>
    /// Reads GameController.instance only after the wait, so the caller gets the controller of the
    /// run that was just started.
    /// </summary>
    static GameController Play(string command)
    {
        Host.Start();
        Progress.Play(command);
        // By 3.5 seconds of simulated time the run has begun; the first test asserts hasStart
        // straight after this.
        Host.Command("wait 3.5");
        return GameController.instance;
    }

    /// <summary>
    /// Returns false when no object has that name, so a window that was never built counts as
    /// hidden; any object it finds must carry a WindowBase.
    /// </summary>
    static bool Shown(string win)
    {
        GameObject go = Host.Find(win);
        return go != null && go.GetComponent<WindowBase>().isShowing;
    }

    [Fact]
    public void SwipesChangeLanesWithinThreeAndJumpAndSquat()
    {
        GameController gc = Play("play 3");
        PlayerController pc = gc.playerController;
        Assert.True(gc.hasStart);
        // Two left swipes from the start leave lane -1, so the lane stops at the edge; three right
        // swipes later stop at lane 1, which gives lanes -1 to 1.
        Host.Command("swipe left");
        Host.Command("swipe left");
        Assert.Equal(-1, pc.lane);
        // After 0.3 s the move is finished and lane -1 sits at x = -2, so lanes are 2 units apart.
        Host.Command("wait 0.3");
        Assert.Equal(-2, pc.transform.position.x, 2);
        Host.Command("swipe right");
        Host.Command("swipe right");
        Host.Command("swipe right");
        Assert.Equal(1, pc.lane);

        // A second up swipe while airborne is not a second jump: jumpCnt stays 1.
        Host.Command("swipe up");
        Host.Command("swipe up");
        Assert.True(pc.transform.position.y > 1);
        Assert.Equal(1, gc.playerState.jumpCnt);
        Host.Command("wait 0.8");
        Assert.Equal(0, pc.transform.position.y, 3);
        // DoubleJump allows two jumps in the air; jumpCnt counts every jump of the run and is not
        // reset on landing, so 1 + 2 = 3.
        gc.playerState.GetItem(BoostType.DoubleJump, null);
        Host.Command("swipe up");
        Host.Command("swipe up");
        Assert.Equal(3, gc.playerState.jumpCnt);
        // Lets the double jump land before the squat is tried.
        Host.Command("wait 1.5");

        Host.Command("swipe down");
        Assert.True(pc.isSquat);
        // The squat ends on its own within 0.7 s.
        Host.Command("wait 0.7");
        Assert.False(pc.isSquat);
        Assert.True(gc.playerState.score > 0);
        // Look prints labels with their text in brackets; only the score label's presence is
        // checked here.
        Assert.Contains("[scoreLabel \"", Host.Look());
    }

    [Fact]
    public void EndlessSpeedsUpEvery30sToTwentyRecyclesItemsAndLogsItsMinutes()
    {
        // Console output is captured because a logged event is checked after the run; the finally
        // block restores stdout even when an assert fails.
        StringWriter log = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(log);
        try
        {
            GameController gc = Play("endless");
            PlayerController pc = gc.playerController;
            Assert.Equal(9, pc.gameSpeed);
            Assert.DoesNotContain("mission0", Host.Look());
            // Invincibility keeps the run alive through 61 s of waiting.
            pc.invincible = true;
            Host.Command("wait 30");
            // After 30 s the speed rises one step, from 9 to 10.
            Assert.Equal(10, pc.gameSpeed);
            // Setting 20 directly and waiting past the next 30 s mark shows the speed goes no
            // higher than 20.
            pc.gameSpeed = 20;
            Host.Command("wait 31");
            Assert.Equal(20, pc.gameSpeed);

            // Every active root item other than coins must lie no more than removeOffset + 2
            // behind the camera, so passed items are removed, and at least one must lie ahead, so
            // new ones keep being laid.
            float cameraZ = Camera.main.transform.position.z;
            int ahead = 0;
            foreach (GameObject go in Engine.Objects)
            {
                GameItem item = go.GetComponent<GameItem>();
                if (item != null && go.transform.parent == null && go.activeSelf && !(item is Coin))
                {
                    Assert.True(go.transform.position.z > cameraZ - item.removeOffset - 2, go.name);
                    ahead += go.transform.position.z > cameraZ ? 1 : 0;
                }
            }
            Assert.True(ahead > 0);

            // Without invincibility the hit ends the run, and giving up leads to the result
            // window.
            pc.invincible = false;
            pc.OnMessage(MsgType.HitOb);
            Host.Command("wait 0.5");
            Host.Command("click giveUpBt");
            Assert.True(Shown("resultWin"));
            Assert.True(gc.inResultWin);
        }
        finally
        {
            Console.SetOut(stdout);
        }
        // 61 s of endless play is logged as 1; this is checked once stdout is restored.
        Assert.Contains("PlayEndlessModeTime 1", log.ToString());
    }

    [Fact]
    public void TheFirstItemLaidAfterAClearIsNotRemovedAtOnce()
    {
        // Clears all items and lays the first running pattern 20 units ahead of the camera. After
        // one engine step, the pattern's first item must still be active at its pattern position
        // plus that base.
        Play("endless");
        ItemPattern p = DataManager.instance.runningModes[0];
        Vector3 basePos = new Vector3(0, 0, CameraController.instance.mTransform.position.z + 20);
        GameItemManager.instance.Clear();
        GameItemManager.instance.ChangeMode(p, p.length, basePos, 1, true);
        Engine.Step();
        Vector3 first = p.itemArray[0].position + basePos;
        Assert.Contains(Engine.Objects, go => go.activeInHierarchy && go.GetComponent<GameItem>() != null && go.transform.position == first);
    }

    /// <summary>
    /// Setting currentMissionPatch to 3 leaves the run at 1 star with missions unfinished; 50 coins
    /// and 200 distance then finish them within one engine step.
    /// </summary>
    static void FinishAll(GameController gc)
    {
        PlayerState ps = gc.playerState;
        ps.currentMissionPatch = 3;
        Host.Command("wait 0.2");
        Assert.Equal(1, gc.GetStars());
        Assert.True(gc.gameMissions != null && !gc.hasFinishedMission);
        for (int i = 0; i < 50; i++)
        {
            ps.AddCoin();
        }
        ps.AddDistance(200);
        Engine.Step();
        Assert.True(gc.hasFinishedMission);
        // Finishing slows time to 0.1 and restores it to 1 within a second; the last 3 s let the
        // end windows appear.
        Assert.Equal(0.1f, Time.timeScale, 3);
        Host.Command("wait 1");
        Assert.Equal(1, Time.timeScale);
        Host.Command("wait 3");
    }

    [Fact]
    public void ThreeMissionsDoneFinishSlowlySaveStarsAndGiveTheChestOnce()
    {
        GameController gc = Play("play 2");
        string look = Host.Look();
        Assert.Contains("Collect 3 badges", look);
        Assert.Contains("Score 2000 points", look);
        FinishAll(gc);
        PlayerData pd = PlayerDataManager.instance.playerData;
        // levelStar is zero-based, so index 1 is level 2; finishing it opens level 3 and adds one
        // chest to chestNum[0].
        Assert.Equal(3, pd.levelStar[1]);
        Assert.Equal(3, pd.nextLevel);
        Assert.Equal(1, pd.chestNum[0]);
        Assert.True(Shown("openBoxWin"));
        // The chest window comes first, and its ok button leads to the result window.
        Host.Command("click okBt");
        Assert.True(Shown("resultWin"));
        Assert.True(gc.inResultWin);

        // Finishing level 2 again leaves chestNum[0] at 1, so the chest is given once, and
        // starsRemain ends at 3.
        Progress.Play("play 2");
        Host.Command("wait 3.5");
        FinishAll(GameController.instance);
        Assert.True(Shown("resultWin"));
        Assert.Equal(1, pd.chestNum[0]);
        Assert.Equal(3, pd.starsRemain);
    }

    [Fact]
    public void AHitOffersSaveMeReviveClearsAheadAndGivingUpSavesTheStars()
    {
        GameController gc = Play("play 2");
        PlayerController pc = gc.playerController;
        // With no input the run meets an obstacle within 20 s; the run stops and saveMeWin opens.
        Assert.True(Engine.RunUntil(() => Shown("saveMeWin"), 20));
        Assert.False(gc.hasStart);
        // The barrier that was hit is the active one within 2 units of the player along z.
        GameObject barrier = Engine.Objects.Find(go => go.name.StartsWith("Barrier") && go.activeSelf
            && Mathf.Abs(go.transform.position.z - pc.transform.position.z) < 2);
        Assert.NotNull(barrier);

        // Reviving returns to gameWin with an invincibility that ends within 2.5 s, and it
        // deactivates that barrier.
        Host.Command("click reviveBt");
        Assert.True(Shown("gameWin"));
        Assert.True(gc.hasStart && pc.invincible);
        Assert.False(barrier.activeSelf);
        Host.Command("wait 2.5");
        Assert.False(pc.invincible);

        // With currentMissionPatch at 3, giving up after a second hit saves 1 star for level 2,
        // which the label shows as 1/3.
        gc.playerState.currentMissionPatch = 3;
        pc.OnMessage(MsgType.HitOb);
        Assert.True(Engine.RunUntil(() => Shown("saveMeWin"), 2));
        Host.Command("click giveUpBt");
        Assert.True(Shown("resultWin"));
        PlayerData pd = PlayerDataManager.instance.playerData;
        Assert.Equal(1, pd.levelStar[1]);
        Assert.Equal(1, pd.starsRemain);
        Assert.Contains("[starLabel \"1/3\"]", Host.Look());
    }

    [Fact]
    public void PauseStopsTheRunAndResumeGoesOn()
    {
        GameController gc = Play("play 4");
        Transform player = gc.player;
        Host.Command("click pauseButton");
        Assert.True(Shown("pauseWin"));
        // Pause sets timeScale to 0, so a second of waiting leaves z unchanged; after resume, one
        // second moves the player more than 5 units.
        Assert.Equal(0, Time.timeScale);
        float z = player.position.z;
        Host.Command("wait 1");
        Assert.Equal(z, player.position.z);
        Host.Command("click resumeBt");
        Assert.True(Shown("gameWin"));
        Host.Command("wait 1");
        Assert.True(player.position.z > z + 5);
    }

    [Fact]
    public void BoostsTakeOneSlotEachUntilTheirTimeEnds()
    {
        GameController gc = Play("play 3");
        PlayerState ps = gc.playerState;
        BoostCD[] slots = UIManager.instance.gameWin.gameView.boostCDArray;
        gc.playerController.invincible = true;
        // A second Magnet takes no new slot: Magnet fills slot 0, DoubleScore fills slot 1 and
        // sets multiply to 2, and slot 2 stays hidden.
        ps.GetItem(BoostType.Magnet, null);
        ps.GetItem(BoostType.Magnet, null);
        ps.GetItem(BoostType.DoubleScore, null);
        Assert.Equal("xiTieShi", slots[0].boostIcon.spriteName);
        Assert.Equal("daoJu_cheng er", slots[1].boostIcon.spriteName);
        Assert.False(slots[2].isShowBoostCD);
        Assert.Equal(2, ps.multiply);
        Assert.True(ps.HasMagnet);
        // Both boosts end by 10.5 s, which frees their slots and drops multiply back to 1.
        Host.Command("wait 10.5");
        Assert.False(slots[0].isShowBoostCD || slots[1].isShowBoostCD);
        Assert.Equal(1, ps.multiply);

        gc.playerController.invincible = false;
        // OneLife takes the freed slot 0; a hit then spends it, so the run goes on with
        // invincibility while the slot and extraLife are cleared.
        ps.GetItem(BoostType.OneLife, null);
        Assert.True(slots[0].isShowBoostCD);
        gc.playerController.OnMessage(MsgType.HitOb);
        Assert.True(gc.hasStart && gc.playerController.invincible);
        Assert.False(slots[0].isShowBoostCD || ps.extraLife);
    }

    [Fact]
    public void OwnedStartPropsAreOfferedAfterTheIntroAndSpentOnAClick()
    {
        Host.Start();
        PlayerData pd = PlayerDataManager.instance.playerData;
        // One owned item in shop start slot 2 is set before the level loads; the panel is open by
        // 6.3 s, and its first button spends that item.
        pd.shopStartItems[2] = 1;
        Progress.Play("play 3");
        Host.Command("wait 6.3");
        Host.Command("click startPropBt0");
        Assert.Equal(0, pd.shopStartItems[2]);
        PlayerController pc = GameController.instance.playerController;
        // The speed-up makes the player invincible and moves it more than 15 units in one second,
        // after which the panel is removed.
        Assert.True(GameController.instance.playerState.useOneSpeedUp && pc.invincible);
        float z = pc.transform.position.z;
        Host.Command("wait 1");
        Assert.True(pc.transform.position.z - z > 15);
        Assert.Null(Host.Find("startPropRoot"));
    }

    [Fact]
    public void StartPropPanelOffersTheItemsBoughtInTheShop()
    {
        Host.Start();
        // Items owned in slots 0 and 2 fill buttons 0 and 1 in order, and the empty slots are
        // skipped.
        PlayerDataManager.instance.playerData.shopStartItems = new[] { 1, 0, 1, 0 };
        Progress.Play("play 2");
        Host.Command("wait 6.3");
        Assert.Contains("[startPropBt0] [prop0 daoJu_cheng er] [startPropBt1] [prop1 daoJu_500] [progressBar]", Host.Look());
    }

    [Fact]
    public void TheSprintIsAStateWithItsClipsThatLaysNoBuildingOrSlopeAndRunsOnAfter()
    {
        Host.Start();
        // Buys shop item 2 with 300 coins, grants a star on level 7 to open endless mode, and uses
        // the first start prop 3.2 s in.
        foreach (string c in new[] { "set coins 300", "click shop", "click buyBt2", "click shopClose", "set star 7 1", "endless", "wait 3.2", "click startPropBt0" })
        {
            Host.Command(c);
        }
        PlayerController pc = GameController.instance.playerController;
        Assert.Equal(StateID.Sprint, pc.fsm.CurrentStateID);
        Assert.True(pc.playerAnimation.IsPlay(AnimationType.SprintBegin));
        float z = pc.transform.position.z;
        // currentMode holds the pattern being laid; during the sprint each change of it must be to
        // a value below 110.
        int laid = SceneManager.instance.currentMode;
        Assert.True(Engine.RunUntil(() =>
        {
            Assert.True(SceneManager.instance.currentMode == laid || SceneManager.instance.currentMode < 110);
            laid = SceneManager.instance.currentMode;
            return pc.fsm.CurrentStateID == StateID.Rock;
        }, 25));
        // The sprint covers 500 units, plus or minus 1, and ends in the Rock state with SprintEnd
        // playing and invincibility off.
        Assert.InRange(pc.transform.position.z - z, 499, 501);
        Assert.True(pc.playerAnimation.IsPlay(AnimationType.SprintEnd) && !pc.invincible);
    }
}
