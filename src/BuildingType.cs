/// <summary>
/// The kinds of track section; BuildingController indexes buildingPrefabs by these values.
/// </summary>
public enum BuildingType
{
    CityBuilding,
    City,
    CityOnSlope,
    Bridge,
    HighBuilding,
    Cloud,
}
