/*
 * Moves the player each frame while it is on foot. Update advances z by gameSpeed times
 * speedFactor, eases x toward the chosen lane, and moves y along a jump arc or toward the slope's
 * ground height. It also hands the same distance to PlayerState for score. OnMessage changes lane
 * or calls PlayerController's jump, squat and pet shot, and passes anything else to
 * DefaultMsgProcess. PlayerSprintState reuses all of this with its own speedFactor and runClip.
 */
using UnityEngine;

/// <summary>
/// The running state: forward at gameSpeed, sideways to the lane, up and down along the jump and
/// the slope's ramps, and the player's input.
/// </summary>
public class PlayerRunState : FSMState
{
    protected PlayerController p;
    protected float speedFactor = 1;
    protected AnimationType runClip = AnimationType.MoveForward;

    public PlayerRunState(PlayerController pc)
    {
        stateID = StateID.Rock;
        p = pc;
    }

    public override void Update()
    {
        float dt = Time.deltaTime;
        Vector3 pos = p.mTransform.position;
        float speed = p.gameSpeed * speedFactor;
        pos.z += speed * dt;
        // One lane change takes moveSideTime: with laneWidth 2 and 0.25 seconds, x moves 8 units
        // per second.
        pos.x = Mathf.MoveTowards(pos.x, p.lane * p.laneWidth, p.laneWidth / p.moveSideTime * dt);
        if (p.inAir)
        {
            // Rises jumpHeight in jumpUpTime and falls back as fast.
            pos.y += p.ySpeed * dt;
            p.ySpeed -= 2 * p.jumpHeight / (p.jumpUpTime * p.jumpUpTime) * dt;
            // Landing is at lastYPos, the ground height saved while running, and it frees the
            // second jump for the next time in the air.
            if (pos.y <= p.lastYPos)
            {
                pos.y = p.lastYPos;
                p.inAir = p.usedSecondJump = false;
            }
        }
        else
        {
            // Climbs or drops slopeClimb units for each unit forward: at speed 9 that is 4.5 per
            // second, so reaching 13.28 takes about 3 seconds.
            pos.y = Mathf.MoveTowards(pos.y, p.isOnSlope ? PlayerController.SlopeHeight : 0, p.slopeClimb * speed * dt);
            p.lastYPos = pos.y;
        }
        if (p.isSquat && Time.time > p.squatEndTime && !p.inAir)
        {
            p.isSquat = false;
        }
        p.mTransform.position = pos;
        p.playerState.AddDistance(speed * dt);
        // The run clip restarts only on the ground, once the jump, squat or side clip has
        // finished.
        if (!p.inAir && !p.isSquat && p.playerAnimation.HasFinishAnimation())
        {
            p.playerAnimation.TryPlayAnimation(runClip);
        }
    }

    public override bool OnMessage(MsgType msg)
    {
        switch (msg)
        {
            case MsgType.Left:
            case MsgType.Right:
                bool left = msg == MsgType.Left;
                int next = p.lane + (left ? -1 : 1);
                // Lanes run from -1 to 1; from lane 1, Right gives 2, so the bump clip plays and
                // the lane stays as it is.
                if (next < -1 || next > 1)
                {
                    p.playerAnimation.PlayAnimation(left ? AnimationType.MoveLeftBump : AnimationType.MoveRightBump);
                    break;
                }
                p.lane = next;
                p.playerAnimation.PlayAnimation(left ? AnimationType.MoveLeft : AnimationType.MoveRight,
                    left ? p.playerAnimation.moveLeftAnimSpeed : p.playerAnimation.moveRightAnimSpeed);
                break;
            case MsgType.Up:
                p.Jump();
                break;
            case MsgType.Down:
                p.Squat();
                break;
            case MsgType.Click:
                if (p.pet)
                {
                    p.pet.Shoot();
                }
                break;
            default:
                p.DefaultMsgProcess(msg);
                break;
        }
        return true;
    }
}
