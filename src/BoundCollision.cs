/*
 * Keeps an axis-aligned box for a SimpleBoxCollider2D as two corners, leftTop and rightBottom, in
 * local coordinates. y grows upward, so leftTop has the larger y. Awake fixes the box size and
 * computes the corners, Start computes them again, and Update refreshes them each frame while
 * enable is true; other code can call UpdateCollision after moving something. IsHitCollision and
 * IsOverlapCollision compare this box with another, mostly after truncating coordinates to int.
 * IsHitCollision's edge rules depend on the move direction passed.
 */
using UnityEngine;

/// <summary>
/// 当たり判定を管理するクラス
/// </summary>
public class BoundCollision : MonoBehaviour
{
    /// <summary>矩形のBox型衝突判定</summary>
    [SerializeField]
    private SimpleBoxCollider2D simpleBoxCollider = null;

    /// <summary>
    /// When true, the parent's local position is added to the collider's own.
    /// </summary>
    [SerializeField]
    private bool overrideParentPosition = false;

    /// <summary>
    /// When true, the parent's and grandparent's local positions are added instead, replacing the
    /// result of overrideParentPosition.
    /// </summary>
    [SerializeField]
    private bool overrideParentPosition2 = false;

    /// <summary>
    /// Chooses the size source once in Awake: overrideColliderSize when true, the collider's Size
    /// otherwise. Later size changes are not picked up.
    /// </summary>
    [SerializeField]
    private bool isOverrideColliderSize = false;
    [SerializeField]
    private UnityEngine.SpriteRenderer targetSprite = null;

    private bool isUseSprite = false;

    /// <summary>左上</summary>
    private Vector2 leftTop = Vector2.zero;

    /// <summary>右下</summary>
    private Vector2 rightBottom = Vector2.zero;

    [SerializeField]
    private Vector2 overrideColliderSize = Vector2.zero;

    private Vector2 colliderSize = Vector2.zero;

    private Vector2 pivot = Vector2.zero;

    [SerializeField]
    private Vector2 offset = Vector2.zero;

    /// <summary>
    /// When a target's offsetEnable is false, IsHitCollision against it always returns false;
    /// IsOverlapCollision and the corner calculation ignore this flag.
    /// </summary>
    [SerializeField]
    private bool offsetEnable = true;

    /// <summary>
    /// Only stops the per-frame refresh in Update; the last corners stay, and comparisons still use
    /// them.
    /// </summary>
    private bool enable = true;

    public SimpleBoxCollider2D SimpleBoxCollider
    {
        get { return simpleBoxCollider; }
        set { simpleBoxCollider = value; }
    }

    public Vector2 LeftTop
    {
        get { return leftTop; }
        set { leftTop = value; }
    }

    public Vector2 RightBottom
    {
        get { return rightBottom; }
        set { rightBottom = value; }
    }

    public bool Enable
    {
        get { return enable; }
        set { enable = value; }
    }

    public Vector2 Offset
    {
        get { return offset; }
        set { offset = value; }
    }

    public bool OffsetEnable
    {
        get { return offsetEnable; }
        set { offsetEnable = value; }
    }
    /// <summary>Awake</summary>
    private void Awake()
    {

        colliderSize = (isOverrideColliderSize) ? overrideColliderSize : simpleBoxCollider.Size;

        if (overrideParentPosition)
        {

            if (simpleBoxCollider.transform.parent == null)
            {

                // Only logs a warning; Awake continues and computes the corners anyway.
                Debug.LogWarning("親オブジェクトが存在しません");
            }
        }

        if (targetSprite != null)
        {

            isUseSprite = true;
        }

        UpdateCollision();
    }

    /// <summary>Start</summary>
    private void Start()
    {

        // Recomputes before the first frame so position changes made after Awake are reflected.
        UpdateCollision();
    }

    /// <summary>Update</summary>
    private void Update()
    {

        if (!enable)
        {

            return;
        }

        UpdateCollision();
    }

