/// <summary>
/// Rock is the player's running state on the board.
/// </summary>
public enum StateID
{
    Rock,
    Sprint,
    Building,
    Fly,
}
