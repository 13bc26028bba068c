/// <summary>
/// State kept across scenes: the level and mode chosen in the menu and the menu's one-shot flags.
/// </summary>
public static class GlobalData
{
    public static GameMode startGameMode = GameMode.Running;
    public static GameMode currentGameMode = GameMode.Running;
    /// <summary>
    /// 1-based; level 1 is the tutorial level.
    /// </summary>
    public static int SelectedLevelIndex = 1;

    public static bool ShowBoost;
    public static bool ShowLevel;
    public static bool ShowSale;
    public static bool ShowDaily;
    public static bool ShouldShowResultAd;
    public static bool HasShowResultAd;

    /// <summary>
    /// True for level 1 of a mission run.
    /// </summary>
    public static bool IsLevelOne()
    {
        return startGameMode != GameMode.EndlessMode && SelectedLevelIndex == 1;
    }
}
