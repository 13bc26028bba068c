using UnityEngine;

/// <summary>
/// Scene 1, the game.
/// </summary>
public static partial class Scenes
{
    static void RegisterRunPrefabs()
    {
    }

    public static void BuildRun()
    {
    }

    static string RunCommand(string[] words)
    {
        return null;
    }

    static string RunLook()
    {
        return "";
    }
}
