using UnityEngine;

/// <summary>
/// A place for a patch: while GameController.needPatch it shows the wanted patch from the patch
/// pools, and touching it counts for the collect mission or the daily mission.
/// </summary>
public class PatchItem : GameItem
{
    private GameObject patch;
    private int idx;

    public override void Show()
    {
        GameController gc = GameController.instance;
        if (!gc.needPatch)
        {
            return;
        }
        idx = gc.patchNeedForMission != -1 ? gc.patchNeedForMission : gc.patchNeedForDailyMission;
        patch = GameItemManager.instance.GetPatch(idx);
        if (patch)
        {
            patch.transform.parent = transform;
            patch.transform.localPosition = Vector3.zero;
        }
    }

    protected override void Collect(PlayerState ps)
    {
        if (!patch)
        {
            return;
        }
        if (GameController.instance.patchNeedForMission != -1)
        {
            ps.currentMissionPatch++;
            UIManager.instance.gameWin.OnCollectItemChange(ps.currentMissionPatch);
        }
        else
        {
            PlayerDataManager.instance.playerData.missionHaveNum++;
        }
        Drop();
    }

    public override void OnInvisible()
    {
        Drop();
        base.OnInvisible();
    }

    void Drop()
    {
        if (patch)
        {
            patch.transform.parent = null;
            GameItemManager.instance.DestoryPatch(idx, patch);
            patch = null;
        }
    }
}
