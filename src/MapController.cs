using System.Collections;
using UnityEngine;

/// <summary>
/// Map camera: starts at the saved position and moves to an area when that area is released
/// </summary>
public class MapController : MonoBehaviour
{
    /// <summary>Map camera</summary>
    [SerializeField]
    private Camera mapCamera;

    /// <summary>Position of each area</summary>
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
    /// Saves the camera position and size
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
