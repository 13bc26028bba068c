using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The drone's part of scene 1: the marker on the shoot objects, the HUD's tap hint, the level-5
/// shoot tutorial with its button, and pooled coins enough for a shot every 1.5 s.
/// </summary>
public static partial class Scenes
{
    static void BuildDrone(GameWinView v, GameItemManager gim)
    {
        foreach (GameObject s in shootPrefabs)
        {
            if (s.GetComponent<ShowTarget>() == null)
            {
                s.SetActive(false);
                s.AddComponent<ShowTarget>();
            }
        }
        v.clickObj.AddComponent<UISprite>().spriteName = "click";
        gim.ItemPoolsSize[(int)ItemName.CoinPool] = 21;
        TutorialShoot ts = Fill(Make("tutorialShoot", v.gameObject).AddComponent<TutorialShoot>());
        UIButtonMessage m = ts.clickBt.AddComponent<UIButtonMessage>();
        m.target = ts.gameObject;
        m.functionName = "OnShoot";
        ts.click.SetActive(false);
        ts.shootTxt.SetActive(false);
        ts.clickBt.SetActive(false);
    }

    /// <summary>
    /// The drone and its ammo, the beam while it flies, the boom, the aiming marker and the tip.
    /// </summary>
    static string DroneLook()
    {
        Pet pet = GameController.instance.playerController.pet;
        SceneObjectsManager som = SceneObjectsManager.instance;
        Vector3 d = pet.transform.position;
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat(CultureInfo.InvariantCulture, "drone x {0:0.0} y {1:0.0} z {2:0.0} ammo {3}/{4} shot {5}", d.x, d.y, d.z,
            pet.numHave, pet.numTotal, GameController.instance.playerState.shootCnt);
        if (pet.laser.gameObject.activeInHierarchy)
        {
            sb.AppendFormat(CultureInfo.InvariantCulture, ", beam z {0:0.0}", pet.laser.trans.position.z);
        }
        if (som.boom.activeSelf)
        {
            sb.AppendFormat(CultureInfo.InvariantCulture, ", boom z {0:0.0}", som.boom.transform.position.z);
        }
        if (som.target.gameObject.activeSelf)
        {
            sb.AppendFormat(CultureInfo.InvariantCulture, ", marker z {0:0.0}", som.target.position.z);
        }
        if (UIManager.instance.tipLabel.gameObject.activeSelf)
        {
            sb.Append(", tip \"" + UIManager.instance.tipLabel.text + "\"");
        }
        return sb.Append('\n').ToString();
    }
}
