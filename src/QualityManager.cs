/*
 * Chooses a rendering quality tier once, lazily, on the first read of CurrentQuality. It detects
 * the tier from system and graphics memory and then applies antialiasing and blend weights.
 * DetectQuality takes the system-memory tier and lowers it by subtracting 100 from the enum when
 * the graphics tier is lower, so the result depends on how Quality's values are numbered. P()
 * picks a tier from screen width, but it applies no settings and does not set hasInit. If P() runs
 * before the first read, the getter replaces its value.
 */
using UnityEngine;

public class QualityManager 
{
    /// <summary>
    /// Set inside DetectQuality before any detection. Setting it to true externally skips detection
    /// and leaves the default Low.
    /// </summary>
    public static bool hasInit = false;

    static Quality currentQuality = Quality.Low;
    public static Quality CurrentQuality{
        get{
            if(!hasInit)
            {
                // Detection runs before SetQuality because SetQuality switches on the detected
                // value.
                DetectQuality();
                SetQuality();
            }
            return currentQuality;
        }
    }

    static void SetQuality()
    {
        switch (currentQuality)
        {
            case Quality.Low:
                // Low leaves QualitySettings unchanged.
                break;

            case Quality.Medium:
                QualitySettings.antiAliasing = 2;
                QualitySettings.blendWeights = BlendWeights.TwoBones;
                break;

            case Quality.High:
                QualitySettings.blendWeights = BlendWeights.TwoBones;
                QualitySettings.antiAliasing = 4;
                break;
        }
    }

    static void DetectQuality()
    {
        hasInit = true;

        Quality memoryQuality = GetMemoryQuality();
        Quality gMemoryQuality = GetGMemoryQuality();

        // Example: 1024 MB of system memory gives High, and 200 MB of graphics memory gives
        // Medium. Medium is lower, so the result is High minus 100.
        if (gMemoryQuality < memoryQuality)
            currentQuality = memoryQuality - 100;
        else
            currentQuality = memoryQuality;
    }

    /// <summary>
    /// < 500 - LOW
    /// < 900 - Med
    /// >= High
    /// </summary>
    /// <returns></returns>
    public static Quality GetMemoryQuality()
    {
        int m = SystemInfo.systemMemorySize;

        if (m < 500)
            return Quality.Low;
        else if (m < 900)
            return Quality.Medium;
        else
            return Quality.High;
        
    }

    /// <summary>
    /// < 130 ==> low
    /// < 300 ==> med
    /// >=300 ==> high
    /// </summary>
    /// <returns></returns>
    public static Quality GetGMemoryQuality()
    {
        int m = SystemInfo.graphicsMemorySize;

        if (m < 130)
            return Quality.Low;
        else if (m < 300)
            return Quality.Medium;
        else
            return Quality.High;
    }

    /// <summary>
    /// Only overwrites currentQuality. It does not call SetQuality or mark hasInit.
    /// </summary>
    public static void P()
    {
        int width = Screen.width;

        if (width < 800)
            currentQuality = Quality.Low;
        else if (width < 1000)
            currentQuality = Quality.Medium;
        else
            currentQuality = Quality.High;
    }
}
