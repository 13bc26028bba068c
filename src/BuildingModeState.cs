/// <summary>
/// The steps of a building section, in order.
/// </summary>
public enum BuildingModeState
{
    EnterBuilding,
    MoveToElevator,
    InElevator,
    OutElevator,
    BuildingTop,
    JumpDown,
    Fall,
    GetGround,
}
