/*
 * Exposes the area rows of the "AreaTable" Resources asset by index, each row carrying an area ID
 * and a list of item strings; the asset is loaded after the first scene loads or lazily on first
 * access.
 */
using UnityEngine;

public class AreaTable : SingletonMonoBehaviour<AreaTable>
{
    private static EntityAreaTable entityAreaTable;

    public static EntityAreaTable EntityAreaTable
    {
        get
        {
            if (entityAreaTable == null)
            {
                Load();
            }
            return entityAreaTable;
        }
    }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    public static void Load()
    {
        entityAreaTable = (EntityAreaTable)Resources.Load("AreaTable");
    }

    public static int GetLength()
    {
        // Valid row indices for the other getters run from 0 to this count minus 1.
        return EntityAreaTable.param.Count;
    }

    public static string GetID(int index)
    {
        return EntityAreaTable.param[index].AreaID;
    }

    public static string[] GetItems(int index)
    {
        return EntityAreaTable.param[index].Items;
    }

    /// <summary>
    /// itemIndex is a position within this area's Items. It must be below Items.Length.
    /// </summary>
    public static string GetItem(int index, int itemIndex)
    {
        return EntityAreaTable.param[index].Items[itemIndex];
    }
}
