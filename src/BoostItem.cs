using UnityEngine;

/// <summary>
/// A boost box: shows the model of its boostType from the boost pools and gives it on touch.
/// </summary>
public class BoostItem : GameItem
{
    public BoostType boostType;
    private GameObject model;

    /// <summary>
    /// The box model of the level's chest (0 silver, 1 gold, 2 black); silver in endless mode.
    /// </summary>
    public static int GetBoxPrefabIdx()
    {
        if (GlobalData.startGameMode == GameMode.EndlessMode)
        {
            return 0;
        }
        int chest = CSVData.instance.missionData[GlobalData.SelectedLevelIndex - 1].chest;
        return Mathf.Clamp(CSVData.instance.chestData[chest - 12001].caseLevel - 1, 0, 2);
    }

    public override void Show()
    {
        model = GameItemManager.instance.GetBoost((int)boostType - 1);
        if (model)
        {
            model.transform.parent = transform;
            model.transform.localPosition = Vector3.zero;
        }
    }

    protected override void Collect(PlayerState ps)
    {
        ps.GetItem(boostType, gameObject);
        Drop();
        base.Collect(ps);
    }

    public override void OnInvisible()
    {
        Drop();
        base.OnInvisible();
    }

    void Drop()
    {
        if (model)
        {
            model.transform.parent = null;
            GameItemManager.instance.DestoryBoost((int)boostType - 1, model);
            model = null;
        }
    }
}
