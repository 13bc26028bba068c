/// <summary>
/// The numbers are the boost ids written in the item patterns' extend column.
/// </summary>
public enum BoostType
{
    Null = 0,
    Magnet = 1,
    DoubleScore = 2,
    SuperPower = 3,
    DoubleJump = 4,
    StartDoubleScore = 5,
    OneLife = 6,
    Start500m = 7,
    Start1000m = 8,
}
