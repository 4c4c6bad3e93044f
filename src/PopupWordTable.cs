using UnityEngine;

public class PopupWordTable : SingletonMonoBehaviour<PopupWordTable>
{
    private static EntityPopupWordTable entityPopupWordTable;

    public static EntityPopupWordTable EntityPopupWordTable
    {
        get
        {
            // Loads on first access in case this runs before the after-scene-load hook.
            if (entityPopupWordTable == null)
            {
                Load();
            }
            return entityPopupWordTable;
        }
    }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    public static void Load()
    {
        entityPopupWordTable = (EntityPopupWordTable)Resources.Load("PopupWordTable");
    }

    /// <summary>
    /// The popup text for a code; some are string.Format patterns filled by the caller.
    /// </summary>
    public static string GetWord(string code)
    {
        return EntityPopupWordTable.param.Find(p => p.Code == code).Word;
    }
}
