using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The content of the character scroll: the cards made from the Character prefab are its children, so the
/// pop-up reaches them through CharacterItemControllerList whichever way the scroll has turned.
/// </summary>
public class InfiniteScroll : MonoBehaviour
{
    /// <summary>
    /// The cards under this content, in their order.
    /// </summary>
    public List<CharacterItemController> CharacterItemControllerList
    {
        get { return new List<CharacterItemController>(GetComponentsInChildren<CharacterItemController>(true)); }
    }
}
