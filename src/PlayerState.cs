/*
 * Coins and distance both pass through AddScore, which adds to a float total scaled by the current
 * multiplier and raises events for the HUD. GetItem starts boosts: the timed ones store an end
 * time that HasMagnet and HasSecondJump compare with Time.time. Update puts the multiplier back to
 * 1 once doubleScoreEndTime has passed. The mission counters are only raised here or by the
 * player's actions, and instance is set in Awake.
 */
using UnityEngine;

/// <summary>
/// What the player gathers in a run: the counters the missions read, coins, score (distance and
/// coins times the multiplier) and the boosts with their times.
/// </summary>
public class PlayerState : MonoBehaviour
{
    public static PlayerState instance;
    public const float DoubleScoreTime = 10;
    public const float MagnetTime = 10;
    public const float FlyTime = 10;
    public const float SecondJumpTime = 10;

    public float scorePerMeter = 10;
    public int scorePerCoin = 10;

    public delegate void NumChanged(int num);
    public event NumChanged coinNumChanged;
    public event NumChanged scoreNumChanged;
    public event NumChanged multiplyNumChanged;

    internal int coin;
    internal int score;
    internal int jumpCnt;
    internal int jumpOverCnt;
    internal int trickCnt;
    internal int buildingCnt;
    internal int shootCnt;
    internal int superFlyCnt;
    internal int magnetCnt;
    internal int doubleScoreCnt;
    internal int doubleJumpCnt;
    internal int currentMissionPatch;
    internal bool useOneSuperLive;
    internal bool useOneSpeedUp;
    internal bool useOneSuperSpeedUp;
    internal bool useOneDoubleScore;

    internal int multiply = 1;
    internal bool extraLife;
    internal float magnetEndTime;
    internal float secondJumpEndTime;
    internal float doubleScoreEndTime;
    /// <summary>
    /// Keeps the fractional score so small per-frame amounts add up; at 9 units a second and 60
    /// frames a second each frame adds 1.5, and truncating each one would lose a third.
    /// </summary>
    private float scoreF;

    /// <summary>
    /// True while Time.time is before the end time, so the default end time of 0 means no magnet.
    /// </summary>
    internal bool HasMagnet { get { return Time.time < magnetEndTime; } }
    internal bool HasSecondJump { get { return Time.time < secondJumpEndTime; } }

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // The multiply > 1 check makes the reset, and its event, happen once when double score
        // ends.
        if (multiply > 1 && Time.time > doubleScoreEndTime)
        {
            SetMultiply(1);
        }
    }

    public void AddCoin()
    {
        coin++;
        if (coinNumChanged != null)
        {
            coinNumChanged(coin);
        }
        AddScore(scorePerCoin);
    }

    public void AddDistance(float meters)
    {
        AddScore(meters * scorePerMeter);
    }

    void AddScore(float s)
    {
        // The multiplier applies to coins and distance alike: a coin during double score adds 20.
        scoreF += s * multiply;
        score = (int)scoreF;
        if (scoreNumChanged != null)
        {
            scoreNumChanged(score);
        }
    }

    void SetMultiply(int m)
    {
        multiply = m;
        if (multiplyNumChanged != null)
        {
            multiplyNumChanged(m);
        }
    }

    /// <summary>
    /// A pick-up or a start item takes effect; the timed ones show their countdown on the HUD.
    /// </summary>
    public void GetItem(BoostType type, GameObject item)
    {
        GameWin win = UIManager.instance.gameWin;
        switch (type)
        {
            case BoostType.Magnet:
                magnetCnt++;
                magnetEndTime = Time.time + MagnetTime;
                win.ShowMagnet();
                break;
            case BoostType.DoubleScore:
            case BoostType.StartDoubleScore:
                if (type == BoostType.DoubleScore)
                {
                    doubleScoreCnt++;
                }
                else
                {
                    useOneDoubleScore = true;
                }
                // A second pick-up restarts the 10-second timer rather than adding to it.
                doubleScoreEndTime = Time.time + DoubleScoreTime;
                SetMultiply(2);
                win.ShowDoubleScore();
                break;
            case BoostType.SuperPower:
                superFlyCnt++;
                win.ShowSuperPower();
                // Only counted and shown here; its duration is handled by FlyModeManager.SuperFly.
                FlyModeManager.instance.SuperFly();
                break;
            case BoostType.DoubleJump:
                doubleJumpCnt++;
                secondJumpEndTime = Time.time + SecondJumpTime;
                win.ShowDoubleJump();
                break;
            case BoostType.OneLife:
                useOneSuperLive = true;
                // extraLife is spent by PlayerController on its next hit, through UseLife.
                extraLife = true;
                win.SetBoost("daoJu_fuHuo");
                break;
            case BoostType.Start500m:
                useOneSpeedUp = true;
                // Sprints to 500 units ahead of the current z, through the PlayerController on the
                // same object.
                GetComponent<PlayerController>().Sprint(500);
                break;
            case BoostType.Start1000m:
                useOneSuperSpeedUp = true;
                GetComponent<PlayerController>().Sprint(1000);
                break;
        }
    }

    internal void UseLife()
    {
        extraLife = false;
        UIManager.instance.gameWin.HideOneBoostCD("daoJu_fuHuo");
    }
}
