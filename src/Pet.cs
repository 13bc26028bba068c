/*
 * Keeps the pet hovering beside the player and fires its laser at targets while tracking its ammo.
 * Awake either deactivates the object in FLy start mode or sets the ammo from the player's uavLv
 * and uavaData. Start caches the player references that Follow reads each LateUpdate in Running
 * mode. Shoot is called from outside. It is gated by the static enableShoot flag, a cooldown and
 * the ammo count, and each shot updates gameWin's ammo display.
 */
using UnityEngine;

/// <summary>
/// 宠物
/// </summary>
public class Pet : MonoBehaviour {
    /// <summary>
    /// 偏移量
    /// </summary>
    public Vector3 offset = new Vector3(-0.5f, 2.6f, -0.3f);
    /// <summary>
    /// 射击范围
    /// </summary>
    public const float Shoot_Distance = 30F;
    /// <summary>
    /// 射击冷却
    /// </summary>
    public const float shootCDTime = 1.5f;
    /// <summary>
    /// 当前状态
    /// </summary>
    public PetStatus status;
    /// <summary>
    /// 滚转角度
    /// </summary>
    public float rollMaxAngle = 15.0f;
    private Transform followTarget;//跟随对象
    private PlayerController player;
    /// <summary>
    /// 激光组件
    /// </summary>
    public Laser laser;
    /// <summary>
    /// 下一次可射击时间
    /// </summary>
    private float nextShootTime;
    /// <summary>
    /// 向目标运动插值
    /// </summary>
    public float lerpX = 1.0f;
    public float lerpY = 1.0f;
    public float lerpZ = 2.0f;
    /// <summary>
    /// 移动开始时间
    /// </summary>
    private float startMoveTime;
    private Transform mTransform;
    private PlayerController pc;
    /// <summary>
    /// Static, so one switch covers every Pet. Each Pet's Awake sets it back to true.
    /// </summary>
    public static bool enableShoot = true;
    private Vector3 eulerAngle;
    private Vector3 targetPosition;
    private Vector3 currentPosition;
    private Vector3 followPosition;
    private float rollAngle;
    private float dx;
    private float dy;

    /// <summary>
    /// Fixed once in Awake. numHave starts equal to it, drops by one per shot and rises through
    /// AddBulletNum without being capped at this total.
    /// </summary>
    internal int numTotal;//uav总弹药量
    internal int numHave;//uav当前弹药量

    void Awake() {
        enableShoot = true;
        mTransform = transform;
        // In FLy start mode the ammo counts keep their default of zero.
        if (GlobalData.startGameMode == GameMode.FLy) {
            gameObject.SetActiveRecursively(false);
        } else {
            gameObject.SetActiveRecursively(true);
            PlayerData data = PlayerDataManager.instance.playerData;

            UAVAData uavaData = CSVData.instance.uavaData[0];//无人机A数据
            int lv = data.uavLv;
            numTotal = uavaData.ammo;
            // Adds the per-level bonuses for levels below lv, truncated to int. Example: ammo 10,
            // lv 2, upgradeAddAbilityPerLevel {3, 5, 4} gives 10 + 8 = 18. lv must not exceed the
            // array length.
            numTotal += (int)GetTotalNum(uavaData.upgradeAddAbilityPerLevel, lv);
            numHave = numTotal;
        }
    }

    /// <summary>
    /// Sums the first index entries of array, so index 0 returns 0.
    /// </summary>
    private float GetTotalNum(float[] array, int index) {
        float sum = 0;
        for (int i = 0; i < index; i++) {
            sum += array[i];
        }
        return sum;
    }

    void Start() {
        followTarget = GameController.instance.player;
        player = GameController.instance.playerController;
    }

    /// <summary>
    /// 增加弹药数量
    /// </summary>
    /// <param name="num"></param>
    public void AddBulletNum(int num) {
        // Not clamped, so a negative num lowers the count.
        numHave += num;
        UIManager.instance.gameWin.SetUav(numHave);
    }

