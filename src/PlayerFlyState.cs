using UnityEngine;

/// <summary>
/// Flying in the plane: forward at gameSpeed, sideways with the tilt, up or down to the fly
/// manager's height; only hits count as input.
/// </summary>
public class PlayerFlyState : FSMState
{
    private PlayerController p;

    public PlayerFlyState(PlayerController pc)
    {
        stateID = StateID.Fly;
        p = pc;
    }

    public override void Update()
    {
        FlyModeManager f = FlyModeManager.instance;
        float dt = Time.deltaTime;
        Vector3 pos = p.mTransform.position;
        pos.z += p.gameSpeed * dt;
        pos.x = p.Tilt(pos.x, f.maxX);
        pos.y = Mathf.MoveTowards(pos.y, f.height, f.riseSpeed * dt);
        p.mTransform.position = pos;
        p.lastYPos = pos.y;
        p.playerState.AddDistance(p.gameSpeed * dt);
    }

    public override bool OnMessage(MsgType msg)
    {
        p.DefaultMsgProcess(msg);
        return true;
    }
}
