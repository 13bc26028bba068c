/*
 * Maps item enum values to names, and back, through an inspector-filled array of pairs using a
 * linear scan. Both lookups return the first match. On no match they log an error and return
 * ItemName.MaxItem or an empty string.
 */
using UnityEngine;
using System;

[Serializable]
public class Pair
{
    public ItemName item;
    public string name;
}

public class ReadingModeHelper : MonoBehaviour
{
    public Pair[] pairs;
    
    public ItemName GetItemName(string name)
    {
        for (int i = 0; i < pairs.Length; i++)
        {
            // With duplicate names, the earliest pair wins.
            if (name == pairs[i].name)
                return pairs[i].item;
        }

        Debug.LogError("Item name error : " + name);
        return ItemName.MaxItem;
    }

    public string GetName(ItemName name)
    {
        for (int i = 0; i < pairs.Length; i++)
        {
            if (name == pairs[i].item)
                return pairs[i].name;
        }

        Debug.LogError("Item name error : " + name);
        return string.Empty;
    }
}
