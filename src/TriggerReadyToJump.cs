/*
 * Any collider entering calls the player controller's ReadyToJump.
 */
using UnityEngine;

public class TriggerReadyToJump : MonoBehaviour
{
	private void OnTriggerEnter()
    {
        GameController.instance.playerController.ReadyToJump();
	}
}
