/*
 * Spawns and recycles track items from pools. ChangeMode loads an item pattern with its base
 * position and x factor. GameUpdate then takes items from pools whenever the camera z passes
 * nextCheckAddPos, and each spawned item moves that mark to its own z minus the camera far plane.
 * Spawned items enter a queue in spawn order, and removal looks only at the head, returning it
 * once the camera passes its RemovePosition; level one never removes items. Separate pools serve
 * patches, boosts and shot objects, and building-fall items share the same queue.
 */
using UnityEngine;
using System.Collections;

public class GameItemManager : MonoBehaviour
{
	/// <summary>
	/// Number of coins ShowCoin spawns in one burst.
	/// </summary>
	const int ShootCoin = 7;
	public static GameItemManager instance;

	/// <summary>
	/// Indexed by the ItemName cast to int, with ItemPoolsSize giving each pool's size. A null
	/// prefab leaves a null pool, which SetObj skips.
	/// </summary>
	public Object[] itemPrefabs;
	public int[] ItemPoolsSize;
	public GameObject boom;
	public GameObject[] patchPrefab;
	public GameObject[] boostPrefab;
    public GameObject[] shootItemPrefab;

    private ItemPool[] itemPools;

	private ItemPool[] patchPools;
	private ItemPool[] boostPools;
    private ItemPool[] shootItemPools;

    /// <summary>
    /// Capacity 256; holds the spawned items that have not yet been returned.
    /// </summary>
    private MyQueue<GameItem> gameItemQueue;
	/// <summary>
	/// Starting below zero lets the first TryAddObj spawn as soon as the camera is past -100.
	/// </summary>
	private float nextCheckRemovePos = -100;
	private float nextCheckAddPos = -100;
	private int itemIdxInMode;
	private ItemPattern currentModeItems;
	private float modeEndPos;
	private GameItem item;
	private Transform cameraTransform;
	private float farPlane;
	private Vector3 basePos;
	private GameItem startItem;
	private bool hasSetRemovePos;

	/// <summary>
	/// Added to every pattern item's z in SetObj.
	/// </summary>
	private float currentModeStartPos = 20;
	private float xOffsetFactor = 1;

	public float startOffset = 20;
	//prefabs
	internal Object prefab_box;
	private string[] boxPrefab = new string[]{ "Model/Box_Silver", "Model/Box_Gold", "Model/Box_Black" };
	internal int boxidx = -1;
	
	void Awake()
	{
		instance = this;
		gameItemQueue = new MyQueue<GameItem>(256);
		InitPools();
	}
	
	/// <summary>
	/// Pattern items are placed relative to basePos.z, and modeEndPos adds up the mode lengths.
	/// Only the first call caches the camera transform and far plane, so it must run before
	/// GameUpdate, Revive or TryRemoveObj, which read cameraTransform.
	/// </summary>
	public void ChangeMode(ItemPattern items, float modeLength, Vector3 basePos, float xFactor, bool isFirst)
	{
		currentModeStartPos = basePos.z;
		xOffsetFactor = xFactor;
		currentModeItems = items;
		modeEndPos += modeLength;

		itemIdxInMode = 0;

		this.basePos = basePos;

		if (isFirst)
		{
			cameraTransform = CameraController.instance.mTransform;
			farPlane = Camera.main.farClipPlane;

			TryAddObj();
		}
	}
	
	public void GameUpdate()
	{
		TryAddObj();

		if (!GlobalData.IsLevelOne())
		{
			TryRemoveObj();

		}
	}

	public void LoadStartItem()
	{
		// Random.Range with int bounds excludes 4, so one of the four pools 27 to 30 is used. The
		// item is hidden after 10 seconds through Invoke.
		int idx = Random.Range(0, 4);

		GameObject go =  itemPools[27 + idx].GetOne();

		go.transform.position = new Vector3(0, 0, 5);
		startItem = go.GetComponent<GameItem>();

		Invoke("HideStartItem", 10);

	}

	private void HideStartItem()
	{
		startItem.OnInvisible();

	}
	
	public ItemPool GetPool(ItemName name)
	{
		return itemPools[(int)name];
	}
	