    public void UpdateCollision()
    {

        Vector2 position = simpleBoxCollider.transform.localPosition;
        // Without a parent the collider's own position is used.
        if (overrideParentPosition && simpleBoxCollider.transform.parent != null)
        {

            position = simpleBoxCollider.transform.parent.localPosition + simpleBoxCollider.transform.localPosition;
        }

        if (overrideParentPosition2)
        {

            position = simpleBoxCollider.transform.parent.localPosition + simpleBoxCollider.transform.parent.parent.localPosition + simpleBoxCollider.transform.localPosition;
        }

        if (isUseSprite)
        {

            Sprite sprite = targetSprite.sprite;
            pivot = new Vector2(1 - sprite.pivot.x / sprite.bounds.size.x, 1 - sprite.pivot.y / sprite.bounds.size.y);
            pivot.x -= 0.5f;
            pivot.y -= 0.5f;
            pivot = Vector2.zero;
        }

        Vector2 colliderOffset = simpleBoxCollider.Offset;

        // Example: position (100, 50), size (60, 40) and zero offsets give leftTop (70, 70) and
        // rightBottom (130, 30). Both offsets shift the box without resizing it.
        float _leftTopX = position.x - colliderSize.x / 2 + colliderOffset.x + offset.x;
        float _leftTopY = position.y + colliderSize.y / 2 + colliderOffset.y + offset.y;

        float _rightBottomX = position.x + colliderSize.x / 2 + colliderOffset.x + offset.x;
        float _rightBottomY = position.y - colliderSize.y / 2 + colliderOffset.y + offset.y;


        // The corners are replaced only when a component changed.
        if (leftTop.x != _leftTopX ||
            leftTop.y != _leftTopY)
        {

            leftTop = new Vector2(_leftTopX, _leftTopY);
        }

        if (rightBottom.x != _rightBottomX ||
            rightBottom.y != _rightBottomY)
        {

            rightBottom = new Vector2(_rightBottomX, _rightBottomY);
        }
    }

    public bool IsHitCollision(BoundCollision target, ConstValues.GameConst.MoveDir dir = ConstValues.GameConst.MoveDir.None, bool isNearLine = false)
    {
        if (!target.offsetEnable)
        {

            return false;
        }
         
        var _leftTop = target.LeftTop;
        var _rightBottom = target.RightBottom;

        // Left and Right use the same test: both axes must overlap strictly after truncation, so
        // boxes that only touch at an edge do not hit. Truncation drops fractions, so 10.9 and
        // 10.2 both become 10 and compare equal.
        if (dir == ConstValues.GameConst.MoveDir.Left)
        {

            if ((int)rightBottom.x > (int)_leftTop.x &&
                (int)leftTop.x < (int)_rightBottom.x &&
                (int)rightBottom.y < (int)_leftTop.y &&
                (int)leftTop.y > (int)_rightBottom.y)
            {

                return true;
            }
        }
        else if (dir == ConstValues.GameConst.MoveDir.Right)
        {

            if ((int)rightBottom.x > (int)_leftTop.x && 
                (int)leftTop.x < (int)_rightBottom.x &&
                (int)rightBottom.y < (int)_leftTop.y &&
                (int)leftTop.y > (int)_rightBottom.y)
            {

                return true;
            }
        }
        else if (dir == ConstValues.GameConst.MoveDir.Down)
        {

            // Down compares y as floats, so a fractional vertical overlap counts, while x is still
            // truncated and strict.
            if ((int)rightBottom.x > (int)_leftTop.x &&
                (int)leftTop.x < (int)_rightBottom.x &&
                rightBottom.y < _leftTop.y &&
                leftTop.y > _rightBottom.y)
            {

                return true;
            }
        }
        else if (dir == ConstValues.GameConst.MoveDir.Up)
        {

            // With isNearLine the x test is reversed: this box must lie strictly inside the
            // target's horizontal span rather than just overlap it.
            if (isNearLine)
            {

                if ((int)rightBottom.x < (int)_rightBottom.x && 
                    (int)leftTop.x > (int)_leftTop.x &&
                    (int)rightBottom.y < (int)_leftTop.y &&
                    (int)leftTop.y > (int)_rightBottom.y)
                {

                    return true;
                }
            }
            else
            {

                if ((int)rightBottom.x > (int)_leftTop.x &&
                    (int)leftTop.x < (int)_rightBottom.x &&
                    rightBottom.y < _leftTop.y &&
                    leftTop.y > _rightBottom.y)
                {

                    return true;
                }
            }
        }
        else if (dir == ConstValues.GameConst.MoveDir.None)
        {

            // None lets x edges touch (>= and <=) while y still needs strict overlap; any other
            // dir value falls through to false.
            if ((int)rightBottom.x >= (int)_leftTop.x &&
                (int)leftTop.x <= (int)_rightBottom.x &&
                (int)rightBottom.y < (int)_leftTop.y &&
                (int)leftTop.y > (int)_rightBottom.y)
            {

                return true;
            }
        }

        return false;
    }

    public bool IsOverlapCollision(BoundCollision target)
    {

        // Same test as the None case of IsHitCollision, but with a null guard and without the
        // offsetEnable check.
        if (target == null)
        {

            return false;
        }

        if ((int)this.RightBottom.x >= (int)target.LeftTop.x)
        {

            if ((int)this.LeftTop.x <= (int)target.RightBottom.x)
            {

                if ((int)this.RightBottom.y < (int)target.LeftTop.y)
                {

                    if ((int)this.LeftTop.y > (int)target.RightBottom.y)
                    {

                        return true;
                    }
                }
            }
        }

        return false;
    }
}
