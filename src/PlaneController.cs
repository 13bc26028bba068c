/*
 * A singleton that runs the plane model for FLy mode. Start hides the plane or, in FLy start mode,
 * shows it attached under the player. Up and StartDown place this object, reset planeAnim and play
 * the summon clips. FinishUp hands the plane back to the player, and FinishDown hides it.
 */
using UnityEngine;

/// <summary>
/// 飞机控制器
/// </summary>
public class PlaneController : MonoBehaviour {

    public static PlaneController instance;

    private Transform mTransform;
    public Animation planeAnim;
    public Transform plane;

    void Awake() {
        // The static reference points at whichever instance ran Awake last.
        instance = this;
        mTransform = transform;
    }

    void Start() {
        if (GlobalData.startGameMode != GameMode.FLy) {
            plane.gameObject.SetActiveRecursively(false);
        } else {
            Show();
        }
    }

    /// <summary>
    /// 开始升空
    /// </summary>
    /// <param name="pos"></param>
    public void Up(Vector3 pos) {
        gameObject.SetActiveRecursively(true);
        mTransform.position = pos;
        planeAnim.Rewind();
        planeAnim.Play("SummonUP");
    }

    /// <summary>
    /// 展示飞机
    /// </summary>
    public void Show() {
        gameObject.SetActiveRecursively(true);
        plane.parent = GameController.instance.player;
        // A fixed local offset and rotation under the player's transform.
        plane.localPosition = new Vector3(0, -1.28f, -1.12f);
        plane.localEulerAngles = new Vector3(270, 0, 0);
    }

    /// <summary>
    /// 升空完成
    /// </summary>
    public void FinishUp() {
        plane.parent = GameController.instance.player;
    }

    /// <summary>
    /// 开始降落
    /// </summary>
    public void StartDown() {
        mTransform.position = GameController.instance.player.position;
        // Parenting under the animated transform with a zero local pose lets the SummonDown clip
        // drive the plane.
        plane.parent = planeAnim.transform;
        plane.localPosition = Vector3.zero;
        plane.localRotation = Quaternion.identity;
        planeAnim.Rewind();
        planeAnim.Play("SummonDown");
    }

    /// <summary>
    /// 降落完成
    /// </summary>
    public void FinishDown() {
        plane.gameObject.SetActiveRecursively(false);
    }
}