	/// <summary>
	/// Returns every queued item and resets the add and remove marks. Mode positions go back to
	/// startOffset, so the next ChangeMode builds from there.
	/// </summary>
	public void Clear()
	{
		int cnt = gameItemQueue.Count();

		for (int i = 0; i < cnt; i++)
		{
			item = gameItemQueue.Dequeue();
			item.OnInvisible();
		}

		nextCheckRemovePos = -100;
		hasSetRemovePos = false;
		nextCheckAddPos = -100;

		currentModeStartPos = startOffset;
		modeEndPos = startOffset;
		
	}
	
	public void Reset()
	{}
	
	public void Revive()
	{
		// Clears a window ahead of the camera so the revived player starts in open space. The
		// window is gameSpeed × 2.5, at least 40; speed 20 gives 50.
		float ahead = Mathf.Max(GameController.instance.playerController.gameSpeed * 2.5f, 40);
		float nextRemovePos = cameraTransform.position.z + ahead;

		while (true)
		{
			item = gameItemQueue.Top();
			// Returns head items inside the window to their pools, stopping at an empty head or
			// the first item beyond the window.
			if (item != null && item.transform.position.z <= nextRemovePos)
			{
				item = gameItemQueue.Dequeue();

				item.OnInvisible();
			}
			else
			{
				break;
			}
		}
		
		int count = gameItemQueue.Count();
		for (int i = 0; i < count; i++)
		{
			item = gameItemQueue.CheckObj(i);
			// Items further back in the queue but inside the window are deactivated in place and
			// stay queued.
			if (item.transform.position.z < nextRemovePos)
			{
				item.gameObject.SetActiveRecursively(false);
			}
		}

		SetRemoveCheckPos();
	}
	
	/// <summary>
	/// Patch and boost pools hold 4 items each, and shot-object pools hold 8.
	/// </summary>
	void InitPools()
	{
		itemPools = new ItemPool[itemPrefabs.Length];
		for (int i = 0; i < itemPrefabs.Length; i++)
		{
			if (itemPrefabs[i])
			{
				itemPools[i] = new ItemPool(itemPrefabs[i], ItemPoolsSize[i]);
			}
		}

		patchPools = new ItemPool[patchPrefab.Length];
		for (int i = 0; i < patchPrefab.Length; i++)
		{
			patchPools[i] = new ItemPool(patchPrefab[i], 4);
		}

		boostPools = new ItemPool[boostPrefab.Length];
		for (int i = 0; i < boostPrefab.Length; i++)
		{
			boostPools[i] = new ItemPool(boostPrefab[i], 4);
		}

        shootItemPools = new ItemPool[shootItemPrefab.Length];
        for (int i = 0; i < shootItemPools.Length; i++)
        {
            shootItemPools[i] = new ItemPool(shootItemPrefab[i], 8);
        }

        InitBoxPrefab();
	}

    public GameObject GetPatch(int idx)
	{
		return patchPools[idx].GetOne();
	}

	public GameObject GetBoost(int idx)
	{
		return boostPools[idx].GetOne();
    }

    public GameObject GetShootObject(int idx)
    {
        return shootItemPools[idx].GetOne();
    }

	public void DestoryPatch(int idx, GameObject go)
	{
		patchPools[idx].Destory(go);
		
	}

	public void DestoryBoost(int idx, GameObject go)
	{
		boostPools[idx].Destory(go);
		
    }

    public void DestoryShootObject(int idx, GameObject go)
    {
        shootItemPools[idx].Destory(go);
    }

    /// <summary>
    /// Spawns pattern items while the camera z exceeds nextCheckAddPos. After an item at z 500 with
    /// a far plane of 300, the next item spawns once the camera passes 200. A finished pattern
    /// spawns nothing more until ChangeMode loads another.
    /// </summary>
    private void TryAddObj()
	{
		if (currentModeItems == null)
		{
			return;
		}
		
		while (cameraTransform.position.z > nextCheckAddPos)
		{
			//end of current Mode
			if (itemIdxInMode == currentModeItems.itemArray.Length)
			{
				return;
			}
			SetObj(currentModeItems.itemArray[itemIdxInMode++]);
		}
	}
	
