/// <summary>
/// The numbers are the vehicle move types written in the item patterns' extend column.
/// </summary>
public enum BusMoveType
{
    static_ = 0,
    forward = 1,
}
