using System.Collections;
using UnityEngine;

/// <summary>
/// Flying in the plane at ItemHeight, where the fly sections' items are: a fly level starts up
/// there; the super power lifts the player from a running level for PlayerState.FlyTime seconds
/// and lands it again.
/// </summary>
public class FlyModeManager : MonoBehaviour
{
    public static FlyModeManager instance;
    public float ItemHeight = 20;
    public float riseSpeed = 20;
    public float maxX = 4.4f;
    /// <summary>
    /// Where the fly state takes the player: up to ItemHeight, or down to the ground on landing.
    /// </summary>
    internal float height;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (GlobalData.startGameMode == GameMode.FLy)
        {
            GlobalData.currentGameMode = GameMode.FLy;
            SceneManager.instance.InitWithFly();
            PlayerController pc = GameController.instance.playerController;
            height = pc.lastYPos = ItemHeight;
            pc.mTransform.position = Vector3.up * ItemHeight;
        }
    }

    public void SuperFly()
    {
        StartCoroutine(Fly());
    }

    IEnumerator Fly()
    {
        PlayerController pc = GameController.instance.playerController;
        PlaneController plane = PlaneController.instance;
        float ground = pc.lastYPos;
        GlobalData.currentGameMode = GameMode.FLy;
        plane.Up(pc.mTransform.position);
        pc.playerAnimation.PlayAnimation(AnimationType.SummonUp);
        pc.fsm.SetCurrentState(StateID.Fly);
        SceneManager.instance.StartFlyMode();
        yield return StartCoroutine(Reach(ItemHeight));
        plane.FinishUp();
        pc.playerAnimation.PlayAnimation(AnimationType.MoveForward);
        yield return new WaitForSeconds(PlayerState.FlyTime);
        SceneManager.instance.EndFlyMode();
        plane.StartDown();
        pc.playerAnimation.PlayAnimation(AnimationType.SummonDown);
        yield return StartCoroutine(Reach(ground));
        plane.FinishDown();
        pc.fsm.SetCurrentState(StateID.Rock);
        GlobalData.currentGameMode = GameMode.Running;
    }

    /// <summary>
    /// Waits for the plane's clip and for the player to reach h.
    /// </summary>
    IEnumerator Reach(float h)
    {
        height = h;
        while (PlaneController.instance.planeAnim.isPlaying || GameController.instance.player.position.y != h)
        {
            yield return null;
        }
    }
}
