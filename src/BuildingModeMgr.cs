using UnityEngine;

/// <summary>
/// The tall building of a building section (mode 120), placed at the section's start: its trigger
/// takes the player in, the elevator up, over the roof, off the jump point and down the fall to
/// the ground; each step moves currentState on and lays out the items of the next part.
/// </summary>
public class BuildingModeMgr : MonoBehaviour
{
    public static BuildingModeMgr instance;
    public Transform playerJump;
    public Transform playerInPos;
    public Transform playerOutPos;
    public Transform fallItemRoot;
    public Transform buildingTopItemRoot;
    public Elevator elevator;
    internal BuildingModeState currentState;
    private PlayerController pc;

    /// <summary>
    /// The fall ends at the building's ground floor.
    /// </summary>
    public float StartFloorHeight
    {
        get { return transform.position.y; }
    }

    void Awake()
    {
        instance = this;
    }

    public void StartBuildingMode()
    {
        pc = GameController.instance.playerController;
        currentState = BuildingModeState.EnterBuilding;
        pc.fsm.SetCurrentState(StateID.Building);
    }

    public void PlayerEnterBuilding()
    {
        currentState = BuildingModeState.MoveToElevator;
    }

    public void PlayerGetInElevator()
    {
        currentState = BuildingModeState.InElevator;
        SceneManager.instance.SetBuildingTopItem();
        elevator.StartCoroutine(elevator.Up(pc));
    }

    /// <summary>
    /// Over the roof the player runs at its game speed.
    /// </summary>
    public void StartTopFloorMove()
    {
        currentState = BuildingModeState.BuildingTop;
        pc.targetSpeed = pc.gameSpeed;
    }

    public void StartJump()
    {
        currentState = BuildingModeState.JumpDown;
        SceneManager.instance.SetFallBuildingItem();
    }

    public void FinishJumpDown()
    {
        currentState = BuildingModeState.Fall;
    }

    public void FallEnd()
    {
        currentState = BuildingModeState.GetGround;
    }

    public void FinishFloor()
    {
        SceneManager.instance.FinishFallBuilding();
    }
}
