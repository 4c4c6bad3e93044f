/*
 * Static, lazily loaded access to the StageTable resource as an EntityStageTable: Load runs after
 * the first scene loads, and each getter reads one field of the param entry at an index.
 */
using UnityEngine;

public class StageTable : SingletonMonoBehaviour<StageTable>
{
    private static EntityStageTable entityStageTable;

    public static EntityStageTable EntityStageTable
    {
        get
        {
            // Covers reads made before the after-scene-load hook has run.
            if (entityStageTable == null)
            {
                Load();
            }
            return entityStageTable;
        }
    }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    public static void Load()
    {
        entityStageTable = (EntityStageTable)Resources.Load("StageTable");
    }

    public static int GetLength()
    {
        // Valid indexes for the other getters run from 0 to this count minus one.
        return EntityStageTable.param.Count;
    }

    public static string GetID(int index)
    {
        return EntityStageTable.param[index].ID;
    }

    /// <summary>
    /// The stage number within its area, from 1.
    /// </summary>
    public static int GetIndex(int index)
    {
        return EntityStageTable.param[index].Index;
    }

    public static string GetTitle(int index)
    {
        return EntityStageTable.param[index].Title;
    }

    /// <summary>
    /// -1 for a stage without a tutorial.
    /// </summary>
    public static int GetTutorialID(int index)
    {
        return EntityStageTable.param[index].TutorialID;
    }
}
