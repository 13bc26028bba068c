using UnityEngine;
using System.Collections;

/// <summary>
/// The loading scene's script: shows the loading scene for a frame, then loads nextLevel.
/// </summary>
public class Loading : MonoBehaviour
{
    public static int nextLevel = 1;

    IEnumerator Start()
    {
        yield return null;
        Application.LoadLevel(nextLevel);
    }
}
