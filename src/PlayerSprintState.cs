using UnityEngine;

/// <summary>
/// A start item's sprint: running at three times the speed, invincible, with the sprint clips,
/// until the player passes sprintEndZ and runs on.
/// </summary>
public class PlayerSprintState : PlayerRunState
{
    public PlayerSprintState(PlayerController pc)
        : base(pc)
    {
        stateID = StateID.Sprint;
        speedFactor = 3;
        runClip = AnimationType.Sprint;
    }

    public override void DoBeforeEntering()
    {
        p.invincible = true;
        CameraController.instance.ShowSpeed(true, 0.5f);
        p.playerAnimation.PlayAnimation(AnimationType.SprintBegin);
    }

    public override void DoBeforeLeaving()
    {
        p.invincible = false;
        CameraController.instance.ShowSpeed(false, 0.6f);
    }

    public override void Update()
    {
        base.Update();
        if (p.mTransform.position.z >= p.sprintEndZ)
        {
            p.playerAnimation.PlayAnimation(AnimationType.SprintEnd);
            p.fsm.SetCurrentState(StateID.Rock);
        }
    }
}
