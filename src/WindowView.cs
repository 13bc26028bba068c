using UnityEngine;

/// <summary>
/// Base of the windows' views: the inspector references a window finds on its own object.
/// </summary>
public class WindowView : MonoBehaviour
{
}
