using UnityEngine;

public class BuildingModeMgr : MonoBehaviour
{
    public static BuildingModeMgr instance;
    public Transform playerJump;
    public Transform playerInPos;
    public Transform playerOutPos;
    public Transform fallItemRoot;
    public Transform buildingTopItemRoot;
    public Elevator elevator;
    public float StartFloorHeight;
    internal BuildingModeState currentState;

    public void StartBuildingMode() { }
    public void PlayerEnterBuilding() { }
    public void PlayerGetInElevator() { }
    public void StartTopFloorMove() { }
    public void StartJump() { }
    public void FinishJumpDown() { }
    public void FallEnd() { }
    public void FinishFloor() { }
}
