/*
 * Serializable data classes hold one set of clips for skate and one for hover, plus frame markers
 * for jump and squat. PlayerAnimation picks a set in Init and maps each AnimationType to a clip.
 * It plays clips on the model's legacy Animation component and limits how often crossfades can
 * start. It also answers timing questions such as whether the current clip has finished or reached
 * its jump or squat frames. Init must run before the other methods, since it assigns mAnimation
 * and the current data set.
 */
using System;
using UnityEngine;

/// <summary>
/// 動畫資料
/// </summary>
[Serializable]
public class AnimationData
{
    public AnimationClip skateClip;
    public AnimationClip hoverboardClip;
}

/// <summary>
/// 動畫資料
/// </summary>
[Serializable]
public class PlayerAnimationData
{
    public AnimationClip begin;
    public AnimationClip idle1;
    public AnimationClip[] jump;
    public AnimationClip doubleJump;
    public AnimationClip jumpClash;
    public AnimationClip squat;
	public AnimationClip moveLeft;
	public AnimationClip moveRight;
    public AnimationClip moveLeftBump;
    public AnimationClip moveRightBump;
    public AnimationClip sprintBegin;
    public AnimationClip sprint;
    public AnimationClip sprintEnd;
    public AnimationClip wait;
    public AnimationClip fallBegin;
    public AnimationClip fall;
    public AnimationClip fallLeft;
    public AnimationClip fallRight;
    public AnimationClip fallEnd;
    public AnimationClip failForward;
    public AnimationClip failBackward;
    public AnimationClip summonUp;
    public AnimationClip summonDown;
    public AnimationClip[] trickAnimation;
    public AnimationClip win;
    public JumpData jumpData;
    public DownData squatData;
}

/// <summary>
/// Frame indices into the jump clips. HasStartJumpUP and GetAnimJumpUpTime turn them into a
/// normalized time and into seconds.
/// </summary>
[Serializable]
public class JumpData
{
    public int totalFrames;
    public int startUpFrame;
    public int topMostFrame;
    public int OnGroundFrame;
}

/// <summary>
/// The frame window of the squat clip that HasDown tests against.
/// </summary>
[Serializable]
public class DownData
{
    public int totalFrames;
    public int downStartFrame;
    public int downEndFrame;
}

public class PlayerAnimation : MonoBehaviour 
{
    public PlayerAnimationData skateAnimationData;
    public PlayerAnimationData hoverAnimationData;
    private PlayerAnimationData currentAnimaitonData;
    public const float PlayerFloorSpeed = 2f;

    private AnimationState currentAnimState;

    /// <summary>
    /// Starts at -1 so the first request can crossfade. After each throttled crossfade it is set
    /// 0.3 s ahead.
    /// </summary>
    private float nextReadyChangeTime = -1;//下一次换动画的时间

    internal Animation mAnimation;
    private PlayerController playerController;

    [System.NonSerialized]
    public float moveLeftAnimSpeed = 1f;
    [System.NonSerialized]
    public float moveRightAnimSpeed = 1f;
    [System.NonSerialized]
    public float jumpAnimSpeed = 1f;

    /// <summary>
    /// The index of the last jump clip picked, so the same clip is not chosen twice in a row.
    /// </summary>
    private int lastJumpId = -1;
    void Awake()
    {

    }

    public void Stop()
    {
        mAnimation.Stop();
    }
	public void Init(bool isSkate)
	{
        playerController = GetComponent<PlayerController>();
        // If either is missing, mAnimation stays null and later playback calls fail.
        if (playerController && playerController.modelTransform)
        {
            mAnimation = playerController.modelTransform.animation;
        }
        else
            Debug.LogError("No animation component!!!");
        if(isSkate)
        {
            currentAnimaitonData = skateAnimationData;
        }
        else
        {
            currentAnimaitonData = hoverAnimationData;
        }
        // Needs playerController and the chosen data set, so it comes after both are assigned.
        SetAnimSpeed();
	}

    public void SetAnimSpeed()
    {
        // Scales clip playback to the movement duration. Example: a 0.5 s clip with moveSideTime
        // 0.25 gives speed 2.
        moveLeftAnimSpeed = GetAnimationLength(AnimationType.MoveLeft) / playerController.moveSideTime;
        moveRightAnimSpeed = GetAnimationLength(AnimationType.MoveRight) / playerController.moveSideTime;
        // The ratio of the clip's rise time (from the JumpData frames) to the controller's
        // jumpUpTime.
        jumpAnimSpeed = GetAnimJumpUpTime() / playerController.jumpUpTime;
    }

