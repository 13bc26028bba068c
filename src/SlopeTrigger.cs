using UnityEngine;

/// <summary>
/// 跳台悬崖
/// </summary>
public class SlopeTrigger : MonoBehaviour {

    /// <summary>
    /// 进入悬崖
    /// </summary>
    public bool enterSlope = true;

    public void OnTriggerEnter(Collider other) {
        // Whatever enters sets the flag, with no check that it is the player.
        GameController.instance.playerController.isOnSlope = enterSlope;
    }
}
