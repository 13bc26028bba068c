/*
 * Tests the special modes of the run scene by starting levels through the host and stepping the
 * engine until a condition holds. Play starts a new game, starts a level and waits 3.5 seconds.
 * HeightsAhead lists the distinct heights of active coins more than 3 units ahead of the player,
 * which shows the height items are laid at. The tests cover the building section in its step
 * order, a revive during its fall, a fly level, the super power's flight, which section modes each
 * level allows, the endless slope and its hole, winning a fly level, and how often endless lays
 * the building.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The special modes of scene 1, through the host: the tall building section, a fly level, the
/// super power's flight.
/// </summary>
public class ModesTests
{
    static PlayerController Play(string command)
    {
        Host.Start();
        Progress.Play(command);
        Host.Command("wait 3.5");
        return GameController.instance.playerController;
    }

    static float[] HeightsAhead(PlayerController pc)
    {
        // Coins within 3 units of the player are left out, so coins already passed do not mix into
        // the heights.
        return Engine.Objects.FindAll(go => go.GetComponent<Coin>() != null && go.activeInHierarchy
            && go.transform.position.z > pc.transform.position.z + 3).Select(go => go.transform.position.y).Distinct().ToArray();
    }

    [Fact]
    public void ABuildingLevelGoesInUpOverTheRoofAndDownTheFallInStepOrderAndCountsIt()
    {
        PlayerController pc = Play("play 4");
        pc.invincible = true;
        // Invincibility keeps the run going until the building state comes, within 40 seconds.
        Assert.True(Engine.RunUntil(() => pc.fsm.CurrentStateID == StateID.Building, 40));
        Assert.InRange(pc.transform.position.z - BuildingModeMgr.instance.transform.position.z, 4, 6);
        List<BuildingModeState> steps = new List<BuildingModeState>();
        // Each change of building state is recorded once, and the loop ends when the player is
        // running again (Rock). On the roof the player and the coins ahead must be at height 62.
        // At JumpDown, invincibility is dropped and the player tilts right.
        Engine.RunUntil(() =>
        {
            BuildingModeState s = BuildingModeMgr.instance.currentState;
            if (steps.Count == 0 || steps[steps.Count - 1] != s)
            {
                steps.Add(s);
                if (s == BuildingModeState.BuildingTop)
                {
                    Assert.Equal(62, pc.transform.position.y);
                    Assert.Equal(new[] { 62f }, HeightsAhead(pc));
                }
                if (s == BuildingModeState.JumpDown)
                {
                    pc.invincible = false;
                    Host.Command("tilt 0.3");
                }
            }
            return pc.fsm.CurrentStateID == StateID.Rock;
        }, 40);
        // The recorded steps must equal the enum's values in declaration order, so every state
        // comes exactly once, in order.
        Assert.Equal((BuildingModeState[])Enum.GetValues(typeof(BuildingModeState)), steps.ToArray());
        Assert.Equal(1, pc.playerState.buildingCnt);
        Assert.True(GameController.instance.IsMissionFinished(1));
        Assert.Equal(0, pc.transform.position.y);
        // After the fall the player is on the ground in lane 1, the lane the right tilt steered
        // to.
        Assert.Equal(1, pc.lane);
        Host.Command("wait 2");
        Assert.True(GameController.instance.hasStart);
        Assert.Contains(HeightsAhead(pc), y => y < 1);
    }

    [Fact]
    public void AHitInTheFallOffersSaveMeAndTheRevivedPlayerFallsOnToTheGround()
    {
        PlayerController pc = Play("play 4");
        pc.invincible = true;
        Assert.True(Engine.RunUntil(() => BuildingModeMgr.instance.currentState == BuildingModeState.Fall, 60));
        pc.invincible = false;
        // The hit is sent during the fall with invincibility off, so save-me is offered within 2
        // seconds.
        pc.OnMessage(MsgType.HitOb);
        Assert.True(Engine.RunUntil(() => Host.Look().Contains("window saveMeWin"), 2));
        Host.Command("click reviveBt");
        Assert.True(Engine.RunUntil(() => pc.fsm.CurrentStateID == StateID.Rock, 20));
        Assert.Equal(1, pc.playerState.buildingCnt);
        Host.Command("wait 2");
        Assert.Contains(HeightsAhead(pc), y => y < 1);
    }

    [Fact]
    public void AFlyLevelStartsInThePlaneAtItemHeightSteersByTiltAndKeepsItsSpeed()
    {
        PlayerController pc = Play("play 9");
        Transform propeller = PlaneController.instance.plane.Find("propeller");
        Assert.Equal(StateID.Fly, pc.fsm.CurrentStateID);
        Assert.Equal(GameMode.FLy, GlobalData.currentGameMode);
        // The plane is attached under the player, and the drone is hidden for the whole flight.
        Assert.Equal(pc.transform, PlaneController.instance.plane.parent);
        Assert.False(pc.pet.gameObject.activeSelf);
        Assert.Equal(20, pc.transform.position.y);
        Assert.Equal(new[] { 20f }, HeightsAhead(pc));
        Quaternion turn = propeller.rotation;
        // A tilt of -0.3 held for 1 second moves the player to x -4.4. A later tilt of 0.05 brings
        // it back only slightly, to between -4.3 and -4.
        Host.Command("tilt -0.3");
        Host.Command("wait 1");
        Assert.NotEqual(turn, propeller.rotation);
        Assert.Equal(-4.4f, pc.transform.position.x, 3);
        Host.Command("tilt 0.05");
        Host.Command("wait 0.5");
        Assert.InRange(pc.transform.position.x, -4.3f, -4f);
        float z = pc.transform.position.z;
        // At a speed of 8.5 for 31 seconds the player covers 263.5 units, give or take 0.5.
        Host.Command("wait 31");
        Assert.Equal(8.5f, pc.gameSpeed);
        Assert.InRange(pc.transform.position.z - z, 8.5f * 31 - 0.5f, 8.5f * 31 + 0.5f);
        Assert.True(pc.playerState.coin > 0);
    }

    [Fact]
    public void TheSuperPowerFliesOverItsItemsForFlyTimeAndLandsBackRunning()
    {
        PlayerController pc = Play("play 2");
        // Swiping left in level 2 takes the player into the super power's pickup, which shows as
        // superFlyCnt becoming 1.
        Host.Command("swipe left");
        Assert.True(Engine.RunUntil(() => pc.playerState.superFlyCnt == 1, 15));
        Assert.Equal(GameMode.FLy, GlobalData.currentGameMode);
        Assert.True(PlaneController.instance.plane.gameObject.activeInHierarchy);
        Assert.True(Engine.RunUntil(() => pc.transform.position.y == 20, 2));
        Assert.Equal(StateID.Fly, pc.fsm.CurrentStateID);
        Assert.Equal(new[] { 20f }, HeightsAhead(pc));
        float t = Time.time;
        Assert.True(Engine.RunUntil(() => pc.fsm.CurrentStateID == StateID.Rock, 15));
        // The flight lasts between FlyTime and FlyTime + 2 seconds, measured from reaching height
        // 20 until running again.
        Assert.InRange(Time.time - t, PlayerState.FlyTime, PlayerState.FlyTime + 2);
        Assert.Equal(0, pc.transform.position.y);
        Assert.False(PlaneController.instance.plane.gameObject.activeInHierarchy);
        Assert.Equal(GameMode.Running, GlobalData.currentGameMode);
        Host.Command("wait 1");
        Assert.True(GameController.instance.hasStart);
        Assert.Contains(HeightsAhead(pc), y => y < 1);
    }

    [Fact]
    public void SectionsOfferTheBuildingToItsMissionAndToRandomLevelsAndFlyLevelsTheirPatterns()
    {
        Play("play 4");
        // Each array lists the section modes a level allows. Level 4, which has the building
        // mission, includes 120, and endless includes 100, 110 and 120.
        Assert.Equal(new[] { 1001, 1, 120, 2 }, DataManager.instance.GetAvailableMode());
        Play("play 3");
        Assert.Equal(new[] { 1001, 1, 2, 3 }, DataManager.instance.GetAvailableMode());
        Play("endless");
        Assert.Equal(new[] { 1, 2, 3, 4, 100, 110, 120 }, DataManager.instance.GetAvailableMode());
        Play("play 9");
        Assert.Equal(new[] { 200, 201 }, DataManager.instance.GetAvailableMode());
    }

    [Fact]
    public void EndlessRunsUpTheSlopeOntoItsItemsAndDownAndItsHoleRevivesAtItsRevivePoint()
    {
        PlayerController pc = Play("endless");
        pc.invincible = true;
        Assert.True(Engine.RunUntil(() => pc.transform.position.y == PlayerController.SlopeHeight, 60));
        Assert.Contains(13.78f, HeightsAhead(pc));
        // Finds the first active hole on the left (x below 0) that is still ahead of the player.
        Func<SlopeFailed> hole = () => Engine.Objects.Select(go => go.GetComponent<SlopeFailed>()).FirstOrDefault(f => f != null
            && f.gameObject.activeInHierarchy && f.transform.position.x < 0 && f.transform.position.z > pc.transform.position.z);
        Assert.True(Engine.RunUntil(() => hole() != null && hole().transform.position.z < pc.transform.position.z + 8, 60));
        Vector3 revive = hole().revivePos.position;
        pc.invincible = false;
        // The player gets an extra life before swiping into the hole, so falling in revives at the
        // hole's revive point instead of ending the run.
        pc.playerState.GetItem(BoostType.OneLife, null);
        Host.Command("swipe left");
        // The run goes on once the player is at the revive point's x and no longer moving there
        // after dying. The player is then still at slope height and within 1 unit past the point
        // in z.
        Assert.True(Engine.RunUntil(() => pc.transform.position.x == revive.x && !pc.shouldDieChangePos, 3));
        Assert.Equal(PlayerController.SlopeHeight, pc.transform.position.y);
        Assert.InRange(pc.transform.position.z - revive.z, 0, 1);
        Assert.True(Engine.RunUntil(() => pc.transform.position.y == 0, 10));
        Assert.False(pc.isOnSlope);
        Assert.Contains(HeightsAhead(pc), y => y < 1);
    }

    [Fact]
    public void TheFlyLevelIsWonInItsFirstThousandUnitsSteeringToItsBadges()
    {
        Transform player = Play("play 9").transform;
        // Each step steers toward the nearest badge within 14 units ahead. There is a 0.5 dead
        // zone, so a badge at x 2 with the player at 0 gives a tilt of 0.3.
        Assert.True(Engine.RunUntil(() =>
        {
            PatchItem patch = Engine.Objects.Select(go => go.GetComponent<PatchItem>()).FirstOrDefault(p => p != null
                && p.gameObject.activeInHierarchy && p.transform.position.z > player.position.z && p.transform.position.z < player.position.z + 14);
            float dx = (patch ? patch.transform.position.x : 0) - player.position.x;
            Host.Command("tilt " + (dx > 0.5f ? "0.3" : dx < -0.5f ? "-0.3" : "0"));
            return GameController.instance.hasFinishedMission;
        }, 120));
        // The level is won with 5 badges collected somewhere between z 700 and 1000.
        Assert.Equal(5, player.GetComponent<PlayerState>().currentMissionPatch);
        Assert.InRange(player.position.z, 700, 1000);
    }

    [Fact]
    public void EndlessLaysTheBuildingSectionAtMostOnceIn120s()
    {
        PlayerController pc = Play("endless");
        // last starts at -120 so the first building passes the check at any time. laid holds the
        // previous mode, so only a switch into mode 120 is checked against the one before.
        float last = -120;
        int laid = 0;
        Engine.RunUntil(() =>
        {
            pc.invincible = true;
            if (SceneManager.instance.currentMode == 120 && laid != 120)
            {
                Assert.True(Time.time >= last + 120);
                last = Time.time;
            }
            laid = SceneManager.instance.currentMode;
            return false;
        }, 360);
        // At least one building must have been laid during the 360 seconds.
        Assert.True(last > 0);
    }
}