    /// <summary>
    /// 自动射击
    /// </summary>
    public void Shoot() {
        if (!enableShoot) {
            return;
        }
        // nextShootTime starts at 0, so the first call can fire at once.
        if (Time.time >= nextShootTime) {
            GameItem target = GameItemManager.instance.GetShootItem();
            if (target == null) {
                return;
            }

            Vector3 pos = target.transform.position;
            // A target at or behind the pet's z is skipped without spending ammo or starting the
            // cooldown.
            if (pos.z <= mTransform.position.z) {//不能打后面的敌人
                return;
            }
            // With no ammo the cooldown is not set, so the no-ammo prompts are shown again on
            // every call.
            if (numHave <= 0) {
                UIManager.instance.gameWin.ShowNoAmmo();
                UIManager.instance.gameWin.ShowBuyAmmoButton();
                return;
            }

            // Ammo is spent before the shot is fired, and the buy button appears as soon as the
            // last round goes.
            numHave--;
            UIManager.instance.gameWin.SetUav(numHave);
            if (numHave <= 0) {
                UIManager.instance.gameWin.ShowBuyAmmoButton();
            }

            // Aims half a unit above the target's pivot.
            pos.y += 0.5f;
            laser.gameObject.SetActiveRecursively(true);
            // The laser starts 0.3 units ahead of the pet along its local z axis.
            laser.trans.position = mTransform.TransformPoint(0, 0, 0.3f);
            Vector3 direction = pos - mTransform.position;
            float disance = direction.magnitude;
            // Travel time grows with distance. At 40 units, t = 40/200 + 0.05 = 0.25 s. The same t
            // goes to the laser and to the target, so the hit lands when the beam arrives.
            float t = disance / 200 + 0.05f;
            laser.Move(direction / disance, t);
            target.GetShoot(t);
            AudioManager.Instance.PlayShoot();
            nextShootTime = Time.time + shootCDTime;
            if (numHave > 0) {//如果dan最后一发 收到激光后没有cd
                UIManager.instance.gameWin.ShowBulletCD(shootCDTime);
            }
            Tutorial.hasShoot = true;
        }
    }

    /// <summary>
    /// Runs in LateUpdate so it reads the player's position after that frame's movement.
    /// </summary>
    void LateUpdate() {
        if (GlobalData.currentGameMode == GameMode.Running) {
            Follow();
        }
    }

    private void Follow() {
        followPosition = followTarget.position;
        // Height follows player.lastYPos rather than the player's live transform height.
        followPosition.y = player.lastYPos;
        targetPosition = followPosition + offset;
        currentPosition = mTransform.position;
        // The lerp factor is frame-time based. At 60 fps with lerpX 1, each frame closes about
        // 1.7% of the x gap.
        currentPosition.x = Mathf.Lerp(currentPosition.x, targetPosition.x, Time.deltaTime * lerpX);
        currentPosition.y = Mathf.Lerp(currentPosition.y, targetPosition.y, Time.deltaTime * lerpY);

        // Z is only eased when the target is more than 0.3 units ahead. Otherwise it snaps, so the
        // pet never stays behind its place in depth.
        if (targetPosition.z > currentPosition.z + 0.3f) {
            currentPosition.z = Mathf.Lerp(currentPosition.z, targetPosition.z, Time.deltaTime * lerpZ);
        } else {
            currentPosition.z = targetPosition.z;
        }
        mTransform.position = currentPosition;

        //旋转角度计算
        dx = targetPosition.x - currentPosition.x;
        // Clamping dx to ±1 limits the roll to ±10 degrees. eulerAngle.y is never set, so yaw
        // stays 0.
        dx = Mathf.Clamp(dx, -1, 1);
        eulerAngle.z = dx * 10;

        dy = targetPosition.y - currentPosition.y;
        dy = Mathf.Clamp(dy, -1, 1);
        // The pitch uses Shoot_Distance (30) as its scale. Example: dy = 0.5 gives x = -15
        // degrees, and the full ±1 gives ±30.
        eulerAngle.x = -dy * Shoot_Distance;

        mTransform.eulerAngles = eulerAngle;
    }
}
