using UnityEngine;

/// <summary>
/// Area map character: walks to the chosen area
/// </summary>
public class AreaMapCharacterController : MonoBehaviour
{
    /// <summary>Standing point of each area</summary>
    [SerializeField]
    private Transform[] areaPoints = new Transform[5];

    /// <summary>Movement speed (per second)</summary>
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
    /// Called every frame from AreaMap.Update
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
