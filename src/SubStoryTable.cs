/*
 * Gives static, index-based access to the rows of the SubStoryTable asset in Resources. The asset
 * loads after the first scene loads, or on first use of EntitySubStoryTable while it is still
 * null. Each getter reads param[index], so an index outside 0 to GetLength() - 1 throws.
 */
using UnityEngine;

public class SubStoryTable : SingletonMonoBehaviour<SubStoryTable>
{
    private static EntitySubStoryTable entitySubStoryTable;

    public static EntitySubStoryTable EntitySubStoryTable
    {
        get
        {
            if (entitySubStoryTable == null)
            {
                Load();
            }
            return entitySubStoryTable;
        }
    }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    public static void Load()
    {
        entitySubStoryTable = (EntitySubStoryTable)Resources.Load("SubStoryTable");
    }

    public static int GetLength()
    {
        return EntitySubStoryTable.param.Count;
    }

    public static string GetScenarioID(int index)
    {
        return EntitySubStoryTable.param[index].ScenarioID;
    }

    public static string GetCharacterID(int index)
    {
        return EntitySubStoryTable.param[index].CharacterID;
    }

    public static string GetTitle(int index)
    {
        return EntitySubStoryTable.param[index].Title;
    }
}
