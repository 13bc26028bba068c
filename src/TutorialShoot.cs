/*
 * Fires the player's pet and records the shot in its own static flag, separate from
 * Tutorial.hasShoot. Start launches Shoot only for level index 5 in non-Normal games, and Shoot
 * just waits one frame.
 */
using UnityEngine;
using System.Collections;

public class TutorialShoot : MonoBehaviour
{
    public static bool hasShoot = false;

    public GameObject click;
    public GameObject shootTxt;
    public GameObject clickBt;

    void Start()
    {
        if (GlobalData.SelectedLevelIndex == 5 && GlobalData.startGameMode != GameMode.Normal)
            StartCoroutine(Shoot());
    }

    public void OnShoot()
    {
        hasShoot = true;
        GameController.instance.playerController.pet.Shoot();
    }

    IEnumerator Shoot()
    {
        yield return null;
    }
}
