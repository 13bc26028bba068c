/*
 * On trigger entry, hits a player that is not invincible by layer or by flag with HitOb. It can
 * also record a revive position for the player.
 */
using UnityEngine;

/// <summary>
/// 障碍陡坡黑洞
/// </summary>
public class SlopeFailed : MonoBehaviour {
    /// <summary>
    /// 是否应设定复活点
    /// </summary>
    public bool shouldSetRevivePos = false;
    /// <summary>
    /// 复活点
    /// </summary>
    public Transform revivePos;

    public void OnTriggerEnter(Collider other) {
        
        //无敌
        if (other.gameObject.layer == LayerMask.NameToLayer("Invincible")) {
            return;
        }
        PlayerController player = other.GetComponent<PlayerController>();
        if (player == null || player.fsm == null) {
            return;
        }
        if (player.invincible) {
            return;
        }
        // DontRequireReceiver keeps this from logging an error when no OnMessage handler exists.
        other.SendMessage("OnMessage", MsgType.HitOb, SendMessageOptions.DontRequireReceiver);

        if (shouldSetRevivePos) {
            // Writes to GameController's player controller, not to the component found on the
            // entering collider.
            GameController.instance.playerController.shouldDieChangePos = true;
            GameController.instance.playerController.dieChangePos = revivePos.position;
        }
    }
}
