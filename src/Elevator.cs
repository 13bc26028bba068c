/*
 * Lifts an elevator by height in local space with the player pinned to playerPos, switches the
 * building mode to OutElevator at the top, then brings it back down empty.
 */
using System.Collections;
using UnityEngine;

public class Elevator : MonoBehaviour
{
    public Transform playerPos;
    public float height = 60;
    public float speed = 20;

    /// <summary>
    /// Carries the player up by height, lets it out on the top floor and goes back down.
    /// </summary>
    internal IEnumerator Up(PlayerController pc)
    {
        Vector3 bottom = transform.localPosition;
        yield return StartCoroutine(Move(bottom + Vector3.up * height, pc));
        BuildingModeMgr.instance.currentState = BuildingModeState.OutElevator;
        yield return StartCoroutine(Move(bottom, null));
    }

    IEnumerator Move(Vector3 to, PlayerController pc)
    {
        // An exact comparison is enough to end the loop, because MoveTowards returns the target
        // itself once it lies within the frame's step.
        while (transform.localPosition != to)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, to, speed * Time.deltaTime);
            if (pc)
            {
                pc.mTransform.position = playerPos.position;
                pc.lastYPos = playerPos.position.y;
            }
            yield return null;
        }
    }
}
