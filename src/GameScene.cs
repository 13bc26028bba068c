/*
 * Creates the CSVData and PlayerData controller prefabs from Resources when their singletons are
 * not yet set.
 */
using UnityEngine;

public class GameScene : MonoBehaviour {

    void Awake()
    {
        //CSVData
        if (CSVData.instance == null)
            Object.Instantiate(Resources.Load("Controller/CSVData"));
        if (PlayerDataManager.instance == null)
            Object.Instantiate(Resources.Load("Controller/PlayerData"));
    }
}
