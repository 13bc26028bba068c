/// <summary>
/// Each value is the slot of the item's prefab in GameItemManager.itemPrefabs; slots 27 to 30
/// hold the four start items.
/// </summary>
public enum ItemName
{
    Bus1 = 0,
    Car1 = 1,
    Car2 = 2,
    Car3 = 3,
    Missile = 4,
    CoinLine = 5,
    Boost = 6,
    TiaoLou_JingJieXian1 = 7,
    TiaoLou_JingJieXian2 = 8,
    TiaoLou_GangGin = 9,
    CoinPool = 10,
    Barrier = 11,
    HighBarrier = 12,
    Block = 13,
    Patch = 14,
    ShootTarget = 15,
    Ramp = 16,
    StartItem1 = 27,
    StartItem2 = 28,
    StartItem3 = 29,
    StartItem4 = 30,
    MaxItem = 31,
}
