using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Popup asking whether to retire the stage. Yes takes a life, ends the in-game state and closes
/// the window. When the close animation ends, it fades to black, may show an ad, and loads the area
/// map. No just closes.
/// </summary>
public class ConfirmRetire : SSPopupController
{
    [SerializeField]
    private ScreenFader screenFader;

    [SerializeField]
    private GraphicRaycaster pauseGraphicRaycaster;

    /// <summary>
    /// Set only by the Yes path, so ExitAnimationFinished after No does nothing.
    /// </summary>
    private bool isRetire;
    private bool isShowInterstitial;

    private AdfurikunMovieInterstitialUtility	adfurikunMovieInterstitialUtility;
    private bool isFinishInterstitial;

    /// <summary>
    /// Holds the stored game-over count plus one. It is written back to UserData only in the
    /// offline branch of WaitFadeOut, just before saving.
    /// </summary>
    private int gameOverCount;

    /// <summary>
    /// Set only by the PrepareSuccess status in MovieInterstitialCallback. ShowInterstitial reads
    /// it one frame after registering for callbacks.
    /// </summary>
    private bool isInterstitialReady = false;
    /// <summary>
    /// Set by either normal-interstitial callback, closed or not displayed, and it releases the
    /// wait in WaitFadeOut.
    /// </summary>
    private bool isCloseInterstitial = false;

    public void Open()
    {
        OpenWindow();
    }

    protected override void YesButtonAnimationFinished()
    {
        base.YesButtonAnimationFinished();

        ApplicationManager.Instance.UserData.SubtractLife();
        ApplicationManager.Instance.UserData.EndInGame();

        isRetire = true;

        if (!ApplicationManager.Instance.UserData.IsReleasedInterstitial)
        {
            gameOverCount = ApplicationManager.Instance.UserData.GameOverCount + 1;
            // The returned flag chooses the movie-interstitial branch in WaitFadeOut. When
            // interstitials are released this block is skipped, so the flag stays false.
            isShowInterstitial = ApplicationManager.Instance.UserData.AddInterstitialCount(isGameClear: false);
        }

        ApplicationManager.Instance.Retention("gameover_stage_" + StageManager.Instance.AreaID + "_" + StageManager.Instance.StageID);

        // Turns off raycasting for the pause UI so it takes no clicks during the fade and scene
        // change.
        pauseGraphicRaycaster.enabled = false;

        CloseWindow();
    }

    protected override void NoButtonAnimationFinished()
    {
        base.NoButtonAnimationFinished();
        CloseWindow();
    }

    protected override void ExitAnimationFinished()
    {
        if (isRetire)
        {
            // Fades to black over 0.5 seconds. WaitFadeOut waits for screenFader.Time to reach
            // zero.
            screenFader.StartFade(ScreenFader.Type.FadeOut, Color.black, 0.5f);

            StartCoroutine(WaitFadeOut());
        }
    }

    private IEnumerator WaitFadeOut()
    {
        SoundManager.Instance.FadeOutBGM(0.2f, 0f, true);

        // The lambda is checked once per frame until the fade timer runs out.
        yield return new WaitUntil(() => screenFader.Time <= 0f);

        if (isShowInterstitial)
        {
            if (NetworkChecker.IsNetworkConnecting())
            {
                yield return StartCoroutine(ShowInterstitial());

                // The AdClose or FailedPlaying callback, or the not-ready branch in
                // ShowInterstitial, sets isFinishInterstitial.
                yield return new WaitUntil(() => isFinishInterstitial);

                // Puts the screen back in portrait after the ad has played.
                Screen.orientation = ScreenOrientation.Portrait;

                //リリースボタン表示を有効
                ApplicationManager.Instance.IsShowAdsReleaseButton = true;
            }
            else
            {
                // Offline, the incremented count is stored and saved, a network error is shown,
                // and the coroutine stops without loading AreaMap.
                ApplicationManager.Instance.UserData.GameOverCount = gameOverCount;

                DataManager.SaveData();

                NetworkChecker.OpenNetworkError();

                yield break;
            }
        }
        else
        {
            // When the movie ad is not due, a normal interstitial may be counted and shown, but
            // only while interstitials are not released and the network is up.
            if (!ApplicationManager.Instance.UserData.IsReleasedInterstitial)
            {
                if (NetworkChecker.IsNetworkConnecting())
                {
                    bool isShow = ApplicationManager.Instance.UserData.AddNormalInterstitialCount();
                    if (isShow)
                    {
                        Debug.Log(" === インターステイシャル表示 ===");

                        // Passes this object as the callback target, so AdfurikunIntersAdClose or
                        // AdfurikunIntersAdNotDisplayed sets isCloseInterstitial.
                        GameObject.Find("AdfurikunUtility").GetComponent<AdfurikunUtility>().showIntersAd(this.gameObject, 0);

                        yield return new WaitUntil(() => isCloseInterstitial);

                        //リリースボタン表示を有効
                        ApplicationManager.Instance.IsShowAdsReleaseButton = true;
                    }
                }
                else
                {
                    NetworkChecker.OpenNetworkError();

                    yield break;
                }
            }
        }

        //エリアマップへ遷移
        SceneManager.LoadScene("AreaMap");
    }

    private IEnumerator ShowInterstitial()
    {
        // Registers this object to receive MovieInterstitialCallback from the movie interstitial
        // utility.
        GameObject obj = GameObject.Find("AdfurikunMovieInterstitialUtility");
        if (obj != null)
        {
            adfurikunMovieInterstitialUtility = obj.GetComponent<AdfurikunMovieInterstitialUtility>();

            // set CallBack function
            adfurikunMovieInterstitialUtility.setMovieInterstitialSrcObject(this.gameObject);
        }

        // Waits one frame before checking readiness, which only a PrepareSuccess callback can set.
        yield return null;

        if (isInterstitialReady)
        {
            if (adfurikunMovieInterstitialUtility != null)
            {
                adfurikunMovieInterstitialUtility.playMovieInterstitial();
            }
        }
        else
        {
            Debug.Log("Interstitial is Not Ready");
            // Marks the ad as finished so the wait in WaitFadeOut ends without playing anything.
            isFinishInterstitial = true;
        }
    }

    private void MovieInterstitialCallback(ArrayList vars)
    {
        int status = (int)vars[0];
        string appID = (string)vars[1];
        string adnetworkKey = (string)vars[2];

        // Only PrepareSuccess, FailedPlaying and AdClose change state; the other statuses only
        // log.
        switch ((AdfurikunMovieInterstitialUtility.ADF_MovieStatus)status)
        {
            // The status code in vars[0] is cast to ADF_MovieStatus.
            case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.PrepareSuccess:
                Debug.Log("PrepareSuccess");
                isInterstitialReady = true;
                break;
            case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.StartPlaying:
                Debug.Log("StartPlaying");
                break;
            case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.FinishedPlaying:
                Debug.Log("FinishedPlaying");
                break;
            case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.FailedPlaying:
                Debug.Log("FailedPlaying");
                isFinishInterstitial = true;
                break;
            case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.AdClose:
                Debug.Log("AdClose");
                isFinishInterstitial = true;
                break;
            default:
                break;
        }
    }

    private void AdfurikunIntersAdClose(int index)
    {
        isCloseInterstitial = true;
        Debug.Log(" === ｘボタンクローズ ===");
    }

    /// <summary>
    /// Treated the same as a close, so the scene change still goes ahead when no ad appears.
    /// </summary>
    private void AdfurikunIntersAdNotDisplayed(int index)
    {
        isCloseInterstitial = true;
        Debug.Log(" === 表示されずに終了 ===");
    }
}
