using UnityEngine;

/// <summary>
/// エリアマップのキャラクター：選ばれたエリアまで歩く
/// </summary>
public class AreaMapCharacterController : MonoBehaviour
{
    /// <summary>各エリアの立ち位置</summary>
    [SerializeField]
    private Transform[] areaPoints = new Transform[5];

    /// <summary>移動速度（1秒あたり）</summary>
    [SerializeField]
    private float speed;

    private Vector2 target;

    private bool isMove;

    /// <summary>
    /// areaID is 1-based, as AreaMap passes id + 1.
    /// </summary>
    public void MoveStart(int areaID)
    {
        target = areaPoints[areaID - 1].localPosition;
        isMove = true;
    }

    /// <summary>
    /// AreaMap.Updateから毎フレーム呼ばれる
    /// </summary>
    public void update()
    {
        if (!isMove)
        {
            return;
        }

        Vector2 position = Vector2.MoveTowards(transform.localPosition, target, speed * Time.deltaTime);
        transform.localPosition = position;

        if (position == target)
        {
            isMove = false;
        }
    }
}