    /// <summary>
    /// Poses the model at a normalized time without leaving the state playing. The state is
    /// enabled, sampled and disabled again.
    /// </summary>
    public void Sample(AnimationType type, float time)
    {
        AnimationClip clip = GetAnimationClip(type);
        if (clip == null)
        {
            Debug.LogWarning("No such animation : " + type.ToString());
            return;
        }
        AnimationState ast = mAnimation[clip.name];
        ast.normalizedTime = time;
        ast.enabled = true;
        ast.weight = 1;
        mAnimation.Sample();
        ast.enabled = false;
    }
    public void Sample(string name, float time)
    {
        // Unlike the type-based overload, this stops all clips before sampling.
        mAnimation.Stop();
        AnimationState ast = mAnimation[name];
        ast.normalizedTime = time;
        ast.enabled = true;
        ast.weight = 1;
        mAnimation.Sample();
        ast.enabled = false;
    }
	
	public AnimationClip GetTrickAnimationClip(int idx)
	{
		return currentAnimaitonData.trickAnimation[idx];
	}
	public AnimationClip GetAnimationClip(AnimationType type)
    {
        switch (type)
        {
            case AnimationType.Begin:
                return currentAnimaitonData.begin;
            case AnimationType.MoveForward:
                return currentAnimaitonData.idle1;
            case AnimationType.Jump:
                // Range's upper bound is exclusive. A repeat of the last index moves on by one and
                // wraps: with 3 clips, last 2 and a roll of 2, the result is 0. Every lookup of
                // Jump draws again, including those made by IsPlay and GetAnimationLength.
                int idx = UnityEngine.Random.Range(0, currentAnimaitonData.jump.Length);
                if (idx == lastJumpId)
                {
                    idx = (idx + 1) % currentAnimaitonData.jump.Length;
                }
                lastJumpId = idx;
                return currentAnimaitonData.jump[idx];
            case AnimationType.DoubleJump:
				return currentAnimaitonData.doubleJump;
            case AnimationType.JumpClash:
				return currentAnimaitonData.jumpClash;
            case AnimationType.Squat:
				return currentAnimaitonData.squat;
            case AnimationType.MoveLeft:
                return currentAnimaitonData.moveLeft;
            case AnimationType.MoveRight:
                return currentAnimaitonData.moveRight;
            case AnimationType.MoveLeftBump:
                return currentAnimaitonData.moveLeftBump;
            case AnimationType.MoveRightBump:
                return currentAnimaitonData.moveRightBump;
            case AnimationType.FaiForward:
                return currentAnimaitonData.failForward;
            case AnimationType.FailBackward:
                return currentAnimaitonData.failBackward;
            case AnimationType.SprintBegin:
                return currentAnimaitonData.sprintBegin;
            case AnimationType.Sprint:
                return currentAnimaitonData.sprint;
            case AnimationType.SprintEnd:
                return currentAnimaitonData.sprintEnd;
            case AnimationType.Wait:
                return currentAnimaitonData.wait;
            case AnimationType.FallBegin:
                return currentAnimaitonData.fallBegin;
            case AnimationType.Fall:
                return currentAnimaitonData.fall;
            case AnimationType.FallLeft:
                return currentAnimaitonData.fallLeft;
            case AnimationType.FallRight:
                return currentAnimaitonData.fallRight;
            case AnimationType.FallEnd:
                return currentAnimaitonData.fallEnd;
            case AnimationType.SummonUp:
                return currentAnimaitonData.summonUp;
            case AnimationType.SummonDown:
                return currentAnimaitonData.summonDown;
            case AnimationType.Win:
                return currentAnimaitonData.win;
        }
        // Types without a case here return null, and callers log a warning.
        return null;
    }

    /// <summary>
    /// 是否当前动画一定时间段播放
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool IsPlay(AnimationType type)
    {
        // Resolves the clip through GetAnimationClip, then asks the Animation component whether
        // that clip is playing.
        AnimationClip clip = GetAnimationClip(type);
        if (clip == null)
        {
            Debug.LogWarning("No such animation : " + type.ToString());
            return false;
        }
        return mAnimation.IsPlaying(clip.name);
    }

    public void PlayAnimation(AnimationType type,float speed = 1)
    {
        AnimationClip clip = GetAnimationClip(type);
        if (clip == null)
        {
            Debug.LogWarning("No such animation : " + type.ToString());
            return;
        }
        // Reading the state by clip name gives null when the model has no clip with that name.
        currentAnimState = mAnimation[clip.name];
        if (currentAnimState == null)
        {
            Debug.LogError("No such animaiton On Model!!!");
            return;
        }
        currentAnimState.speed = speed;
        // Only one crossfade is started per 0.3 s window. Squat fades over 0.2 s and other types
        // over 0.3 s. Example: a crossfade at t = 10 means a request at 10.1 is a hard cut, while
        // one at 10.31 fades again.
        if (Time.time > nextReadyChangeTime)
        {
            mAnimation.CrossFade(currentAnimState.name, type == AnimationType.Squat ? 0.2f : 0.3f);
            nextReadyChangeTime = Time.time + 0.3f;
        }
        else
        {
            mAnimation.Stop();
            mAnimation.Play(currentAnimState.name);
        }
    }

