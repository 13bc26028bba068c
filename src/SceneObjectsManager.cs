/*
 * Holds one-off scene effect objects behind a static instance set in Awake. It shows an explosion
 * one unit above a point and shows or hides two star objects, with showing skipped on Low quality.
 * It attaches a target marker to an owner, with targetOn blocking a second attach until
 * RemoveTarget.
 */
using UnityEngine;

public class SceneObjectsManager : MonoBehaviour
{
    public static SceneObjectsManager instance;

    public GameObject boom;
    public Transform target;
    public GameObject bgStar;
    public GameObject bigStar;

    void Awake()
    {
        instance = this;
    }


    public void ShowBoom(Vector3 pos)
    {
        boom.SetActiveRecursively(true);
        // pos is a Vector3 value, so raising y does not change the caller's vector.
        pos.y += 1;
        boom.transform.position = pos;
    }

    public void ShowStar()
    {
        if (QualityManager.CurrentQuality == Quality.Low)
            return;

        bgStar.SetActiveRecursively(true);
        bigStar.SetActiveRecursively(true);
    }

    public void HideStar()
    {
        bgStar.SetActiveRecursively(false);
        bigStar.SetActiveRecursively(false);
    }

    bool targetOn = false;

    public void SetOnTarget(Transform owner)
    {
        // While the marker is shown, a second owner is ignored; RemoveTarget must run first.
        if (targetOn)
            return;

        target.parent = owner;
        target.localPosition = Vector3.zero;
        NGUITools.SetActive(target.gameObject, true);
        targetOn = true;
    }

    public void RemoveTarget()
    {
        if (!targetOn)
            return;

        // Hides the marker but leaves it parented to the last owner.
        NGUITools.SetActive(target.gameObject, false);
        targetOn = false;
    }
}
