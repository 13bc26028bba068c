using UnityEngine;

/// <summary>
/// The buildings along the track: each section gets a row on both sides of the road every spacing
/// units, from the pool of its BuildingType (buildingPrefabs is indexed by it; an empty slot gets
/// none); rows behind the camera go back to their pools. A tall building section also gets the
/// BuildingModeMgr's building at its start.
/// </summary>
public class BuildingController : MonoBehaviour
{
    public static BuildingController instance;
    public GameObject[] buildingPrefabs;
    public int poolSize = 24;
    public float spacing = 20;
    public float sideX = 9;
    public float removeOffset = 20;

    private ItemPool[] pools;
    private MyQueue<GameObject> buildings = new MyQueue<GameObject>(64);
    private MyQueue<ItemPool> owners = new MyQueue<ItemPool>(64);
    private Transform cameraTransform;

    void Awake()
    {
        instance = this;
        pools = new ItemPool[buildingPrefabs.Length];
        for (int i = 0; i < buildingPrefabs.Length; i++)
        {
            if (buildingPrefabs[i])
            {
                pools[i] = new ItemPool(buildingPrefabs[i], poolSize);
            }
        }
    }

    public void ChangeMode(BuildingType type, float modeLength, Vector3 basePos, bool isFirst)
    {
        cameraTransform = CameraController.instance.mTransform;
        if (type == BuildingType.HighBuilding)
        {
            BuildingModeMgr.instance.transform.position = basePos;
        }
        ItemPool pool = (int)type < pools.Length ? pools[(int)type] : null;
        for (float z = 0; pool != null && z < modeLength; z += spacing)
        {
            for (int side = -1; side <= 1; side += 2)
            {
                GameObject go = pool.GetOne();
                if (go == null)
                {
                    return;
                }
                go.transform.position = new Vector3(side * sideX, basePos.y, basePos.z + z);
                buildings.Enqueue(go);
                owners.Enqueue(pool);
            }
        }
    }

    public void GameUpdate()
    {
        TryRemoveBuilding();
    }

    /// <summary>
    /// Returns the nearest building to its pool once the camera is removeOffset past it.
    /// </summary>
    public bool TryRemoveBuilding()
    {
        GameObject go = buildings.Top();
        if (go == null || cameraTransform.position.z < go.transform.position.z + removeOffset)
        {
            return false;
        }
        buildings.Dequeue();
        owners.Dequeue().Destory(go);
        return true;
    }

    public void Clear()
    {
        while (buildings.Count() > 0)
        {
            owners.Dequeue().Destory(buildings.Dequeue());
        }
    }
}
