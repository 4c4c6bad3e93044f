/*
 * Sprite-list asset, creatable from the Create menu, defaulting to ten empty slots.
 */
using UnityEngine;

[CreateAssetMenu]
public class SpriteScriptableObject : ScriptableObject
{
    [SerializeField]
    public Sprite[] Sprites = new Sprite[10];      // 画像
}
