/*
 * Keeps a fixed ring of objects that are created and deactivated up front. GetOne takes the object
 * at head and activates it. Destory deactivates an object and stores it at end, with both indices
 * wrapping modulo size. count tracks how many objects are currently stored.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ItemPool
{
    GameObject[] pool;
    int head;
    int end;
    int size;
    int count;
    
    public ItemPool(UnityEngine.Object itemPrefab, int poolSize)
    {
        pool = new GameObject[poolSize];
        for (int i = 0; i < poolSize; i++)
        {
            pool[i] = GameObject.Instantiate(itemPrefab) as GameObject;
            pool[i].SetActiveRecursively(false);
        }
        head = end = 0;
        size = poolSize;
        count = poolSize;
    }

    public int Count
    {
        get{
            return count;
        }
    }

    public GameObject GetOne()
    {
        GameObject one = pool[head];
        // A null at head means every object has been handed out, so callers must handle a null
        // return.
        if (one == null)
        {
            return null;
        }
        pool[head] = null;
        head = (head + 1) % size;
        count--;

        one.SetActiveRecursively(true);
        return one;
    }

    public void Destory(GameObject go)
    {
        if (go == null)
            return;

        go.SetActiveRecursively(false);
        // Returned objects refill slots in the same order they were emptied, which keeps head and
        // end as a ring.
        pool[end] = go;
        end = (end + 1) % size;
        count++;
    }
}
