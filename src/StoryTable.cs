/*
 * Loads the StoryTable asset from Resources and serves its rows by index, giving each story's
 * scenario ID, title and subtitle. Every static getter reads through the EntityStoryTable
 * property, so a table that is still null gets loaded there before use.
 */
using UnityEngine;

public class StoryTable : SingletonMonoBehaviour<StoryTable>
{
    private static EntityStoryTable entityStoryTable;

    public static EntityStoryTable EntityStoryTable
    {
        get
        {
            // Loads on first access in case this runs before the after-scene-load hook.
            if (entityStoryTable == null)
            {
                Load();
            }
            return entityStoryTable;
        }
    }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    public static void Load()
    {
        entityStoryTable = (EntityStoryTable)Resources.Load("StoryTable");
    }

    /// <summary>
    /// Valid indexes for the other getters run from 0 to this count minus 1.
    /// </summary>
    public static int GetLength()
    {
        return EntityStoryTable.param.Count;
    }

    public static string GetScenarioID(int index)
    {
        return EntityStoryTable.param[index].ScenarioID;
    }

    public static string GetTitle(int index)
    {
        return EntityStoryTable.param[index].Title;
    }

    /// <summary>
    /// "Null" for a story without a subtitle.
    /// </summary>
    public static string GetSubTitle(int index)
    {
        return EntityStoryTable.param[index].SubTitle;
    }
}