	private void SetObj(ItemInfo itemInfo)
	{
		if (itemPools[(int)itemInfo.name] == null)
		{
			return;
		}

		GameObject go = itemPools[(int)itemInfo.name].GetOne();
		if (go == null)
		{
			return;
		}
		GameItem gameItem = go.GetComponent<GameItem>();
		if (gameItem == null)
		{
			Debug.LogError("GameItem not found : " + itemInfo.name);
			return;
		}
		
		// Pattern z is relative to the mode start, y is offset by the base height and x is
		// multiplied by xOffsetFactor, so a factor of -1 swaps sides.
		Vector3 pos = itemInfo.position;
		pos.z += currentModeStartPos;
        pos.y += basePos.y;
		pos.x *= xOffsetFactor;
		
		if (itemInfo.name == ItemName.Bus1
			|| itemInfo.name == ItemName.Car1
			|| itemInfo.name == ItemName.Car2
			|| itemInfo.name == ItemName.Car3
			|| itemInfo.name == ItemName.Missile)
		{
			CarMove carMove = go.GetComponent<CarMove>();
			if (carMove)
			{
				// extend holds the move type. Static vehicles are placed directly with their light
				// off, while moving ones receive pos through SetTriggerPos, which takes it by ref.
				BusMoveType busType = (BusMoveType)itemInfo.extend;
				
				if (busType == BusMoveType.static_)
				{
					carMove.enabled = false;
					carMove.SetLight(false);
                    go.transform.position = pos;
                }
				else
				{
					carMove.type = busType;
					carMove.SetTriggerPos(ref pos);
				}
			}
			else
			{
				go.transform.position = pos;

			}

			if (itemInfo.name == ItemName.Car3)
			{
				CarWithCoin cwc = go.GetComponent<CarWithCoin>();
				// Coins are enabled only when extend2 is exactly 1.
				cwc.isEnableCoin = itemInfo.extend2 == 1f;
			}
		}
		else
        {
        	go.transform.position = pos;
		}

		//特殊实例化
		if (itemInfo.name == ItemName.CoinLine)
		{
			CoinLine cl = go.GetComponent<CoinLine>();
			cl.length = itemInfo.extend;
            go.transform.localEulerAngles = new Vector3(0, itemInfo.extend2, 0);
		}
		else if (itemInfo.name == ItemName.Boost)
		{
			BoostItem bi = go.GetComponent<BoostItem>();
			bi.boostType = (BoostType)itemInfo.extend;
		}
		
		gameItemQueue.Enqueue(gameItem);
		gameItem.Show();
		
		// An early return above leaves this mark unchanged, so TryAddObj moves on to the next
		// pattern item.
		nextCheckAddPos = pos.z - farPlane;
	}
	
	/// <summary>
	/// Caches the head item's RemovePosition so TryRemoveObj compares against a single number each
	/// frame.
	/// </summary>
	private void SetRemoveCheckPos()
	{
		item = gameItemQueue.Top();
		if (item != null)
		{
			nextCheckRemovePos = item.RemovePosition;
			hasSetRemovePos = true;
		}
		else
		{
			hasSetRemovePos = false;
		}
	}
	
	
	
	/// <summary>
	/// Returns at most one item per call, and only the head, once the camera z passes its removal
	/// position.
	/// </summary>
	public bool TryRemoveObj()
	{
		if (gameItemQueue.Count() == 0)
		{
			return false;
		}
		
		if (!hasSetRemovePos)
		{
			SetRemoveCheckPos();
		}
		
		if (cameraTransform.position.z > nextCheckRemovePos)
		{
			item = gameItemQueue.Dequeue();
			item.OnInvisible();
			
			SetRemoveCheckPos();
			
			return true;
		}
		
		return false;
	}
	
