/*
 * Any collider entering calls DoTrick with this trigger's trickID.
 */
using UnityEngine;

/// <summary>
/// 跳台trick触发器
/// </summary>
public class TrickTrigger : MonoBehaviour {
    public int trickID;
    private void OnTriggerEnter() {
        GameController.instance.playerController.DoTrick(trickID);
    }
}
