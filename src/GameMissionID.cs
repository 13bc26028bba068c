/// <summary>
/// Mission ids of the mission table; id - 1 is the row of the mission descriptions.
/// </summary>
public enum GameMissionID
{
    CollectThings = 1,
    FlyDistance = 2,
    SuccessBuilding = 3,
    DoTrick = 4,
    CollectCoins = 5,
    GetScore = 6,
    ShootTarget = 7,
    GetSuperPower = 8,
    GetMagnet = 9,
    GetDoubleScore = 10,
    GetDoubleJump = 11,
    DoJump = 12,
    JumpOver = 13,
    UseOneSuperLive = 14,
    UseOneSpeedUp = 15,
    UseSuperSpeedUp = 16,
    UseDoubleScore = 17,
}
