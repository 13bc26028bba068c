/*
 * Tests small game rules with no scene or host: the queue, the item pool, missions, telling
 * gestures apart, the fade, countdowns, the countdown label, quality levels and the spinning
 * items. xUnit makes a new instance for each test, so the constructor's Engine.Reset gives each
 * test an empty engine. Tests that need a player use NewPlayerState, which also creates the
 * GameController that the missions and gestures read.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The first commit's own rules, on the engine stand-in alone.
/// </summary>
public class RulesTests
{
    public RulesTests()
    {
        Engine.Reset();
    }

    [Fact]
    public void MyQueueGrowsAndWrapsInOrder()
    {
        // The queue starts with room for 4. After the dequeues, 3 to 8 bring the count to 6, which
        // is more than fits.
        MyQueue<int> q = new MyQueue<int>(4);
        for (int i = 0; i < 3; i++)
        {
            q.Enqueue(i);
        }
        q.Dequeue();
        q.Dequeue();
        // Head is at 2; these wrap around the end of the array, then force a growth.
        for (int i = 3; i < 8; i++)
        {
            q.Enqueue(i);
        }
        // Six items, 2 to 7, are held. Top gives the oldest, and CheckObj(5) is the sixth one from
        // the head, 7.
        Assert.Equal(6, q.Count());
        Assert.Equal(2, q.Top());
        Assert.Equal(7, q.CheckObj(5));
        for (int i = 2; i < 8; i++)
        {
            Assert.Equal(i, q.Dequeue());
        }
        q.Enqueue(9);
        q.Clear();
        Assert.Equal(0, q.Count());
    }

    [Fact]
    public void ItemPoolHandsOutActiveObjectsUntilEmptyAndTakesThemBack()
    {
        GameObject prefab = new GameObject("Item");
        Engine.MakePrefab(prefab);
        // A pool of 2 gives out 2 different active objects and then null. Destory turns an object
        // off and puts it back, and it is handed out again.
        ItemPool pool = new ItemPool(prefab, 2);
        GameObject a = pool.GetOne();
        GameObject b = pool.GetOne();
        Assert.True(a.activeSelf && b.activeSelf);
        Assert.NotSame(a, b);
        Assert.Null(pool.GetOne());
        pool.Destory(a);
        Assert.False(a.activeSelf);
        Assert.Equal(1, pool.Count);
        Assert.Same(a, pool.GetOne());
    }

    /// <summary>
    /// The player is tagged "Player" and has a controller and a state. A GameController is also
    /// created so that GameController.instance is set.
    /// </summary>
    static PlayerState NewPlayerState()
    {
        GameObject player = new GameObject("Player");
        player.tag = "Player";
        player.AddComponent<PlayerController>();
        PlayerState ps = player.AddComponent<PlayerState>();
        new GameObject("GameController").AddComponent<GameController>();
        return ps;
    }

    [Fact]
    public void MissionsReadTheirCountersAndFlags()
    {
        PlayerState ps = NewPlayerState();
        GameMission coins = new GameMission(ps, GameMissionID.CollectCoins, 120);
        ps.coin = 70;
        // The second argument of 20 works as a starting count: 0.5 matches (70 - 20) / (120 - 20).
        Assert.Equal(0.5f, coins.GetMissionProgress(20), 3);
        Assert.False(coins.HasFinishMission());
        ps.coin = 120;
        Assert.True(coins.HasFinishMission());

        // The extra argument 2 is stored on the GameController as the number of patches the
        // mission needs, and 3 collected finishes it.
        GameMission patch = new GameMission(ps, GameMissionID.CollectThings, 3, 2);
        Assert.Equal(2, GameController.instance.patchNeedForMission);
        ps.currentMissionPatch = 3;
        Assert.True(patch.HasFinishMission());

        GameMission use = new GameMission(ps, GameMissionID.UseOneSuperLive, 1);
        Assert.False(use.HasFinishMission());
        ps.useOneSuperLive = true;
        Assert.True(use.HasFinishMission());

        // A fly-distance mission with a target of 0 is still not finished and reports 0 progress.
        GameMission fly = new GameMission(ps, GameMissionID.FlyDistance, 0);
        Assert.False(fly.HasFinishMission());
        Assert.Equal(0, fly.GetMissionProgress(0));
    }

    /// <summary>
    /// Sends a Began touch, then a second touch in the given phase, and returns only what the
    /// second GetTouchInput call decides.
    /// </summary>
    static MsgType Gesture(GameController gc, Vector2 from, Vector2 to, TouchPhase last)
    {
        Input.SetTouches(new Touch { position = from, phase = TouchPhase.Began });
        gc.GetTouchInput();
        Input.SetTouches(new Touch { position = to, phase = last });
        return gc.GetTouchInput();
    }

    [Fact]
    public void GesturesTellTapsFromSwipesByTheDpiThreshold()
    {
        NewPlayerState();
        GameController gc = GameController.instance;
        Vector2 o = new Vector2(100, 100);
        // A 5-pixel move counts as a tap when the finger lifts, and as nothing while it moves.
        Assert.Equal(MsgType.Click, Gesture(gc, o, o + new Vector2(5, 5), TouchPhase.Ended));
        Assert.Equal(MsgType.Null, Gesture(gc, o, o + new Vector2(5, 5), TouchPhase.Moved));
        // A 30-pixel move that is mostly sideways counts as a swipe while the finger is still
        // moving.
        Assert.Equal(MsgType.Left, Gesture(gc, o, o + new Vector2(-30, 4), TouchPhase.Moved));
        Assert.Equal(MsgType.Down, Gesture(gc, o, o + new Vector2(4, -30), TouchPhase.Ended));
        // A short diagonal waits while the finger moves, and is decided once it lifts.
        Assert.Equal(MsgType.Null, Gesture(gc, o, o + new Vector2(12, 12), TouchPhase.Moved));
        Assert.Equal(MsgType.Up, Gesture(gc, o, o + new Vector2(12, 12), TouchPhase.Ended));

        // After the reset, at 320 dpi, 30 pixels is no longer a swipe and 45 is. The distance
        // needed grows with the screen's dpi.
        Engine.Reset();
        Screen.dpi = 320;
        NewPlayerState();
        Assert.Equal(MsgType.Null, Gesture(GameController.instance, o, o + new Vector2(30, 0), TouchPhase.Moved));
        Assert.Equal(MsgType.Right, Gesture(GameController.instance, o, o + new Vector2(45, 0), TouchPhase.Moved));
    }

    [Fact]
    public void CameraFadeRunsToLightAndBlackThenLight()
    {
        GameObject go = new GameObject("Fade");
        CameraFade fade = go.AddComponent<CameraFade>();
        fade.fadeTexture = go.AddComponent<UITexture>();
        go.SetActive(false);
        go.SetActive(true);
        // A 1-second fade is half done at 0.5 seconds and, by 1.2 seconds, has stopped and turned
        // its texture off.
        fade.FadeToLight(1);
        Engine.Run(0.5f);
        Assert.InRange(fade.fadeTexture.alpha, 0.4f, 0.6f);
        Engine.Run(0.7f);
        Assert.False(fade.isRunning);
        Assert.False(fade.fadeTexture.enabled);

        // The 2-second fade to black and back is still running at 1.1 seconds with alpha above
        // 0.8, and its texture is off by 2.3 seconds.
        fade.FadeBlackThenLight(2);
        Engine.Run(1.1f);
        Assert.True(fade.isRunning);
        Assert.True(fade.fadeTexture.alpha > 0.8f);
        Engine.Run(1.2f);
        Assert.False(fade.fadeTexture.enabled);
    }

    [Fact]
    public void CountdownsFillAndEnd()
    {
        GameObject go = new GameObject("CD");
        CDEffect cd = go.AddComponent<CDEffect>();
        cd.cdSprite = go.AddComponent<UISprite>();
        cd.text = go.AddComponent<UILabel>();
        // A 1-second countdown is about half filled at 0.5 seconds, and its sprite is turned off
        // by 1.1 seconds.
        cd.Init(1, true);
        Engine.Run(0.5f);
        Assert.InRange(cd.cdSprite.fillAmount, 0.4f, 0.6f);
        Engine.Run(0.6f);
        Assert.False(cd.cdSprite.enabled);

        // BoostCD needs a UIManager with a gameWin, so both are built first.
        UIManager ui = new GameObject("UI").AddComponent<UIManager>();
        ui.gameWin = new GameObject("GameWin").AddComponent<GameWin>();
        GameObject slot = new GameObject("Boost");
        BoostCD boost = slot.AddComponent<BoostCD>();
        boost.boostIcon = slot.AddComponent<UISprite>();
        boost.cdTexture = slot.AddComponent<UISprite>();
        // The boost slot turns itself inactive as soon as its component is added.
        Assert.False(slot.activeSelf);
        boost.Show(2);
        Engine.Run(0.5f);
        // After 0.5 seconds of a 2-second boost, the fill is 1.5 / 2 = 0.75. By 2.1 seconds the
        // boost is over and the slot is inactive again.
        Assert.InRange(boost.cdTexture.fillAmount, 0.7f, 0.8f);
        Engine.Run(1.6f);
        Assert.False(boost.isShowBoostCD);
        Assert.False(slot.activeSelf);
    }

    /// <summary>
    /// Nothing in this file calls FinishCountDown. The counter records how often CountDownLabel
    /// reaches it on the caller object.
    /// </summary>
    class Receiver : MonoBehaviour
    {
        internal int finished;

        void FinishCountDown()
        {
            finished++;
        }
    }

    [Fact]
    public void CountDownLabelEndsAtZeroAndTellsItsCallerOnce()
    {
        GameObject go = new GameObject("Time");
        UILabel label = go.AddComponent<UILabel>();
        CountDownLabel count = go.AddComponent<CountDownLabel>();
        Receiver caller = new GameObject("Caller").AddComponent<Receiver>();
        // One extra second keeps the first shown value at 26:00:0x after a step.
        count.StartShow(caller.gameObject, DateTime.Now.AddHours(26).AddSeconds(1));
        Engine.Step();
        Assert.StartsWith("26:00:0", label.text);
        count.StartShow(caller.gameObject, DateTime.Now.AddMilliseconds(50));
        // The deadline uses DateTime.Now, so a real 60 ms sleep is needed before the engine steps
        // and finds it passed.
        System.Threading.Thread.Sleep(60);
        Engine.Run(0.2f);
        Assert.Equal("00:00:00", label.text);
        // The label ends at 00:00:00, tells its caller exactly once and then turns itself off.
        Assert.Equal(1, caller.finished);
        Assert.False(count.enabled);
    }

    [Fact]
    public void QualityStepsDownWhenGraphicsMemoryIsTheWeakerOne()
    {
        (int, int, Quality)[] cases =
        {
            (400, 500, Quality.Low), (800, 200, Quality.Medium), (1024, 512, Quality.High), (1024, 200, Quality.Medium),
        };
        // hasInit is reset in each case so that CurrentQuality is worked out again from the new
        // memory sizes. For example, 1024 with 512 gives High, but 1024 with only 200 gives
        // Medium.
        foreach ((int mem, int gmem, Quality expected) in cases)
        {
            SystemInfo.systemMemorySize = mem;
            SystemInfo.graphicsMemorySize = gmem;
            QualityManager.hasInit = false;
            Assert.Equal(expected, QualityManager.CurrentQuality);
        }
    }

    [Fact]
    public void SpinnersTurnOnlyWhileVisible()
    {
        GameObject cam = new GameObject("Camera");
        cam.tag = "MainCamera";
        // With a far clip of 100, a coin at z 50 is in view and one at z -10 is behind the camera.
        cam.AddComponent<Camera>().farClipPlane = 100;
        // These memory sizes give High quality in the quality test.
        SystemInfo.systemMemorySize = 1024;
        SystemInfo.graphicsMemorySize = 512;
        QualityManager.hasInit = false;

        GameObject coin = new GameObject("Coin");
        coin.AddComponent<Renderer>();
        coin.transform.position = new Vector3(0, 0, 50);
        Rotation rotation = coin.AddComponent<Rotation>();
        RotationX rotationX = coin.AddComponent<RotationX>();
        GameObject prop = new GameObject("Propeller");
        prop.AddComponent<Propeller>();

        Engine.Run(0.5f);
        Assert.NotEqual(Quaternion.identity, coin.transform.rotation);
        // After 0.5 seconds the propeller has turned to about 180 degrees on y.
        Assert.InRange(prop.transform.localEulerAngles.y, 170, 190);

        coin.transform.position = new Vector3(0, 0, -10);
        Engine.Step();
        // One step after the coin leaves the view, both spinners turn themselves off and its
        // rotation stays as it was. One step after it comes back, they turn on again.
        Assert.False(rotation.enabled);
        Assert.False(rotationX.enabled);
        Quaternion still = coin.transform.rotation;
        Engine.Run(0.3f);
        Assert.Equal(still, coin.transform.rotation);

        coin.transform.position = new Vector3(0, 0, 50);
        Engine.Step();
        Assert.True(rotation.enabled && rotationX.enabled);
    }
}
