/*
 * Holds the per-block data that other stage code reads and writes through properties: object type,
 * texture ID, local grid position, three collision bounds, flags and a facing direction. Its own
 * behaviour is small. Each frame it freezes or resumes its Animator according to
 * StageObjectManager's time stop. It also reports its position in the parent's space, shifted 36
 * units down.
 */
using UnityEngine;

public class BlockData : MonoBehaviour
{
    /// <summary>オブジェクトの種類</summary>
    private StageManager.ObjectType type;

    /// <summary>テクスチャのID</summary>
    private int textureID;

    [SerializeField]
    private Vector2 localGridPosition = Vector2.zero;

    /// <summary>
    /// The three collision bounds start null and are assigned only from outside through their
    /// properties; this class never reads them itself.
    /// </summary>
    private BoundCollision boundCollision = null;

    private BoundCollision protrudingBoundCollision = null;

    private BoundCollision damageBoundCollision = null;

    /// <summary>動いている時に該当ブロックの上に乗った際に移動をやめる必要が無いかのフラグ</summary>
    private bool isJustFixed = false;

    /// <summary>限定ブロックか否かのフラグ</summary>
    private bool isLimitedBlock = false;

    /// <summary>アニメーター</summary>
    private Animator animator = null;

    /// <summary>方向</summary>
    private Dir dir = Dir.Down;

    /// <summary>方向を定義する列挙型</summary>
    public enum Dir
    {
        Left, Up, Right, Down
    }

    private bool isExist = false;

    /// <summary>
    /// Set only in Start when an Animator is found on this object, so Update drives only that
    /// Animator; one assigned later through the Animator property does not set this flag.
    /// </summary>
    private bool isAnimatorExist = false;

    //プロパティ
    public StageManager.ObjectType ObjectType
    {

        get { return type; }
        set { type = value; }
    }

    //プロパティ
    public int TextureID
    {

        get { return textureID; }
        set { textureID = value; }
    }

    /// <summary>
    /// ローカルグリッドポジションプロパティ
    /// </summary>
    public Vector2 LocalGridPosition
    {
        get
        {

            return localGridPosition;
        }
        set
        {

            localGridPosition = value;
        }
    }

    /// <summary>
    /// 当たり判定プロパティ
    /// </summary>
    public BoundCollision BoundCollision
    {
        get { return boundCollision; }
        set { boundCollision = value; }
    }

    public BoundCollision ProtrudingBoundCollision
    {
        get { return protrudingBoundCollision; }
        set { protrudingBoundCollision = value; }
    }

    public BoundCollision DamageBoundCollision
    {
        get { return damageBoundCollision; }
        set { damageBoundCollision = value; }
    }

    /// <summary>
    /// シフト停止判定プロパティ
    /// </summary>
    public bool IsJustFixed
    {

        get { return isJustFixed; }
        set { isJustFixed = value; }
    }

    /// <summary>
    /// 限定ブロック判定プロパティ
    /// </summary>
    public bool IsLimitedBlock
    {

        get { return isLimitedBlock; }
        set { isLimitedBlock = value; }
    }


    public Animator Animator
    {
        get { return animator; }
        set { animator = value; }
    }

    public Dir Direction
    {
        get { return dir; }
        set { dir = value; }
    }

    /// <summary>
    /// 存在しているかのプロパティ
    /// </summary>
    public bool IsExist
    {

        get { return isExist; }
        set { isExist = value; }
    }
    /// <summary>Start</summary>
    void Start()
    {

        animator = GetComponent<Animator>();
        if (animator != null)
        {

            isAnimatorExist = true;
        }
    }

    /// <summary>Update</summary>
    void Update()
    {

        // The speed is written every frame: 0 holds the animation on its current frame during a
        // time stop, and 1 plays it normally again.
        if (SingletonMonoBehaviour<StageObjectManager>.Instance.IsTimeStop)
        {

            if (isAnimatorExist)
            {

                animator.speed = 0;
            }
        }
        else
        {

            if (isAnimatorExist)
            {

                animator.speed = 1;
            }
        }
    }

    /// <summary>
    /// 親を考慮したローカル座標を返すメソッド
    /// </summary>
    /// <returns>ローカル座標</returns>
    public Vector2 GetPosition()
    {

        // Needs a parent transform. Example: a parent at (100, 200) and a local position of (10,
        // 20) give (110, 220), then y minus 36 gives (110, 184).
        Vector2 position = transform.parent.localPosition + transform.localPosition;
        position.y -= 36;

        return position;
    }

    /// <summary>
    /// 親を考慮したY座標のローカル座標を返すメソッド
    /// </summary>
    /// <returns>ローカル座標</returns>
    public float GetPositionY()
    {

        // Same value as GetPosition().y, computed without building a vector.
        return transform.parent.localPosition.y + transform.localPosition.y - 36;
    }
}
