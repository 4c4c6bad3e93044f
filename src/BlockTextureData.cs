/*
 * Holds the inspector-assigned block sprites and hands out or replaces the same array through
 * BlockSprites.
 */
using UnityEngine;

public class BlockTextureData : MonoBehaviour
{
    /// <summary>ブロックのスプライトデータ一覧</summary>
    [SerializeField]
    private Sprite[] blockSprites = new Sprite[2];

    //プロパティ
    public Sprite[] BlockSprites
    {

        get {

            return blockSprites;
        }
        set {

            blockSprites = value;
        }
    }
}
