/*
 * Plays level 5 (the shoot mission) and level 3 through the host's text commands, then checks the
 * drone against what Host.Look prints and against player, pet and mission state. Play starts a
 * level and lets time run, Targets gathers the active shoot targets nearest first, and Put moves
 * one of them relative to the player. The tests cover one shot from start to finish, following and
 * ammo by drone level, the last bullet, buying ammo, which target gets chosen, and reused targets.
 * Each test calls Host.Start before anything else, so no state carries over between tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The drone on level 5 (shoot mission) and level 3.</summary>
public class DroneTests
{
    /// <summary>
    /// Starts a level with Progress.Play, runs the given number of seconds through the host's wait
    /// command, then returns the player's pet. It needs Host.Start to have run first.
    /// </summary>
    static Pet Play(string command, float wait)
    {
        Progress.Play(command);
        Host.Command("wait " + wait);
        return GameController.instance.playerController.pet;
    }

    /// <summary>
    /// Looks at every engine object for a ShootItem and keeps only the active ones. They are sorted
    /// by z, so index 0 is the target furthest back.
    /// </summary>
    static ShootItem[] Targets()
    {
        return Engine.Objects.Select(g => g.GetComponent<ShootItem>()).Where(s => s != null && s.gameObject.activeSelf)
            .OrderBy(s => s.transform.position.z).ToArray();
    }

    /// <summary>
    /// A lane becomes x by doubling it, so lanes -1, 0 and 1 land at x -2, 0 and 2. dz is measured
    /// from the player's current z: with the player at z 50, a dz of 20 puts the target at z 70.
    /// </summary>
    static void Put(ShootItem t, float lane, float dz)
    {
        t.transform.position = new Vector3(lane * 2, 0, GameController.instance.player.position.z + dz);
    }

    [Fact]
    public void ATapShootsWithBeamBoomCoinsAndCountsTheMission()
    {
        Host.Start();
        Pet pet = Play("play 5", 10);
        PlayerState ps = PlayerState.instance;
        Assert.Contains("[clickObj click]", Host.Look());
        Assert.Contains("marker z 72.0", Host.Look());
        int coins = ps.coin;
        // One tap takes the ammo from 5 down to 4 and switches the laser on. The laser is off
        // again within 0.3 seconds.
        Host.Command("tap");
        Assert.Contains("[uavHave \"4\"] [uavNeed \"/5\"]", Host.Look());
        Assert.True(pet.laser.gameObject.activeSelf);
        Host.Command("wait 0.3");
        Assert.False(pet.laser.gameObject.activeSelf);
        // One shot moves the mission a fifteenth of the way, compared to 3 decimal places.
        Assert.Equal(1f / 15, GameController.instance.GetMissionProgress(), 3);
        Assert.Contains("shot 1, boom z 72.0", Host.Look());
        Host.Command("wait 1.5");
        // The 7 coins from the destroyed target arrive over the next 1.5 seconds, not at the
        // moment of the shot.
        Assert.Equal(coins + 7, ps.coin);
        Assert.All(Targets(), t => Assert.Equal(ShootItemType.Target1, t.itemType));
        Host.Command("swipe left");
        Host.Command("wait 1.5");
        Assert.Contains("marker z 102.0", Host.Look());
        // As a pool does: the aimed target goes and comes back; leaving its lane still drops the marker.
        GameObject aimed = Targets().First(t => t.transform.position.z > 100).gameObject;
        aimed.SetActiveRecursively(false);
        aimed.SetActiveRecursively(true);
        Host.Command("wait 0.1");
        Host.Command("swipe right");
        // The tap button and the marker disappear once the player has left the aimed target's
        // lane.
        Assert.DoesNotContain("marker", Host.Look());
        Assert.DoesNotContain("clickObj", Host.Look());
    }

    [Fact]
    public void DroneFollowsWithAmmoByLevelAndEmptyLaneTapsDoNothing()
    {
        Host.Start();
        // The drone level is set before the level starts, and with level 5 the ammo reads 14 of
        // 14.
        PlayerDataManager.instance.playerData.uavLv = 5;
        Pet pet = Play("play 3", 3.5f);
        Assert.Contains("[uavHave \"14\"] [uavNeed \"/14\"]", Host.Look());
        Host.Command("swipe left");
        Host.Command("wait 2");
        Vector3 d = pet.transform.position;
        // After swiping left, the drone follows to near x -2 (lane -1 doubled) and stays 0.3
        // behind the player in z.
        Assert.InRange(d.x, -2.5f, -1.5f);
        Assert.Equal(GameController.instance.player.position.z - 0.3f, d.z, 2);
        // A tap with no target in the lane uses no ammo and does not fire the laser.
        Host.Command("tap");
        Assert.Equal(14, pet.numHave);
        Assert.False(pet.laser.gameObject.activeSelf);
    }

    [Fact]
    public void LastBulletBringsBuyButtonThenTapsOnlyWarn()
    {
        Host.Start();
        Pet pet = Play("play 5", 10);
        // Ammo is forced down to one so the next tap fires the last bullet.
        pet.numHave = 1;
        Host.Command("tap");
        Assert.Contains("[buyAmmoBt]", Host.Look());
        Assert.DoesNotContain("cdSprite", Host.Look());
        Host.Command("wait 2");
        Host.Command("swipe left");
        Host.Command("wait 1");
        Assert.DoesNotContain("marker", Host.Look());
        Assert.DoesNotContain("clickObj", Host.Look());
        Host.Command("tap");
        Assert.Contains("[noAmmo]", Host.Look());
        // After 5.5 seconds the buy button is gone and only the one real shot was counted.
        Host.Command("wait 5.5");
        Assert.Equal(1, PlayerState.instance.shootCnt);
        Assert.DoesNotContain("buyAmmoBt", Host.Look());
        // 6 - 4 laid out + the shot one, back once passed.
        Assert.Equal(3, GameItemManager.instance.GetPool(ItemName.ShootTarget).Count);
    }

    [Fact]
    public void TwoGemsBuyFiveBulletsElseTheDialogFreezesTime()
    {
        Host.Start();
        Pet pet = Play("play 5", 5);
        UIManager.instance.gameWin.ShowBuyAmmoButton();
        // With 3 gems the purchase costs 2, leaving 1, and adds 5 bullets to the 5 already held,
        // making 10.
        Host.Command("set gems 3");
        Host.Command("click buyAmmoBt");
        Assert.Equal(1, PlayerDataManager.instance.GemNum);
        Assert.Contains("[uavHave \"10\"]", Host.Look());
        Assert.Contains("tip \"Success!\"", Host.Look());
        Assert.DoesNotContain("buyAmmoBt", Host.Look());
        UIManager.instance.gameWin.ShowBuyAmmoButton();
        Host.Command("click buyAmmoBt");
        // While the not-enough-gems dialog is open, time is slowed to 0.0001 rather than stopped.
        Assert.Equal(0.0001f, Time.timeScale);
        Assert.Contains("Not enough gems!", Host.Look());
        Host.Command("set gems 2");
        // Gems are raised to 2 before No is clicked, so the purchase goes through on close: 10 + 5
        // = 15 bullets and 0 gems.
        Host.Command("click noBt");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(15, pet.numHave);
        Assert.Equal(0, PlayerDataManager.instance.GemNum);
        // Yes goes to the shop; time runs again and the purchase is retried once it closes.
        UIManager.instance.gameWin.ShowBuyAmmoButton();
        Host.Command("click buyAmmoBt");
        Host.Command("click yesBt");
        Assert.Equal(0.0001f, Time.timeScale);
        Assert.Contains("window shopWin", Host.Look());
        // Gems are set while the shop is open, so the retry after closing succeeds and the ammo
        // goes from 15 to 20.
        Host.Command("set gems 2");
        Host.Command("click shopClose");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(20, pet.numHave);
    }

    [Fact]
    public void NearestInLaneWithin30AheadOnceACooldown()
    {
        Host.Start();
        Pet pet = Play("play 5", 3.5f);
        ShootItem[] t = Targets();
        // One target is 3 behind, one is 20 ahead in the player's lane, and one is 10 ahead in the
        // next lane. Only the one in the same lane and ahead can be hit.
        Put(t[0], 0, -3);
        Put(t[1], 0, 20);
        Put(t[2], 1, 10);
        // Two taps in a row still spend a single bullet, 5 becoming 4, because the second falls
        // inside the cooldown.
        Host.Command("tap");
        Host.Command("tap");
        Host.Command("wait 0.3");
        Assert.Equal(4, pet.numHave);
        Assert.False(t[1].gameObject.activeSelf);
        Assert.True(t[0].gameObject.activeSelf && t[2].gameObject.activeSelf);
        Host.Command("wait 1.5");
        // At 31 ahead the target is out of reach and the tap does nothing. At 25 it is shot and
        // the ammo drops from 4 to 3.
        Put(t[2], 0, 31);
        Host.Command("tap");
        Assert.Equal(4, pet.numHave);
        Put(t[2], 0, 25);
        Host.Command("tap");
        Assert.Equal(3, pet.numHave);
    }

    [Fact]
    public void AReusedTargetShowsOneModelAndRaisesTheMarker()
    {
        Host.Start();
        Host.Command("set star 4 1");
        Play("play 5", 3.5f);
        // Invincibility lets the run reach z 480 and then 650 without hitting an obstacle.
        GameController.instance.playerController.invincible = true;
        // Six targets in the pool: the third shoot section reuses the first ones.
        Assert.True(Engine.RunUntil(() => GameController.instance.player.position.z > 480, 90));
        Assert.Contains("ShootTarget@-1/2", Host.Look());
        Assert.DoesNotContain("][target", Host.Look());
        // In the fourth section the models are reused as well: the target itself raises the marker.
        Assert.True(Engine.RunUntil(() => GameController.instance.player.position.z > 650, 30));
        Assert.Contains("marker z 672.0", Host.Look());
    }
}
