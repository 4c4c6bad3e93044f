/*
 * Serves character rows from the "CharacterTable" Resources asset by index, loading it after the
 * first scene loads or on first access; name and description are localized by using the
 * application's current Language as an index into per-row arrays.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterTable : SingletonMonoBehaviour<CharacterTable>
{
    private static EntityCharacterTable entityCharacterTable;

    public static EntityCharacterTable EntityCharacterTable
    {
        get
        {
            if (entityCharacterTable == null)
            {
                Load();
            }
            return entityCharacterTable;
        }
    }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    public static void Load()
    {
        entityCharacterTable = (EntityCharacterTable)Resources.Load("CharacterTable");
    }

    public static int GetLength()
    {
        return EntityCharacterTable.param.Count;
    }

    /// <summary>
    /// Strips the first 11 characters of the ID and parses the rest as a 1-based number, so a
    /// suffix of "3" yields index 2; a shorter ID or a non-numeric suffix throws.
    /// </summary>
    public static int GetIndex(string characterID)
    {
        return int.Parse(characterID.Remove(0, 11)) - 1;
    }

    public static string GetID(int index)
    {
        return EntityCharacterTable.param[index].ID;
    }

    public static string GetName(int index)
    {
        return EntityCharacterTable.param[index].Name[(int)ApplicationManager.Instance.Language];
    }

    public static string GetDescription(int index)
    {
        return EntityCharacterTable.param[index].Description[(int)ApplicationManager.Instance.Language];
    }

    public static int GetReleaseCost(int index)
    {
        return EntityCharacterTable.param[index].ReleaseCost;
    }
}