	public void ShowBoom(Vector3 pos)
	{
		boom.SetActiveRecursively(true);
		pos.y += 1;
		boom.transform.position = pos;
	}
	
	
	/// <summary>
	/// Finds the nearest active, shootable queued item within 0.5 of the player's x and strictly
	/// between the player's z and 30 units ahead; returns null if there is none.
	/// </summary>
	public GameItem GetShootItem()
	{
		float minz = float.MaxValue;
		
		Vector3 playerpos = GameController.instance.player.position;
		float playerZ = playerpos.z + 30;
		int count = gameItemQueue.Count();
		
		GameItem ret = null;
		for (int i = 0; i < count; i++)
		{
			item = gameItemQueue.CheckObj(i);
			
			Vector3 itempos = item.transform.position;
			
			if (item.CanBeShoot 
				&& itempos.x > playerpos.x - 0.5f && itempos.x < playerpos.x + 0.5f
				&& playerZ > itempos.z && itempos.z < minz &&  itempos.z > playerpos.z
				&& item.gameObject.active
				)
			{
				ret = item;
				minz = itempos.z;
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// Takes seven coins from the coin pool at pos, then hands them to SetCoin.
	/// </summary>
	public void ShowCoin(Vector3 pos)
	{
		GameObject[] shootCoins = new GameObject[ShootCoin];
		for (int i = 0; i < ShootCoin; i++)
		{
			shootCoins[i] = itemPools[(int)ItemName.CoinPool].GetOne();;
			shootCoins[i].transform.position = pos;
		}
		
		StartCoroutine(SetCoin(shootCoins));
	}
	
	/// <summary>
	/// Launches one coin toward the player's coin target every 0.06 s of RealTime.time, about 0.42
	/// s for all seven. After 3 more seconds all of them are returned.
	/// </summary>
	IEnumerator SetCoin(GameObject[] shootCoins)
	{
		int i = 0;
		while (i < ShootCoin)
		{
			shootCoins[i].GetComponent<Coin>().MoveToTarget(GameController.instance.playerController.coinTarget);
			float endTime = RealTime.time + 0.06f;
			while (RealTime.time < endTime)
			{
				yield return null;
			}
			i++;
		}
		yield return new WaitForSeconds(3);
		
		foreach(GameObject go in shootCoins)
		{
			go.GetComponent<GameItem>().OnInvisible();
		}
	}
	
	/// <summary>
	/// Parents the items to root with local positions, so they follow that transform rather than
	/// the mode offsets. They are also queued, so removal and GetShootItem see them. The loop stops
	/// at the first pool or component failure.
	/// </summary>
	public void AddBuildingFallItem(ItemPattern ip, Transform root)
	{
		for (int i = 0; i < ip.itemArray.Length; i++)
		{
			ItemInfo itemInfo = ip.itemArray[i];
			GameObject go = itemPools[(int)itemInfo.name].GetOne();
			if (go == null)
			{
				UnityEngine.Debug.LogError("Get Item Pool Error");
				return;
			}
			GameItem gameItem = go.GetComponent<GameItem>();
			if (gameItem == null)
			{
				Debug.LogError("GameItem not found : " + itemInfo.name);
				return;
			}
			go.transform.parent = root;
			go.transform.localPosition = itemInfo.position;
            go.transform.localRotation = Quaternion.identity;

            //特殊实例化
            if (itemInfo.name == ItemName.CoinLine)
			{
				CoinLine cl = go.GetComponent<CoinLine>();
				cl.length = itemInfo.extend;
                go.transform.localEulerAngles= new Vector3(0, itemInfo.extend2, 0);
			}
			else if (itemInfo.name == ItemName.TiaoLou_JingJieXian1
				|| itemInfo.name == ItemName.TiaoLou_JingJieXian2
				|| itemInfo.name == ItemName.TiaoLou_GangGin)
			{
				// For these rails and bars, extend is a z-axis roll angle.
				go.transform.localEulerAngles = new Vector3(0, 0, itemInfo.extend);
			}
			
			gameItemQueue.Enqueue(gameItem);

			gameItem.Show();
		}
	}

	/// <summary>
	/// Picks one of the three chest prefab paths by the index from BoostItem.GetBoxPrefabIdx and
	/// logs an error if loading fails.
	/// </summary>
	public void InitBoxPrefab(){
		
		boxidx=BoostItem.GetBoxPrefabIdx();
		prefab_box = Resources.Load(boxPrefab[boxidx]);
		if (prefab_box == null) {
			Debug.LogError("Load Box Prefab Error! : " + boxPrefab[boxidx]);
			return;
		}


	}
}
