/**
　概要：Unity_動画リワードテストサンプル
　詳細：動画リワードの実装テスト用スクリプト
        動画リワードユーティリティのメソッド・コールバックがどのような内容で通知させるかをログに出力するように作成されています。
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Every instance shares the utility reference because the field is static, so the Start that runs
/// last decides which utility all of them use.
/// </summary>
public class AdfurikunMovieRewardTest : MonoBehaviour
{
    //----------------------
    // 動画リワード関連
    //----------------------
    static AdfurikunMovieRewardUtility movieRewardUtility = null;

    void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {
        // Start needs a scene object named AdfurikunMovieRewardUtility that carries the component:
        // if Find returns null, GetComponent on it throws and the reference stays null.
        movieRewardUtility = GameObject.Find("AdfurikunMovieRewardUtility").GetComponent<AdfurikunMovieRewardUtility>();
        movieRewardUtility.setMovieRewardSrcObject(gameObject);
    }
    void OnDestroy()
    {
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void playMovieRewardTest()
    {
        // Because of this guard, a call made before Start has found the utility does nothing.
        if (movieRewardUtility != null)
        {
            movieRewardUtility.playMovieReward();
        }
    }

    /// <summary>
    /// The argument list holds the status as an int at element 0, the app ID at element 1 and the
    /// network key at element 2; a value of another type makes its cast throw. Only the status is
    /// used, and statuses not listed below are ignored.
    /// </summary>
    void MovieRewardCallback(ArrayList vars)
    {
        int status = (int)vars[0];
        string appid = (string)vars[1];
        string adnetwork_key = (string)vars[2];

        switch ((AdfurikunMovieRewardUtility.ADF_MovieStatus)status)
        {
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.PrepareSuccess:
                Debug.Log("PrepareSuccess");
                break;

            case AdfurikunMovieRewardUtility.ADF_MovieStatus.StartPlaying:
                Debug.Log("StartPlaying");
                break;

            case AdfurikunMovieRewardUtility.ADF_MovieStatus.FinishedPlaying:
                Debug.Log("FinishedPlaying");
                break;

            case AdfurikunMovieRewardUtility.ADF_MovieStatus.FailedPlaying:
                Debug.Log("FailedPlaying");
                break;

            case AdfurikunMovieRewardUtility.ADF_MovieStatus.AdClose:
                Debug.Log("AdClose");
                break;
        }
    }
}
