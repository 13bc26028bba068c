/*
 * Plays level 1's tutorial through the host and checks its stages, its respawn points and the
 * shooting freeze. Play starts the host, opens level 1 without any star grant, and returns the
 * player controller after 3.5 s. Die places the player at a chosen z, drops invincibility and
 * sends a hit, so the respawn point follows from that z. The first test checks the logged stage
 * events; the others call Die at set points.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Level 1's tutorial: its stages along the track, the respawn chosen by z, the freeze until a shot.
/// </summary>
public class TutorialTests
{
    static PlayerController Play()
    {
        Host.Start();
        Host.Command("play 1");
        Host.Command("wait 3.5");
        return GameController.instance.playerController;
    }

    static void Die(PlayerController pc, float z)
    {
        pc.transform.position = new Vector3(0, 0, z);
        pc.invincible = false;
        pc.OnMessage(MsgType.HitOb);
    }

    [Fact]
    public void SwipingAsTheHintsAskRunsEveryStageWithoutADeathToTheLevelsEnd()
    {
        StringWriter log = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(log);
        try
        {
            Host.Start();
            // Every command must return an empty string; the waits are timed so that each swipe,
            // click and tap answers the hint on screen.
            foreach (string c in ("play 1;wait 11.6;swipe up;wait 2.2;swipe up;wait 4.8;swipe left;wait 3.8;swipe right;wait 2;swipe right;"
                + "wait 3.2;swipe left;wait 4.2;swipe down;wait 2.2;swipe down;wait 11.8;click clickBt;wait 5;click clickBt;wait 5.4;tap;wait 4.8;swipe up;wait 4").Split(';'))
            {
                Assert.Equal("", Host.Command(c));
            }
        }
        finally
        {
            Console.SetOut(stdout);
        }
        string s = log.ToString();
        int at = 0;
        // Stages 2 to 11 must be logged in order, each searched from the previous match, and stage
        // 2 must be logged just once.
        for (int step = 2; step <= 11; step++)
        {
            at = s.IndexOf("[Flurry] Tutorial " + step, at, StringComparison.Ordinal);
            Assert.True(at > 0, "step " + step);
        }
        Assert.Equal(s.IndexOf("Tutorial 2"), s.LastIndexOf("Tutorial 2"));
        // The two clicks and the tap give three shots, and the run ends at the chest window.
        Assert.Equal(3, GameController.instance.playerState.shootCnt);
        Assert.Contains("window openBoxWin", Host.Look());
    }

    [Fact]
    public void ADeathRespawnsAtTheStartOfTheStageItsZFallsInAndRestartsIt()
    {
        PlayerController pc = Play();
        // Pairs death z with respawn z: 85 gives 20, 176.9 gives 81, 249 gives 177 and 250 gives
        // 270, with the run going on after each.
        float[] die = { 85, 176.9f, 249, 250 };
        float[] back = { 20, 81, 177, 270 };
        for (int i = 0; i < 4; i++)
        {
            Die(pc, die[i]);
            Assert.Equal(back[i], pc.transform.position.z);
            Assert.True(GameController.instance.hasStart);
            if (i == 2)
            {
                // After the respawn at 177 the squat hint is shown.
                Host.Command("wait 0.1");
                Assert.Contains("tutorial: [squatShow]", Host.Look());
            }
        }
    }

    [Fact]
    public void TheShootStageNearlyFreezesUntilAShotAndSkipsShotTargetsAfterADeath()
    {
        PlayerController pc = Play();
        // Entering at 250 and dying at 260 brings the next freeze near z 287 to 288, where the
        // player barely moves for 2 s.
        pc.transform.position = new Vector3(0, 0, 250);
        Host.Command("wait 0.1");
        Die(pc, 260);
        Assert.True(Engine.RunUntil(() => Time.timeScale < 1, 10));
        float z = pc.transform.position.z;
        Assert.InRange(z, 287, 288);
        Host.Command("wait 2");
        Assert.Equal(z, pc.transform.position.z, 1);
        Assert.Contains("[click] [shootTxt] [clickBt]", Host.Look());
        // A tap shoots, which restores timeScale to 1 and hides the shoot text.
        Host.Command("tap");
        Host.Command("wait 0.5");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, pc.playerState.shootCnt);
        Assert.DoesNotContain("[shootTxt]", Host.Look());

        // A death at 295 makes the next freeze fall near 322 to 323, and the click there is the
        // second shot.
        Die(pc, 295);
        Assert.True(Engine.RunUntil(() => Time.timeScale < 1, 10));
        Assert.InRange(pc.transform.position.z, 322, 323);
        Host.Command("click clickBt");
        Host.Command("wait 0.5");
        Assert.Equal(2, pc.playerState.shootCnt);
    }
}
