/*
 * Stores a box's offset and size as serialized, Inspector-editable fields with matching public
 * properties; it performs no collision checks itself, so other code must read Offset and Size.
 */
using UnityEngine;

public class SimpleBoxCollider2D : MonoBehaviour
{
    [SerializeField] private Vector2 offset = default;    // オフセット
    [SerializeField] private Vector2 size = default;      // サイズ

    //-------------------------------------------------------------------------
    /// プロパティ
    //-------------------------------------------------------------------------

    /// <summary>オフセット</summary>
    public Vector2 Offset
    {
        set { offset = value; }
        get { return offset; }
    }

    /// <summary>サイズ</summary>
    public Vector2 Size
    {
        set { size = value; }
        get { return size; }
    }

}
