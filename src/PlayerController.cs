using UnityEngine;

/// <summary>
/// The player on its board: a state machine whose running state moves it along three lanes, and
/// the revive, sprint, jump and trick entries that items, triggers and GameController call.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public Transform modelTransform;
    public Transform coinTarget;
    public Pet pet;
    public float moveSideTime = 0.25f;
    public float jumpUpTime = 0.4f;
    public float jumpHeight = 2.5f;
    public float laneWidth = 2;
    public float squatTime = 0.6f;
    public float invincibleTime = 2;

    internal FSMSystem fsm;
    internal PlayerAnimation playerAnimation;
    internal PlayerState playerState;
    internal Transform mTransform;
    internal float gameSpeed = 9;
    internal float targetSpeed;
    internal float lastYPos;
    internal bool invincible;
    internal bool isOnSlope;
    internal bool shouldDieChangePos;
    internal Vector3 dieChangePos;

    internal int lane;
    internal bool inAir;
    internal bool usedSecondJump;
    internal float ySpeed;
    internal bool isSquat;
    internal float squatEndTime;
    internal float sprintEndZ;

    void Awake()
    {
        mTransform = transform;
        playerAnimation = GetComponent<PlayerAnimation>();
        playerState = GetComponent<PlayerState>();
    }

    public void Init()
    {
        playerAnimation.Init(true);
        fsm = new FSMSystem();
        fsm.AddState(new PlayerRunState(this));
        fsm.AddState(new PlayerBuildingState(this));
        playerAnimation.PlayAnimation(AnimationType.MoveForward);
    }

    public void GameUpdate()
    {
        fsm.CurrentState.Update();
    }

    public void OnMessage(MsgType msg)
    {
        if (fsm != null)
        {
            fsm.CurrentState.OnMessage(msg);
        }
    }

    /// <summary>
    /// A hit kills unless invincible; a OneLife start item is spent instead, clearing the items
    /// ahead as a revive does.
    /// </summary>
    public void DefaultMsgProcess(MsgType msg)
    {
        if ((msg != MsgType.HitOb && msg != MsgType.HitObRoll) || invincible)
        {
            return;
        }
        if (playerState.extraLife)
        {
            playerState.UseLife();
            GameItemManager.instance.Revive();
            Revive();
            return;
        }
        playerAnimation.PlayAnimation(AnimationType.FaiForward);
        GameController.instance.DieChangeState();
        GameController.instance.OnPlayerDie();
    }

    public void Revive()
    {
        if (shouldDieChangePos)
        {
            shouldDieChangePos = false;
            mTransform.position = dieChangePos;
            lane = Mathf.RoundToInt(dieChangePos.x / laneWidth);
        }
        Vector3 pos = mTransform.position;
        pos.y = lastYPos;
        mTransform.position = pos;
        inAir = isSquat = false;
        fsm.SetCurrentState(StateID.Rock);
        playerAnimation.PlayAnimation(AnimationType.MoveForward);
        invincible = true;
        CancelInvoke("EndInvincible");
        Invoke("EndInvincible", invincibleTime);
        GameController.instance.StartMove();
    }

    void EndInvincible()
    {
        invincible = false;
    }

    /// <summary>
    /// Up: a jump from the ground, or a second one in the air while the double jump lasts.
    /// </summary>
    internal void Jump()
    {
        if (inAir)
        {
            if (usedSecondJump || !playerState.HasSecondJump)
            {
                return;
            }
            usedSecondJump = true;
            playerAnimation.PlayAnimation(AnimationType.DoubleJump);
        }
        else
        {
            playerAnimation.PlayAnimation(AnimationType.Jump, playerAnimation.jumpAnimSpeed);
        }
        playerState.jumpCnt++;
        StartJump(1);
    }

    void StartJump(float factor)
    {
        isSquat = false;
        inAir = true;
        ySpeed = 2 * jumpHeight / jumpUpTime * factor;
    }

    /// <summary>
    /// Down: a squat on the ground; in the air the player drops at once and squats on landing.
    /// </summary>
    internal void Squat()
    {
        if (inAir)
        {
            ySpeed = Mathf.Min(ySpeed, -2 * jumpHeight / jumpUpTime);
        }
        isSquat = true;
        squatEndTime = Time.time + squatTime;
        playerAnimation.PlayAnimation(AnimationType.Squat);
    }

    internal void Sprint(float distance)
    {
        sprintEndZ = mTransform.position.z + distance;
        invincible = true;
        CameraController.instance.ShowSpeed(true, 0.5f);
    }

    /// <summary>
    /// A ramp's trigger throws the player up; a trick trigger over it plays a trick.
    /// </summary>
    public void ReadyToJump()
    {
        if (!inAir)
        {
            playerAnimation.PlayAnimation(AnimationType.Jump, playerAnimation.jumpAnimSpeed);
            StartJump(1.3f);
        }
    }

    public void DoTrick(int trickID)
    {
        playerAnimation.PlayTrick(trickID);
        playerState.trickCnt++;
    }

    public bool MoveToBuilding(Vector3 target)
    {
        mTransform.position = Vector3.MoveTowards(mTransform.position, target, targetSpeed * Time.deltaTime);
        return mTransform.position == target;
    }

    public void Fall()
    {
    }

    public void FinishJumpDown()
    {
    }

    public void FinishFloor()
    {
    }
}
