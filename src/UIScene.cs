/*
 * Gives static access to the scene's main camera, with instance set in Awake.
 */
using UnityEngine;

public class UIScene : MonoBehaviour
{
    public static UIScene instance;
    public Camera sceneMainCamera;
    void Awake() { instance = this; }
}
