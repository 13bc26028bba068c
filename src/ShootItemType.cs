/// <summary>
/// The value is the index of the shoot object's pool in GameItemManager.shootItemPrefab.
/// </summary>
public enum ShootItemType
{
    Target1,
    Target2,
    Target3,
}
