/*
 * Shows an aim marker when the player comes near it. Each frame it checks whether the player is up
 * to 30 units in front in z and within one unit in x. Crossing that x window flips isShowFace,
 * notifies the UI and SceneObjectsManager, and turns the face between 0 and 180 degrees over
 * changeTime. The static activeTarget holds the nearest showing marker.
 */
using UnityEngine;

/// <summary>
/// 射击提示目标
/// </summary>
public class ShootTarget : MonoBehaviour {
    /// <summary>
    /// uav瞄准提示图片
    /// </summary>
    public Transform face;
    /// <summary>
    /// The x window is rebuilt in Start around the object's own x.
    /// </summary>
    private float xOffset = 1f;
    private float myXPosMin = -1f;
    private float myXPosMax = 1f;
    private Transform target;//角色
    private Transform mTransform;
    private bool isShowFace;//是否在瞄准范围内显示
    private float myZPos;
    private float changeEndTime;//瞄准状态改变完成时间
    /// <summary>
    /// 最近的在瞄准范围内的激活对象
    /// </summary>
    public static Transform activeTarget;

    private float eulerY;
    private Vector3 eulerAngle;
    private Vector3 targetPosition;
    private Vector3 ShowTargetEuler = new Vector3(0, 180, 0);
    private Vector3 HideTargetEuler = new Vector3(0, 0, 0);

    private Pet pet;

    public float changeTime = 0.2f;

    void Awake() {
        mTransform = transform;
        eulerAngle = Vector3.zero;
    }

    void OnEnable() {
        // A pooled target is placed after it is enabled, so a reused one has Start read its
        // place again then.
        if (target)
            Invoke("Start", 0);
    }

    void OnDisable() {
        // If this marker was showing, activeTarget is cleared whichever marker it held.
        if (isShowFace) {
            isShowFace = false;
            activeTarget = null;
            SceneObjectsManager.instance.RemoveTarget();
        }
    }
    void AddShootCnt() {
        GameController.instance.playerController.playerState.shootCnt++;
    }
    void Start() {
        float x = mTransform.position.x;
        myXPosMax = x + xOffset;
        myXPosMin = x - xOffset;

        target = GameController.instance.player;
        pet = GameController.instance.playerController.pet;
        myZPos = mTransform.position.z;
        isShowFace = false;
    }

    void Update() {
        targetPosition = target.position;
        // Example: with this object at z 120, a player at z 100 passes (100 + 30 ≥ 120), one at z
        // 85 returns early, and so does any player at or beyond z 120. This freezes the face state
        // once the player passes.
        if (targetPosition.z + Pet.Shoot_Distance < myZPos || targetPosition.z >= myZPos) {
            return;
        }

        if (!isShowFace) {
            if (targetPosition.x < myXPosMax && targetPosition.x > myXPosMin) {
                isShowFace = true;
                // The click prompt and SetOnTarget need ammo left, but the face turns either way.
                if (pet) {
                    if (pet.numHave > 0) {
                        UIManager.instance.gameWin.SetClick(true);
                        SceneObjectsManager.instance.SetOnTarget(mTransform);
                    }
                }
                ChangeFace();
            }
        } else {//在射击范围内
            // The boundary counts as outside, the mirror of the strict test on entry.
            if (targetPosition.x >= myXPosMax || targetPosition.x <= myXPosMin) {
                
                isShowFace = false;
                if (pet) {
                    UIManager.instance.gameWin.SetClick(false);
                    SceneObjectsManager.instance.RemoveTarget();
                }
                ChangeFace();
            }
        }
        // Keeps writing the angle for 1 s after the turn ends. By then temp is negative and Lerp
        // clamps, holding the final angle. Example: changeTime 0.2 and 0.1 s into the turn gives
        // temp 0.5 and y = 90.
        if (Time.time < changeEndTime + 1) {
            var temp = (changeEndTime - Time.time) / changeTime;
            if (isShowFace) {
                eulerAngle.y = Mathf.Lerp(HideTargetEuler.y, ShowTargetEuler.y, 1 - temp);
            } else {
                eulerAngle.y = Mathf.Lerp(ShowTargetEuler.y, HideTargetEuler.y, 1 - temp);
                if (activeTarget == mTransform) {
                    activeTarget = null;
                }
            }

            face.eulerAngles = eulerAngle;
        }

        if (isShowFace) {//如果未发射 激活target为正显示（显示最近的）
            // Takes over when no marker is active or the active one lies farther in z, so the
            // nearest showing marker wins.
            if (activeTarget == null || (activeTarget != mTransform && activeTarget.position.z > mTransform.position.z)) {
                activeTarget = mTransform;
            }
        }
    }

    /// <summary>
    /// 变换状态
    /// </summary>
    private void ChangeFace() {
        changeEndTime = Time.time + changeTime;
    }
}
