using UnityEngine;

/// <summary>
/// The player on its board: a state machine whose running state moves it along three lanes (its
/// building and fly states through the tall building and the air), and the revive, sprint, jump
/// and trick entries that items, triggers and GameController call.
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
    public float tiltSpeed = 8;
    /// <summary>
    /// Height gained or lost on a slope's ramp for each unit run forward.
    /// </summary>
    public float slopeClimb = 0.5f;

    /// <summary>
    /// The ground's height on the slope, where SceneManager lays the sections after its ramp up.
    /// </summary>
    internal const float SlopeHeight = 13.28f;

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
        // SceneManager asks for the state from its first sections on, before Init.
        fsm = new FSMSystem();
        fsm.AddState(new PlayerRunState(this));
        fsm.AddState(new PlayerSprintState(this));
        fsm.AddState(new PlayerBuildingState(this));
        fsm.AddState(new PlayerFlyState(this));
    }

    public void Init()
    {
        playerAnimation.Init(true);
        if (GlobalData.startGameMode == GameMode.FLy)
        {
            fsm.SetCurrentState(StateID.Fly);
        }
        playerAnimation.PlayAnimation(AnimationType.MoveForward);
    }

    public void GameUpdate()
    {
        fsm.CurrentState.Update();
    }

    public void OnMessage(MsgType msg)
    {
        fsm.CurrentState.OnMessage(msg);
    }

    /// <summary>
    /// A hit kills unless invincible; a OneLife start item is spent instead, clearing the items
    /// ahead as a revive does. That revive runs after the hit's message, so a slope's hole sets
    /// its revive point first.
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
            invincible = true;
            Invoke("Revive", 0);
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
        // A hit in the building's fall goes on falling to the ground.
        if (fsm.CurrentStateID != StateID.Building)
        {
            Vector3 pos = mTransform.position;
            pos.y = lastYPos;
            mTransform.position = pos;
            inAir = isSquat = false;
            fsm.SetCurrentState(StateID.Rock);
            playerAnimation.PlayAnimation(AnimationType.MoveForward);
        }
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
        fsm.SetCurrentState(StateID.Sprint);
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
        lastYPos = mTransform.position.y;
        return mTransform.position == target;
    }

    /// <summary>
    /// x moved by the device's tilt, within max either side.
    /// </summary>
    internal float Tilt(float x, float max)
    {
        return Mathf.Clamp(x + GameController.instance.GetAccelerometerForce() * tiltSpeed * Time.deltaTime, -max, max);
    }

    /// <summary>
    /// Down from the building's jump point as a jump falls, steered by the tilt over the lanes,
    /// to the ground floor.
    /// </summary>
    public void Fall()
    {
        Vector3 pos = mTransform.position;
        ySpeed -= 2 * jumpHeight / (jumpUpTime * jumpUpTime) * Time.deltaTime;
        pos.y = lastYPos = Mathf.Max(pos.y + ySpeed * Time.deltaTime, BuildingModeMgr.instance.StartFloorHeight);
        pos.x = Tilt(pos.x, laneWidth);
        mTransform.position = pos;
    }

    public void FinishJumpDown()
    {
        ySpeed = 0;
    }

    /// <summary>
    /// Back on the ground, running on in the lane nearest to where the fall ended.
    /// </summary>
    public void FinishFloor()
    {
        lane = Mathf.RoundToInt(mTransform.position.x / laneWidth);
        inAir = isSquat = false;
    }
}
