/*
 * Starts building mode when any collider enters this trigger, unless the mission is already
 * finished.
 */
using UnityEngine;

public class TallBuildingModeTrigger : MonoBehaviour
{
    void OnTriggerEnter()
    {
        if(GameController.instance.hasFinishedMission)
            return;

        BuildingModeMgr.instance.StartBuildingMode();
    }
}
