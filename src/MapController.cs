using System.Collections;
using UnityEngine;

/// <summary>
/// マップカメラ：保存した位置から始まり、エリア解放時にそのエリアへ寄る
/// </summary>
public class MapController : MonoBehaviour
{
    /// <summary>マップカメラ</summary>
    [SerializeField]
    private Camera mapCamera;

    /// <summary>各エリアの位置</summary>
    [SerializeField]
    private Transform[] areaPoints = new Transform[5];

    private void Start()
    {
        UserData userData = ApplicationManager.Instance.UserData;

        SetPosition(userData.MapCameraPosition);
        mapCamera.orthographicSize = userData.MapCameraOrthographicSize;
    }

    /// <summary>
    /// Eases the camera to the area's point; speed is the share of the distance covered per second.
    /// </summary>
    public IEnumerator FocusMoveCamera(int areaIndex, float speed)
    {
        Vector2 target = areaPoints[areaIndex].localPosition;

        while (Vector2.Distance(mapCamera.transform.localPosition, target) > 1f)
        {
            SetPosition(Vector2.Lerp(mapCamera.transform.localPosition, target, speed * Time.deltaTime));
            yield return null;
        }

        SetPosition(target);
    }

    /// <summary>
    /// カメラの位置とサイズを保存
    /// </summary>
    public void Save()
    {
        UserData userData = ApplicationManager.Instance.UserData;

        userData.MapCameraPosition = mapCamera.transform.localPosition;
        userData.MapCameraOrthographicSize = mapCamera.orthographicSize;

        DataManager.SaveData();
    }

    private void SetPosition(Vector2 position)
    {
        mapCamera.transform.localPosition = new Vector3(position.x, position.y, mapCamera.transform.localPosition.z);
    }
}
