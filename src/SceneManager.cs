/*
 * Streams the track ahead of the camera as a sequence of modes. Each mode ID maps to an item
 * pattern, a length and a building type. SetMode passes these with basePos to GameItemManager and,
 * outside fly games, to BuildingController. Update asks for the next mode once the camera passes
 * checkModeEndPos, the mode's end minus the far clip distance, so each segment is placed before it
 * can come into view. Next IDs come from a queue that GetNextModeID refills with every available
 * mode in order (non-Normal games, level index 5 or lower) or with one random mode that IsOk
 * accepts. Building phases stop streaming through buildingMode and flip the OffsetOn shader
 * global.
 */
using UnityEngine;

//场景是由一个个场景区块构成,目前建筑模式也作为一个个场景模式,飞行模式有特殊处理
//a mode is a number of item patterns together, but there are some special modes
public class SceneManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; other scripts reach this manager through it.
    /// </summary>
    public static SceneManager instance;

    /// <summary>
    /// startMode > 0
    /// </summary>
    public int startMode = 1;

    /// <summary>
    /// Special IDs above 299, each handled by its own branch in SetMode.
    /// </summary>
    const int GameStartMode = 1000;
    const int BeginMode = 1001;
    const int ShootMode = 1002;
    const int FlyEndMode = 1003;

    int[] availableModes;
    /// <summary>
    /// Starts with room for 8 and grows when a refill adds more.
    /// </summary>
    MyQueue<int> modesQueue;

    /// <summary>
    /// normal modes ID :  x ( 0< x < 99)
    /// bridgeMode ID : 100 
    /// NormalSlopeMode ID : 110
    /// BuildingMode ID : 120
    /// flyMode ID : 200 + x (200 < x < 299) flyModes idx
    /// GameStartMode = 1000
    /// </summary>
    public int currentMode;
    internal bool isOnSlope = false;
    /// <summary>
    /// Length of the mode now placed. SetNextMode adds it to basePos.z before replacing it, so it
    /// must still hold the previous mode's length at that point.
    /// </summary>
    float modeLength;

    Transform cameraTransform;
    float farPlane;
    /// <summary>
    /// Camera z beyond which Update places the next mode; set in SetMode, InitWithFly and
    /// StartFlyMode.
    /// </summary>
    float checkModeEndPos;

    /// <summary>
    /// Holds a mode ID, not an index. The value -1 means nothing has been picked at random since
    /// InitValue, which IsOk uses to block building and slope modes right after the start.
    /// </summary>
    int lastModeIdx = -1;
    //when a mode ends, where to start next mode
    Vector3 basePos = new Vector3();

    /// <summary>
    /// Starting at -120 lets the 120-second spacing check pass from time zero.
    /// </summary>
    float lastBuildingTime = -120f;

    /// <summary>
    /// While true, Update does nothing: modes do not advance, and items and buildings are not
    /// updated.
    /// </summary>
    bool buildingMode = false;
    
    void Awake()
    {
        instance = this;
        // OffsetOn is 1 in normal play; SetBuildingTopItem sets it to 0 and FinishFallBuilding
        // restores it.
        Shader.SetGlobalFloat("OffsetOn", 1);
    }

    Transform player;
    PlayerController pc;
    PlayerState ps;

    // Use this for initialization
    void Start()
    {
        // CameraData, DataManager and GameController must already be set up. pc is only read by
        // IsOk, which InitMode does not reach, so fetching the player after InitMode is enough.
        cameraTransform = CameraData.instance.mTransform;
        farPlane = Camera.main.farClipPlane;
        modesQueue = new MyQueue<int>(8);
        availableModes = DataManager.instance.GetAvailableMode();

        // InitValue resets basePos before InitMode places the start mode at z -3.
        InitValue();
        InitMode();

        player = GameController.instance.player;
        pc = GameController.instance.playerController;
        ps = pc.playerState;
    }
	
	void Update ()
    {
        if (buildingMode)
            return;

        // The building mode 120 is never advanced from here; FinishFallBuilding calls SetNextMode
        // when that phase ends.
        if (cameraTransform.position.z > checkModeEndPos && currentMode != 120)
        {
            SetNextMode();
        }

        GameItemManager.instance.GameUpdate();

        // Fly games have no buildings, so only items are updated.
        if( GlobalData.startGameMode != GameMode.FLy)
        {
            BuildingController.instance.GameUpdate();
        }
	}

    float nextSpeedChangePos = 1000;
    public void SetNextMode()
    {
        // Advances before SetMode because SetMode places the new mode at basePos.
        basePos.z += modeLength;
        SetMode(GetNextModeID(), false);
    }
        
    public void Reset()
    {
        Clear();
        InitMode();
    }

    /// <summary>
    /// Resets positions and the queue, but not isOnSlope or currentMode.
    /// </summary>
    public void Clear()
    {
        InitValue();
        modesQueue.Clear();
        BuildingController.instance.Clear();
        GameItemManager.instance.Clear();
    }

    public void SetFallBuildingItem()
    {
        GameItemManager.instance.Clear();
        // Replaces every item with the building-fall set and stops streaming until
        // FinishFallBuilding.
        GameItemManager.instance.AddBuildingFallItem(DataManager.instance.GetBuildingFall(), BuildingModeMgr.instance.fallItemRoot);
        buildingMode = true;
    }

    public void SetBuildingTopItem()
    {
        GameItemManager.instance.Clear();
        GameItemManager.instance.AddBuildingFallItem(DataManager.instance.GetBuildingTop(), BuildingModeMgr.instance.buildingTopItemRoot);
        buildingMode = true;
        Shader.SetGlobalFloat("OffsetOn", 0);
    }

    public void FinishFallBuilding()
    {
        GameItemManager.instance.Clear();
        buildingMode = false;
        Shader.SetGlobalFloat("OffsetOn", 1);
        // Resumes streaming and places the next mode right after the building section.
        SetNextMode();
    }

    private void InitValue()
    {
        basePos = new Vector3(0, 0, -3);
        lastModeIdx = -1;
    }

    void InitMode()
    {
        SetMode(GameStartMode, true);
        GameItemManager.instance.LoadStartItem();
    }

    void SetMode(int mode, bool isFirst)
    {
        currentMode = mode;

        // On Low quality, modes 100, 110 and 120 become mode 1. Because mode changes too, the 110
        // slope toggle at the end is also skipped.
        if (QualityManager.CurrentQuality == Quality.Low)
        {
            //no slope and no iceBridge, because they are too expensive
            if (currentMode == 100 || currentMode == 110 || currentMode == 120)
            {
                currentMode = 1;
                mode = 1;
            }
        }

        ItemPattern modeToSet = null;
        BuildingType modebuildingType = BuildingType.CityBuilding;
        float itemScale = 1;
        if (isOnSlope)
            basePos.y = 13.28f;
        else
            basePos.y = 0;

        // Normal IDs index runningModes from 1, so mode 3 reads runningModes[2].
        if (mode < 99)
        {
            modebuildingType = BuildingType.CityBuilding;
            modeToSet = DataManager.instance.runningModes[mode - 1];
            modeLength = modeToSet.length;
        }
        else if (mode < 199)
        {
            switch (mode)
            {
                // Only the bridge carries an item pattern; 110 and 120 leave modeToSet null and
                // place buildings only.
                case 100:
                    modebuildingType = BuildingType.Bridge;
                    modeLength = 129.5f;
                    modeToSet = DataManager.instance.GetBridge();
                    break;
                case 110:
                    modeLength = 56.8f;
                    // CityOnSlope is chosen when already on the slope. The flag flips after
                    // placement, so the next mode sits at the other height.
                    modebuildingType = isOnSlope ? BuildingType.CityOnSlope : BuildingType.City;
                    break;
                case 120:
                    modeLength = 124.9f;
                    modebuildingType = BuildingType.HighBuilding;
                    break;
            }
        }
        else if (mode < 299)
        {
            //FLY MODE
            modeToSet = DataManager.instance.flyModes[mode - 200];//200 is a special constant for base fly mode
            modeLength = modeToSet.length;
            modebuildingType = BuildingType.Cloud;
        }
        else if (mode == GameStartMode)
        {
            modebuildingType = BuildingType.CityBuilding;
            modeLength = 35;
        }
        else if (mode == BeginMode)
        {
            modebuildingType = BuildingType.CityBuilding;
            modeToSet = DataManager.instance.beginMode;
            modeLength = modeToSet.length;
        }
        else if (mode == ShootMode)
        {
            modebuildingType = BuildingType.CityBuilding;
            modeToSet = DataManager.instance.shootMode;
            modeLength = modeToSet.length;
        }
        else if (mode == FlyEndMode)
        {
            modebuildingType = BuildingType.CityBuilding;
            modeToSet = null;
            modeLength = 20;
        }

        if (modebuildingType == BuildingType.Cloud)
        {
            // Cloud items are scaled up and lifted to the fly item height instead of the slope or
            // ground height.
            itemScale = 2.2222223f;
            basePos.y = FlyModeManager.instance.ItemHeight;
        }
        else
        {
            if (isOnSlope)
                basePos.y = 13.28f;
            else
                basePos.y = 0;
        }
        
        // Example: basePos.z -3, modeLength 35 and farPlane 100 give -68, which the camera passes
        // almost at once.
        checkModeEndPos = basePos.z + modeLength - farPlane;
        GameItemManager.instance.ChangeMode(modeToSet, modeLength, basePos, itemScale, isFirst);

        if (GlobalData.startGameMode != GameMode.FLy)
        {
            BuildingController.instance.ChangeMode(modebuildingType, modeLength, basePos, isFirst);
        }

        // Toggled after placement, so this mode's own buildings use the height from before the
        // toggle.
        if (mode == 110)
            isOnSlope = !isOnSlope;
    }

    /// <summary>
    /// 取得下一个模式的ID
    /// </summary>
    /// <returns></returns>
    private int GetNextModeID()
    {
        if (modesQueue.Count() > 0)//a list not empty
        {
            // Queued IDs are used first; a refill happens only once the queue is empty.
            return modesQueue.Dequeue();
        }
        else
        {
            // Sequence mode queues every available mode in array order, so modes cycle through the
            // list on each refill.
            if (GlobalData.startGameMode != GameMode.Normal
                && GlobalData.SelectedLevelIndex <= 5)
            {
                for (int i = 0; i < availableModes.Length; i++)
                {
                    AddToQueue(availableModes[i]);
                }
            }
            else
            {
                int idx = 0;
                // With a single mode, idx stays 0, and lastModeIdx and lastBuildingTime are not
                // updated.
                if (availableModes.Length > 1)
                {
                    // Loops until IsOk accepts. With three or more modes, if only slope and
                    // building modes remain while sprinting, this never ends.
                    do
                    {
                        idx = Random.Range(0, availableModes.Length);
                    } while (!IsOk(idx));
                    lastModeIdx = availableModes[idx];
                    // Starts the 120-second spacing that IsOk enforces for the next building mode.
                    if (lastModeIdx == 120)
                        lastBuildingTime = Time.time;
                }

                AddToQueue(availableModes[idx]);
            }

            return modesQueue.Dequeue();
        }
    }

    /// <summary>
    /// Rejects repeating the previous mode. Building and slope modes are rejected right after the
    /// start mode and, unless they are one of only two modes, during a sprint; building modes then
    /// also need 120 s since lastBuildingTime.
    /// </summary>
    private bool IsOk(int idx)
    {
        // Example: modes {1, 2, 110} with the last pick 2 reject index 1.
        if (availableModes[idx] == lastModeIdx)
        {
            return false;
        }
        else if (availableModes[idx] == 120)
        {
            //building mode can't has buildingMode present after start mode
            if (lastModeIdx == -1)
                return false;

            //if availableModes lenth == 2 (only one running mode without slopeMode and buildingMode)
            //building mode can't present consecutively
            if (availableModes.Length != 2)
            {
                if (Time.time < lastBuildingTime + 120)
                {
                    return false;
                }

                // Reads the player's state machine, which is why pc must be set before any next
                // mode is requested.
                if (pc.fsm.CurrentStateID == StateID.Sprint)
                    return false;
            }
            else
                return true;
        }
        else if (availableModes[idx] == 110)//normal slope mode
        {
            if (lastModeIdx == -1)
                return false;

            //with only two modes the slope is the one left to pick while sprinting
            if (availableModes.Length != 2 && pc.fsm.CurrentStateID == StateID.Sprint)
                return false;
        }

        return true;
    }

    /// <summary>
    /// add mode to modesqueue
    /// </summary>
    /// <param name="modeID"></param>
    private void AddToQueue(int modeID)
    {
        // Enqueue doubles the queue's storage if it is full.
        modesQueue.Enqueue(modeID);
    }

    public void InitWithFly()
    {
        // Places a fly pattern at the camera's z. The end check uses a fixed 1000 units, not
        // p.length, and modeLength is left as the previous mode's value for the next SetNextMode.
        ItemPattern p = DataManager.instance.GetFlyMode();
        float scale = 2.2222223f;
        basePos.z = cameraTransform.position.z;
        basePos.y = FlyModeManager.instance.ItemHeight;
        GameItemManager.instance.ChangeMode(p, p.length, basePos, scale, true);
        checkModeEndPos = basePos.z + 1000 - farPlane;
    }

    public void StartFlyMode()
    {
        // Clear resets basePos and the queue first. Setting currentMode to 1 keeps Update's
        // mode-120 check from blocking advances.
        Clear();
        ItemPattern p = DataManager.instance.GetFlyBonusMode();
        currentMode = 1;
        float scale = 2.2222223f;
        basePos.z = cameraTransform.position.z;
        basePos.y = FlyModeManager.instance.ItemHeight;
        GameItemManager.instance.ChangeMode(p, p.length, basePos, scale, true);
        checkModeEndPos = basePos.z + 1000 - farPlane;
    }

    public void EndFlyMode()
    {
        GameItemManager.instance.Clear();
        basePos.y = 0;
        basePos.z = cameraTransform.position.z;
        // Places the 20-unit FlyEndMode, which has no items, at the camera's z as a first
        // placement.
        SetMode(FlyEndMode, true);
    }

    /// <summary>
    /// Calls each remover until it reports nothing was removed. All items are removed before
    /// buildings.
    /// </summary>
    public void TryRemoveThings()
    {
        bool success = false;
        do
        {
            success = GameItemManager.instance.TryRemoveObj();
        } while (success);

        do
        {
            success = BuildingController.instance.TryRemoveBuilding();
        } while (success);
    }
}
