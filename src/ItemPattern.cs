/// <summary>
/// A section's items in rising z, local to the section's start, and the section's length.
/// </summary>
public class ItemPattern
{
    public ItemInfo[] itemArray;
    public float length;
}
