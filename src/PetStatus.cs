/// <summary>
/// An enum with a single member, Follow, whose value is zero.
/// </summary>
public enum PetStatus
{
    Follow,
}
