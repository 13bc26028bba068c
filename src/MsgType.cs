/// <summary>
/// Messages for FSMState.OnMessage; GameItem sends HitOb when the player hits an obstacle.
/// </summary>
public enum MsgType
{
    Null,
    Left,
    Right,
    Up,
    Down,
    Click,
    HitOb,
    HitObRoll,
}
