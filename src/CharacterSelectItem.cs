/*
 * Holds a list of CharacterItemController references through a settable ItemList property.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterSelectItem : MonoBehaviour
{
    private List<CharacterItemController> itemList = new List<CharacterItemController>();

    // アイテムデータの初期化、取得
    public List<CharacterItemController> ItemList
    {
        set { itemList = value; }
        get { return itemList; }
    }
}