    public void TryPlayAnimation(AnimationType type)
    {
        AnimationClip clip = GetAnimationClip(type);
        if (clip == null)
        {
            Debug.LogWarning("No such animation : " + type.ToString());
            return;
        }
        // A request for the clip already current is ignored. Unlike PlayAnimation, the speed is
        // left untouched and every fade lasts 0.3 s.
        if (mAnimation[clip.name] == currentAnimState)
            return;
        currentAnimState = mAnimation[clip.name];
        if (Time.time > nextReadyChangeTime)
        {
            mAnimation.CrossFade(currentAnimState.name, 0.3f);
            nextReadyChangeTime = Time.time + 0.3f;
        }
        else
        {
            mAnimation.Stop();
            mAnimation.Play(currentAnimState.name);
        }
    }
    //立馬切換
    public void PlayAnimationInstant(AnimationType type)
    {

        // Always cuts straight to the clip. It neither checks nor moves nextReadyChangeTime.
        AnimationClip clip = GetAnimationClip(type);
        if (clip == null)
        {
            Debug.LogWarning("No such animation : " + type.ToString());
            return;
        }
        currentAnimState = mAnimation[clip.name];

        mAnimation.Stop();
        mAnimation.Play(currentAnimState.name);
    }

    public void PlayTrick(int index)
    {
        // An index outside trickAnimation throws before the null check is reached.
        AnimationClip clip = GetTrickAnimationClip(index);
        if (clip == null)
        {
            Debug.LogWarning("No such animation ! ");
            return;
        }
        currentAnimState = mAnimation[clip.name];
        // Crossfades without regard to the throttle and without updating nextReadyChangeTime.
        mAnimation.CrossFade(currentAnimState.name, 0.3f);
    }

    public float GetAnimationLength(AnimationType type)
    {
        AnimationClip clip = GetAnimationClip(type);
        if (clip == null)
        {
            Debug.LogError("No such animation : " + type.ToString());
            // Returns 1 rather than 0, so the speed ratios in SetAnimSpeed stay finite.
            return 1;
        }
        return clip.length;
    }

    public bool HasFinishAnimation(bool earlyFade = false)
    {
        // With earlyFade, finished means within 0.3 s of the end, for example after 0.9 s of a 1.2
        // s clip. Otherwise it means past 99% of the clip.
        if (earlyFade)
            return currentAnimState.time > GetStartFadeTime(0.3f);

        return currentAnimState.normalizedTime > 0.99f;
    }

    public float GetStartFadeTime(float t)
    {
        if (currentAnimState == null)
        {
            Debug.LogError("GetStartFadeTime!");
            return 0;
        }
        // For clips of t seconds or less, the fade starts at half length, for example at 0.1 s for
        // a 0.2 s clip.
        if (currentAnimState.length <= t)
            return currentAnimState.length * 0.5f;
        return currentAnimState.length - t;
    }
	
	public float GetAnimationNTime()
	{
		return currentAnimState.normalizedTime;
	}
	
	public bool HasStartJumpUP()
	{
		// Example: startUpFrame 6 of 30 total frames gives 0.2, so the rise has begun once
		// normalized time reaches 0.2.
		float d1 = ((float)currentAnimaitonData.jumpData.startUpFrame) / ((float)currentAnimaitonData.jumpData.totalFrames);
		if(currentAnimState && currentAnimState.normalizedTime >= d1)
			return true;
		return false;
	}
	
	public float GetAnimJumpUpTime()
	{
		// Counts frames at about 30 per second. topMostFrame 15 and startUpFrame 6 give 9 ×
		// 0.03333 ≈ 0.3 s.
		return (currentAnimaitonData.jumpData.topMostFrame - currentAnimaitonData.jumpData.startUpFrame) * 0.03333f;
	}

    public bool HasDown()
    {
        // True only while the normalized time lies between the down start and end fractions, both
        // ends included.
        float d1 = ((float)currentAnimaitonData.squatData.downStartFrame) / ((float)currentAnimaitonData.squatData.totalFrames);
        float d3 = ((float)currentAnimaitonData.squatData.downEndFrame) / ((float)currentAnimaitonData.squatData.totalFrames);
        if(currentAnimState.normalizedTime < d1 || currentAnimState.normalizedTime > d3)
            return false;
        return true;
    }
    /// <summary>
    /// 加速當前動畫
    /// </summary>
    /// <param name="factor"></param>
    public void SpeedUpAnimation(float factor = 2f)
    {
        // Multiplies the current speed, so repeated calls compound. PlayAnimation sets the speed
        // afresh.
        currentAnimState.speed *= factor;
    }
}
