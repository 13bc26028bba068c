/// <summary>
/// Mission1 and Mission2 are the names MissionWin writes for a level's running and fly scenes;
/// Normal is the name the section and shoot-tutorial code tests for endless mode.
/// </summary>
public enum GameMode
{
    Running,
    FLy,
    EndlessMode,
    Mission1 = Running,
    Mission2 = FLy,
    Normal = EndlessMode,
}
