/*
 * Builds the level-1 tutorial prefab, whose shoot button sends OnShoot to the prefab root, and
 * lists the tutorial's shown parts for Look while scene 1 is loaded.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// The level-1 tutorial prefab: its hints, tip label and the shoot button sending OnShoot to it.
/// </summary>
public static partial class Scenes
{
    static GameObject TutorialPrefab()
    {
        GameObject go = Prefab("Tutorial", typeof(Tutorial));
        UIButtonMessage bt = Fill(go.GetComponent<Tutorial>()).clickBt.AddComponent<UIButtonMessage>();
        bt.target = go;
        bt.functionName = "OnShoot";
        // After Fill, so the children Fill made go on the UI layer too.
        Layer(go, UILayer);
        return go;
    }

    static string TutorialLook()
    {
        Tutorial t = Tutorial.instance;
        if (Application.loadedLevel != 1 || t == null)
        {
            return "";
        }
        StringBuilder sb = new StringBuilder("tutorial:");
        foreach (Transform c in t.transform)
        {
            if (c.gameObject.activeSelf && c != t.Empty.transform)
            {
                // Only the tip label's entry quotes its text.
                sb.Append(" [" + c.name + (c == t.tiptxt.transform ? " \"" + t.tiptxt.text + "\"]" : "]"));
            }
        }
        return sb.Append('\n').ToString();
    }
}
