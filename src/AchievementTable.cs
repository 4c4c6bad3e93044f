/*
 * Gives static, index-based access to the achievement rows of the "AchievementTable" asset in a
 * Resources folder, loaded once after the first scene loads or on first use through
 * EntityAchievementTable.
 */
using UnityEngine;

public class AchievementTable : SingletonMonoBehaviour<AchievementTable>
{
    private static EntityAchievementTable entityAchievementTable;

    public static EntityAchievementTable EntityAchievementTable
    {
        get
        {
            // Lazy fallback so lookups work even when called before the automatic load has run.
            if (entityAchievementTable == null)
            {
                Load();
            }
            return entityAchievementTable;
        }
    }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    public static void Load()
    {
        entityAchievementTable = (EntityAchievementTable)Resources.Load("AchievementTable");
    }

    public static int GetLength()
    {
        return EntityAchievementTable.param.Count;
    }

    public static string GetID(int index)
    {
        return EntityAchievementTable.param[index].ID;
    }

    public static string GetTitle(int index)
    {
        return EntityAchievementTable.param[index].Title;
    }
}
