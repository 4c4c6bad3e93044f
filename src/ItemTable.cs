/*
 * Reads item rows (ID, price, life) from the "ItemTable" Resources asset by position, loading it
 * automatically after the first scene loads or lazily when EntityItemTable is first read.
 */
using UnityEngine;

public class ItemTable : SingletonMonoBehaviour<ItemTable>
{
    private static EntityItemTable entityItemTable;

    public static EntityItemTable EntityItemTable
    {
        get
        {
            if (entityItemTable == null)
            {
                Load();
            }
            return entityItemTable;
        }
    }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    public static void Load()
    {
        entityItemTable = (EntityItemTable)Resources.Load("ItemTable");
    }

    public static int GetLength()
    {
        // Upper bound for the index argument of the other getters; an index at or past it throws.
        return EntityItemTable.param.Count;
    }

    public static string GetID(int index)
    {
        return EntityItemTable.param[index].ID;
    }

    public static int GetPrice(int index)
    {
        return EntityItemTable.param[index].Price;
    }

    public static int GetLife(int index)
    {
        return EntityItemTable.param[index].Life;
    }
}
