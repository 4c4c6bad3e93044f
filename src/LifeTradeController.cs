/*
 * Shop popup where coins buy lives or extra life capacity, or a reward video grants one free life.
 * It serves both the area map and the main game, using whichever TransitionManager state machine
 * InAreaMapScene selects. It opens when the active machine enters LifeTrade. Purchase clicks only
 * record SelectItemData and step to ConfirmLifeTrade or CoinShortage; no coins are deducted here.
 * Every click disables the GraphicRaycaster, and input returns when the popup finishes animating
 * in, when the state comes back to LifeTrade while idle, when a video fails, or after the reward
 * popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class LifeTradeController : CommonPopupController
{
    /// <summary>
    /// While disabled, no UI on this popup receives clicks; this is how the popup blocks double
    /// presses during transitions.
    /// </summary>
    [SerializeField] private GraphicRaycaster graphicRaycaster;

    /// <summary>たまご交換ボタン</summary>
    [SerializeField] CustomButton[] tradeButtons = new CustomButton[5];

    /// <summary>大とくにコンボボタン</summary>
    [SerializeField] CustomButton[] largeTradeButtons = new CustomButton[6];

    /// <summary>閉じるボタン</summary>
    [SerializeField] CustomButton closeButton = null;

    [SerializeField] CustomButton coinPlusButton = null;

    /// <summary>無料のタマゴ獲得ボタン</summary>
    [SerializeField] CustomButton viewButton = null;

    /// <summary>アイテム所持数表示(数値)</summary>
    [SerializeField] NumberSpriteController coinNumber = null;

    /// <summary>
    /// Shows the price step for the next capacity purchase, chosen by ShopTradeMaxLife, and is
    /// hidden after five purchases.
    /// </summary>
    [SerializeField] SwitchSpriteController maxLifeTradePriceSprite = null;

    /// <summary>アイテム獲得演出</summary>
    [SerializeField] ItemGet itemGetController = null;

    /// <summary>
    /// Assigned in ShowRewardMovie when a GameObject with the matching name is found in the scene.
    /// </summary>
    private AdfurikunMovieRewardUtility adfurikunMovieRewardUtility = null;

    /// <summary>
    /// Lives granted by tradeButtons 0 to 3 in order. Update adds entry i to the current life to
    /// decide whether button i can be pressed.
    /// </summary>
    int[] lifeCounts = { 5, 10, 20, 30, 50 };

    /// <summary>
    /// Price of the next capacity purchase, indexed by ShopTradeMaxLife. Update disables that
    /// button once the count reaches 5, which keeps the index within 0 to 4. Example: after two
    /// purchases the price is maxLifePrice[2] = 15000.
    /// </summary>
    int[] maxLifePrice = { 5000, 10000, 15000, 15000, 15000 };

    // Start is called before the first frame update
    void Start()
    {
        base.Start();

        // Input starts blocked, and OnEnterAnimationFinished turns it on once the popup has
        // animated in.
        graphicRaycaster.enabled = false;

        closeButton.onClick.AddListener(OnClickCloseButton);
        coinPlusButton.onClick.AddListener(OnClickCoinPlusButton);

        viewButton.onClick.AddListener(OnClickAdsButton);
        // Slot 0 of largeTradeButtons mirrors the video button, so the two arrays are offset by
        // one: tradeButtons[i] pairs with largeTradeButtons[i + 1].
        largeTradeButtons[0].onClick.AddListener(OnClickAdsButton);

        // Length - 1 limits the loop to the four life packs (indices 0 to 3). Slot 4 is the
        // capacity purchase, wired below.
        for (int i = 0; i < tradeButtons.Length - 1; i++)
        {
            // Copying i gives each lambda its own value. Capturing the for-loop variable directly
            // would make every button use the value i has after the loop.
            int index = i;
            tradeButtons[i].onClick.AddListener(() => OnClickTradeButton(index));
            largeTradeButtons[i + 1].onClick.AddListener(() => OnClickTradeButton(index));
        }

        tradeButtons[4].onClick.AddListener(() => OnClickAddMaxLife());
        largeTradeButtons[5].onClick.AddListener(() => OnClickAddMaxLife());

        base.OnEnterAnimationFinished += OnEnterAnimationFinished;
        base.OnExitAnimationFinished += OnExitAnimationFinished;

        // Both state machines are watched, and StateChanged uses InAreaMapScene to decide which
        // one applies.
        SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StateChanged += StateChanged;
        SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMainGame.StateChanged += StateChanged;

        UpdateContent();
    }

    private void OnDestroy()
    {
        // Each unsubscribe is guarded so nothing is accessed when the TransitionManager singleton
        // instance is null.
        if (SingletonMonoBehaviour<TransitionManager>.Instance != null)
        {
            SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StateChanged -= StateChanged;
        }

        if (SingletonMonoBehaviour<TransitionManager>.Instance != null)
        {
            SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMainGame.StateChanged -= StateChanged;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // NowValue is written only when the stored coin total differs from what is displayed.
        if (coinNumber.NowValue != SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.Coin)
        {
            coinNumber.NowValue = SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.Coin;
        }

        var nowLife = SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.PlayerLife;

        for (int i = 0; i < tradeButtons.Length - 1; i++)
        {
            var totalLifeCnt = nowLife + lifeCounts[i];
            // A pack is blocked if it would push life past 999. Example: with 985 lives, the
            // 20-life pack gives 1005 and is disabled, while the 10-life pack gives 995 and stays
            // enabled.
            tradeButtons[i].interactable =  totalLifeCnt > 999 ? false : true;
            largeTradeButtons[i+1].interactable = tradeButtons[i].interactable; 
        }

        // The free video grants one life, so it is blocked when that would exceed 999 or when life
        // is already at or above MaxLife. The paid packs check only the 999 cap.
        viewButton.interactable = (nowLife + 1 > 999 
            || nowLife >= SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.MaxLife) ? false : true;

        largeTradeButtons[0].interactable = viewButton.interactable;

        // Five capacity purchases is the limit. The same check keeps the maxLifePrice index in
        // range in OnClickAddMaxLife.
        tradeButtons[4].interactable = (SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.ShopTradeMaxLife >= 5) ? false : true;

        largeTradeButtons[5].interactable = tradeButtons[4].interactable;

        // MaxLifeが5以上の場合タマゴ獲得の画像を消す
        if(SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.ShopTradeMaxLife >= 5)
        {
            maxLifeTradePriceSprite.gameObject.SetActive(false);
        }
        else
        {
            // Below the limit, the sprite shows the step matching the number of purchases made so
            // far.
            maxLifeTradePriceSprite.Set(SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.ShopTradeMaxLife);
        }
    }

    void OnEnterAnimationFinished(object sender, EventArgs e)
    {
        graphicRaycaster.enabled = true;
    }

    void OnExitAnimationFinished(object sender, EventArgs e)
    {
        // Closing returns the area map to its root state. In the main game, leaving this shop
        // leads to GameOver.
        if (InAreaMapScene())
        {
            var transition = SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap;
            var nextState = transition.RootState;
            SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StepTo(nextState);
        }
        else
        {
            SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMainGame.StepTo(TransitionMainGame.Status.GameOver);
        }
    }

    /// <summary>
    /// 中の更新
    /// </summary>
    void UpdateContent()
    {
        coinNumber.NowValue = SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.Coin;
    }

    /// <summary>
    /// 閉じるボタンを押した
    /// </summary>
    void OnClickCloseButton()
    {
        graphicRaycaster.enabled = false;
        CloseWindow();
    }

    /// <summary>
    /// コインを増やすを押した
    /// </summary>
    void OnClickCoinPlusButton()
    {
        graphicRaycaster.enabled = false;
        if (InAreaMapScene())
        {
            SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StepTo(TransitionMap.Status.Store);
        }
        else
        {
            SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMainGame.StepTo(TransitionMainGame.Status.Store);
        }
    }

    /// <summary>
    /// 動画広告を見るボタンを押した
    /// </summary>
    void OnClickAdsButton()
    {
        graphicRaycaster.enabled = false;

        // With no connection, the network error is shown instead of starting the video.
        if (NetworkChecker.IsNetworkConnecting())
        {
            StartCoroutine(ShowRewardMovie());
        }
        else
        {
            NetworkChecker.OpenNetworkError();
        }
    }

    /// <summary>
    /// Rewardを表示する
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowRewardMovie()
    {
        //adfurikun広告初期化処理
        GameObject adfUnitObj = GameObject.Find("AdfurikunMovieRewardUtility");
        // Locates the ad utility by GameObject name and registers this GameObject as the target
        // for its result callbacks.
        if (adfUnitObj != null)
        {
            adfurikunMovieRewardUtility = adfUnitObj.GetComponent<AdfurikunMovieRewardUtility>();
            adfurikunMovieRewardUtility.setMovieRewardSrcObject(gameObject);//Setting Callback Object
        }
        
        // Waits one frame between registering the callback object and starting playback.
        yield return null;

        if (adfurikunMovieRewardUtility != null)
        {
            //再生開始
            //BGM停止
            SingletonMonoBehaviour<SoundManager>.Instance.PauseBGM();
            // BGM is paused before playback, and MovieRewardCallback resumes it when playback
            // finishes or fails.
            adfurikunMovieRewardUtility.playMovieReward();//start AdPlaying
        }
        
        //広告を見ます。
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("reward_play_lifeup");
    }

    //各広告のコールバック
    void MovieRewardCallback(ArrayList vars)
    {
        // vars carries the status as an int, followed by the ad network name and a metadata
        // string; only the status changes behaviour.
        int status = (int) vars[0] ;
        String adNetworkName = (string)vars[1];
        String metaString = (string)vars[2];
        
        switch((AdfurikunMovieRewardUtility.ADF_MovieStatus)status)
        {
            //チェック終了
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.PrepareSuccess:
                Debug.Log("PrepareSuccess");
                break;
            //再生開始
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.StartPlaying:
                Debug.Log("StartPlaying");
                break;
            //再生終了（正常）
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.FinishedPlaying:
                Debug.Log("FinishedPlaying");
                //BGM開始
                SingletonMonoBehaviour<SoundManager>.Instance.ResumeBGM();

                // One life is granted per completed video. The viewButton check in Update limits
                // when this can happen.
                SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.AddLife(1);

                // アイテム獲得演出の閾値に行く
                Screen.orientation = ScreenOrientation.Portrait;
                // The ItemGet popup is given LifeTrade as its next state, which is the state
                // WaitClosePopup waits for.
                if (InAreaMapScene())
                {
                    SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StepTo(TransitionMap.Status.RewardLifeGet);
                    itemGetController.SetContent("LifeGet", TransitionMap.Status.LifeTrade);
                }
                else
                {
                    SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMainGame.StepTo(TransitionMainGame.Status.RewardLifeGet);
                    itemGetController.SetContent("LifeGet", TransitionMainGame.Status.LifeTrade);
                }
                itemGetController.Open();

                // 演出削除時のコールバックが使えないのでコルーチンでNextが正解かをチェック
                StartCoroutine(WaitClosePopup());
                break;
                //再生終了（失敗）
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.FailedPlaying:
                Debug.Log("FailedPlaying");
                //BGM開始
                SingletonMonoBehaviour<SoundManager>.Instance.ResumeBGM();
                // タブレットではこっちに入るので画面回転を維持
                Screen.orientation = ScreenOrientation.Portrait;
                // A failed video grants nothing, and input is restored so the player can retry or
                // choose another option.
                graphicRaycaster.enabled = true;
            break;
                //ユーザー操作でAD終了
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.AdClose:
                Debug.Log("AdClose");
                break;
        }
    }

    /// <summary>
    /// アイテム獲得演出が終わるのを待ってフラグを立てる
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitClosePopup()
    {
        // Checks every frame until the active machine is back in LifeTrade, then unblocks input
        // for this popup.
        if(InAreaMapScene())
        {
            yield return new WaitUntil(() => SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.State == TransitionMap.Status.LifeTrade);
        }
        else
        {
            yield return new WaitUntil(() => SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMainGame.State == TransitionMainGame.Status.LifeTrade);
        }

        graphicRaycaster.enabled = true;
    }

    /// <summary>
    /// アイテム交換を押した
    /// </summary>
    void OnClickTradeButton(int index)
    {
        graphicRaycaster.enabled = false;

        bool coinShortage = false;

        // The comparison is strict, so holding exactly the price is enough. Example: 300 coins
        // against a price of 300 passes.
        if (SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.Coin < ItemTable.GetPrice(index))
        {
            coinShortage = true;
        }
        // Set before StepTo, so the selected item is already in place when the next state's
        // handlers run.
        SingletonMonoBehaviour<ApplicationManager>.Instance.SelectItemData = new ItemData(index);

        if (InAreaMapScene())
        {   // エリアマップ
            if (coinShortage)
            {
                SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StepTo(TransitionMap.Status.CoinShortage);
            }
            else
            {
                SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StepTo(TransitionMap.Status.ConfirmLifeTrade);
            }
        }
        else
        {   // ニゴロク
            if (coinShortage)
            {
                SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMainGame.StepTo(TransitionMainGame.Status.CoinShortage);
            }
            else
            {
                SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMainGame.StepTo(TransitionMainGame.Status.ConfirmLifeTrade);
            }
        }
    }

    /// <summary>
    /// たまご容量を増やすタマゴを購入ボタンを押した
    /// </summary>
    void OnClickAddMaxLife()
    {
        graphicRaycaster.enabled = false;

        bool coinShortage = false;

        // 購入個数によって値段を変動させる
        int price = maxLifePrice[SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.ShopTradeMaxLife];

        if (SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.Coin < price)
        {
            coinShortage = true;
        }
        // 通常アイテムではないのでItemData作ってあげないと値段がnullになってしまう
        SingletonMonoBehaviour<ApplicationManager>.Instance.SelectItemData = new ItemData()
        {
            ItemID = "MaxLifeUp",
            Price = price,
        };

        if (InAreaMapScene())
        {   // エリアマップ
            if (coinShortage)
            {
                SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StepTo(TransitionMap.Status.CoinShortage);
            }
            else
            {
                SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StepTo(TransitionMap.Status.ConfirmLifeTrade);
            }
        }
        else
        {   // ニゴロク
            if (coinShortage)
            {
                SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMainGame.StepTo(TransitionMainGame.Status.CoinShortage);
            }
            else
            {
                SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMainGame.StepTo(TransitionMainGame.Status.ConfirmLifeTrade);
            }
        }
    }

    void StateChanged(object sender, EventArgs e)
    {
        if (InAreaMapScene())
        {
            var current = SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap;
            if (current.State == TransitionMap.Status.LifeTrade)
            {
                // Closed means a fresh entry: the coin display is refreshed and the window opens.
                // Idle means the popup is already open, so returning to LifeTrade only restores
                // the input disabled by the last click. Other phases do nothing.
                if (Phase == Phases.Closed)
                {
                    UpdateContent();

                    OpenWindow();
                }
                else if (Phase == Phases.Idle)
                {
                    graphicRaycaster.enabled = true;
                }
            }
        }
        else
        {
            var current = SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMainGame;
            if (current.State == TransitionMainGame.Status.LifeTrade)
            {
                if (Phase == Phases.Closed)
                {
                    UpdateContent();

                    OpenWindow();
                }
                else if (Phase == Phases.Idle)
                {
                    graphicRaycaster.enabled = true;
                }
            }
        }
    }
}
