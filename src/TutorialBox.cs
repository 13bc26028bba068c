using UnityEngine;

/// <summary>
/// The chest tutorial of the main window: shows the waiting chest at the staging button until that
/// button is clicked. It is shown once.
/// </summary>
public class TutorialBox : MonoBehaviour
{
    public static TutorialBox instance;
    public static bool isShowingTutorial;
    GameObject box;

    void Awake()
    {
        instance = this;
        isShowingTutorial = false;
    }

    public void ShowMainWainClick(GameObject boxItem, GameObject staging)
    {
        PlayerDataManager.instance.playerData.hasShowBoxTutorial = true;
        isShowingTutorial = true;
        box = boxItem;
        box.SetActiveRecursively(true);
        UIEventListener.Get(staging).onClick += Finish;
    }

    void Finish(GameObject go)
    {
        UIEventListener.Get(go).onClick -= Finish;
        isShowingTutorial = false;
        box.SetActiveRecursively(false);
    }
}
