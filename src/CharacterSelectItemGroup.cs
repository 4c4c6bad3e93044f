/*
 * Holds a list of CharacterSelectItem references through a settable CharacterSelectItemList
 * property.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterSelectItemGroup : MonoBehaviour
{
    private List<CharacterSelectItem> characterSelectItemList = new List<CharacterSelectItem>();

    // アイテムデータの初期化、取得
    public List<CharacterSelectItem> CharacterSelectItemList
    {
        set { characterSelectItemList = value; }
        get { return characterSelectItemList; }
    }
}
