/*
 * Drives the player through the building sequence as one FSM state. Each Update branches on
 * BuildingModeMgr's current phase. It walks the player toward a waypoint or waits for an animation
 * to finish, then calls the manager, which moves on to the next phase. Waypoints are cached in
 * DoBeforeEntering. The last phase hands control to the Rock state.
 */
using UnityEngine;

public class PlayerBuildingState : FSMState
{
    private PlayerController player;
    private float jumpOutPosZ;

    private Vector3 jumpOutPos;
    private Vector3 movePos;
    private Vector3 elevatorPos;
    private Vector3 topFloorPos;

    private float cacheTime;

	public PlayerBuildingState(PlayerController pc)
	{
        stateID = StateID.Building;
        player = pc;
    }

    public override void DoBeforeEntering()
    {
        // Positions are copied once on entering, so later moves of these transforms are not
        // followed.
        jumpOutPos = BuildingModeMgr.instance.playerJump.position;
        movePos = BuildingModeMgr.instance.playerInPos.position;
        elevatorPos = BuildingModeMgr.instance.elevator.playerPos.position;
        topFloorPos = BuildingModeMgr.instance.playerOutPos.position;
    }

    public override void Update()
    {
        switch (BuildingModeMgr.instance.currentState)
        {
            case BuildingModeState.EnterBuilding:
                // The speed is set every frame of the phase, before MoveToBuilding uses it.
                player.targetSpeed = 5;
                if (player.MoveToBuilding(movePos))
                {
                    BuildingModeMgr.instance.PlayerEnterBuilding();
                }
                break;
            case BuildingModeState.MoveToElevator:
                player.targetSpeed = 1;
                if (player.MoveToBuilding(elevatorPos))
                {
                    BuildingModeMgr.instance.PlayerGetInElevator();
                    // Wait starts on arrival at the elevator. During InElevator it is replaced by
                    // MoveForward once it finishes.
                    player.playerAnimation.PlayAnimation(AnimationType.Wait, 1f);
                }
                break;
            case BuildingModeState.InElevator:
                if (player.playerAnimation.HasFinishAnimation())
                {
                    player.playerAnimation.PlayAnimation(AnimationType.MoveForward, 1f);
                }
                break;
            case BuildingModeState.OutElevator:
                player.targetSpeed = 2;
                if (player.MoveToBuilding(topFloorPos))
                {
                    BuildingModeMgr.instance.StartTopFloorMove();
                }
                break;
            // This phase sets no targetSpeed, so it keeps the value of 2 from OutElevator.
            case BuildingModeState.BuildingTop:
                if (player.MoveToBuilding(jumpOutPos))
                {
                    BuildingModeMgr.instance.StartJump();
                    player.playerAnimation.PlayAnimation(AnimationType.FallBegin, 1f);
                    // Snaps the player exactly onto the jump point after arrival.
                    player.mTransform.position = BuildingModeMgr.instance.playerJump.position;
                }
                break;
            case BuildingModeState.JumpDown:
                if (player.playerAnimation.HasFinishAnimation(false))
                {
                    CameraController.instance.ShowSpeed(true, 0.5f);
                    player.playerAnimation.PlayAnimationInstant(AnimationType.Fall);
                    player.FinishJumpDown();
                    BuildingModeMgr.instance.FinishJumpDown();
                }
                break;
            case BuildingModeState.Fall:
                // The player keeps falling through player.Fall each frame until its height reaches
                // StartFloorHeight.
                if (player.mTransform.position.y <= BuildingModeMgr.instance.StartFloorHeight)
                {
                    CameraController.instance.ShowSpeed(false, 0.6f);
                    player.mTransform.SetTransformEulerZ(0);
                    player.playerAnimation.PlayAnimation(AnimationType.FallEnd,2f);
                    BuildingModeMgr.instance.FallEnd();
                }
                else
                {
                    player.Fall();
                }
                break;
            case BuildingModeState.GetGround:
                if (player.playerAnimation.HasFinishAnimation(false))
                {
                    player.playerAnimation.PlayAnimationInstant(AnimationType.MoveForward);
                    // The building count goes up once per completed sequence, after the switch to
                    // Rock.
                    player.fsm.SetCurrentState(StateID.Rock);
                    player.FinishFloor();
                    BuildingModeMgr.instance.FinishFloor();
                    player.playerState.buildingCnt++;
                }
                break;
        }
    }

    public override bool OnMessage(MsgType msg)
    {
        // Messages are handled only during Fall. Then any message is reported as handled, but only
        // HitOb is passed to the default processing.
        if(BuildingModeMgr.instance.currentState != BuildingModeState.Fall)
            return false;
        switch (msg)
        {
            case MsgType.HitOb:
                player.DefaultMsgProcess(msg);
                break;
        }
        return true;
    }

    public override void DoBeforeLeaving()
    {
        // Turns the speed effect off on leaving, even when leaving in mid-fall.
        CameraController.instance.ShowSpeed(false, 0.6f);
    }
}
