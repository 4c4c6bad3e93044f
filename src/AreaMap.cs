/*
 * Runs the area-map scene. Start reads the flags that TransitionManager carried over from the last
 * scene and rebuilds the matching screen: the area map, stage select with a follow-up dialog, or a
 * sub story. Area buttons select an area and then open it. StateChanged reacts to TransitionMap
 * transitions by turning the GraphicRaycasters on or off, which gates input, and by opening
 * overlays. Leaving the scene goes through TransitionScene or the sub-story transition. Both start
 * a fade-out, and FadeOutFinished then saves the camera and loads "MainGame" or "Story". The flags
 * set on the way out decide which branch Start takes when the scene is loaded again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Input is gated by several separate GraphicRaycasters: map, header, option, stage select,
/// character select and sub story. The overlay paths here switch some of them off, and a later
/// transition handled in StateChanged switches them back on. A new state therefore needs both its
/// disabling step and its re-enabling step.
/// </summary>
public class AreaMap : MonoBehaviour
{
    /*
     * 通常のBGM
     */
    [SerializeField]
    private AudioClip bgm;
    /*
     * 全体の操作を受け持つGraphicRaycaster
     */
    [SerializeField]
    private GraphicRaycaster graphicRaycaster;
    /*
     * フェードコントローラー
     */
    [SerializeField]
    private ScreenFaderController screenFaderController;
    /*
     * ステージセレクト
     */
    [SerializeField]
    private StageSelectController stageSelectController;
    /*
     * ヘッダー用GraphicRaycaster
     */
    [SerializeField]
    private GraphicRaycaster headerGraphicRaycaster;
    /*
     * ステージセレクト用GraphicRaycaster
     */
    [SerializeField]
    private GraphicRaycaster stageSelectGraphicRaycaster;
    /*
     * キャラ選択用GraphicRaycaster
     */
    [SerializeField]
    private GraphicRaycaster characterSelectGraphicRaycaster;
    /*
     * ストーリー用GraphicRaycaster
     */
    [SerializeField]
    private GraphicRaycaster subStoryGraphicRaycaster;
    /*
     * オプションボタン用GraphicRaycaster
     */
    [SerializeField]
    private GraphicRaycaster optionGraphicRaycaster;
    /*
     * ヘルプボタン用GraphicRaycaster
     */
    [SerializeField]
    private GraphicRaycaster helpGraphicRaycaster;
    /*
    * エリアボタン
    */
    [SerializeField]
    private CustomButton[] areaButton = new CustomButton[5];
    /*
     * 各エリアのコントローラー
     */
    [SerializeField]
    private AreaIconController[] areaIconController = new AreaIconController[5];
    /*
     * 現在どのエリアが選択されているか
     */
    private int currentSelect = -1;
    /*
     * Map_Contentオブジェクトへのトランスフォーム
     */
    [SerializeField]
    private Transform content;
    /*
     * キャラアンロックコントローラー
     */
    [SerializeField]
    private CharacterUnlockController unlockController;
    /*
     * キャラ選択ボタンコントローラー
     */
    [SerializeField]
    private CharacterSelectButtonController characterSelectButtonController;
    /*
     * サブストーリーコントローラー
     */
    [SerializeField]
    private SubStoryController subStoryController;
    /*
     * エリアクリアSE
     */
    [SerializeField]
    private AudioClip areaClearSE;
    /*
     * マップカメラコントローラー
     */
    [SerializeField]
    private MapController mapCameraController;
    /*
     * エリアマップキャラクターコントローラー
     */
    [SerializeField]
    private AreaMapCharacterController areaMapCharacterController;
    /*
     * アイテムゲットコントローラー
     */
    [SerializeField]
    private ItemGet itemGetController;
    /*
     * ステージスキップコントローラー
     */
    [SerializeField]
    private StageSkipController stageSkipController;
    /*
     * レビューコントローラー
     */
    [SerializeField]
    private ReviewController reviewController;
    /*
     * 挑戦確認コントローラー
     */
    [SerializeField]
    private ConfirmPlayController confirmPlayController;

    /// <summary>
    /// Set only by the OpenConfirmPlay→Play transition. FadeOutFinished reads it to choose between
    /// "MainGame" and "Story", so the other fade-outs started in this class (ReadStory and
    /// GotoSubStory) load "Story".
    /// </summary>
    private bool isTransitionStage = false;
    /// <summary>
    /// Set in Start's max-life-up branch when a chara story release and a first rank 5 clear are
    /// both pending. OpenReleaseCharaStory reads it so the dialogs run in order ItemGet,
    /// CharaStoryRelease, FirstClearRank5, instead of returning to StageSelect after the chara
    /// story.
    /// </summary>
    private bool isCharaStoryAndClearRank5Trigger = false;

    /// <summary>
    /// Start is a coroutine so it can wait across frames before opening follow-up dialogs. It waits
    /// for the fader Time to reach zero and for stageSelectController.enterSequence to become null.
    /// </summary>
    private IEnumerator Start()
    {
        // The unload is started but not waited on. The following yield only lets one frame pass
        // before setup continues.
        Resources.UnloadUnusedAssets();
        yield return null;

        // Reports a first-time "ContentLoading" event through the plugin each time this scene
        // starts.
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("ContentLoading");

        // Loads the debug menu through ApplicationManager before the BGM starts.
        SingletonMonoBehaviour<ApplicationManager>.Instance.LoadDebugMenu();

        SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(bgm);

        //フェードイベント登録
        screenFaderController.FadeInFinished += FadeInFinished;
        // Both fader handlers are removed again in OnDestroy. FadeOutFinished is the handler that
        // performs the scene change after a fade-out.
        screenFaderController.FadeOutFinished += FadeOutFinished;

        //エリア選択
        for (int i = 0; i < areaButton.Length; i++)
        {
            // Each listener needs its own copy of the index. A C# for loop shares one i across
            // iterations, so capturing i directly would give every button the value
            // areaButton.Length.
            int index = i;
            areaButton[i].onClick.AddListener(() => { OnClickAreaButton(index); });
        }

        //エリアアイコン
        for (int i = 0; i < areaIconController.Length; i++)
        {
            //解放済みのエリアは初期化する
            if (SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.AreaDataList[AreaTable.GetID(i)].IsRelased)
            {
                //新規開放の場合
                if (SingletonMonoBehaviour<TransitionManager>.Instance.IsNewAreaReleased)
                {
                    //開放対象以外は処理を行う
                    if (SingletonMonoBehaviour<TransitionManager>.Instance.ReleaseAreaID != i)
                    {
                        // A newly released area is skipped here so its icon stays in the locked
                        // look until AreaReleaseSequence plays Release() on it. ReleaseAreaID is
                        // compared with the loop index i, not with an AreaTable ID.
                        areaIconController[i].Relased();
                    }
                }
                else
                {
                    // With no new release pending, every released area's icon is set to the
                    // released look at once.
                    areaIconController[i].Relased();
                }
                //エリアが全てクリアされていない場合は全てエフェクトを表示する
                if (!SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.AreaDataList[AreaTable.GetID(i)].IsCleared)
                {
                    // Every released area that is not cleared shows the current effect, so several
                    // icons can show it at the same time.
                    areaIconController[i].PlayCurrentEffect();
                }
                else
                {
                    // Among cleared areas, only index 4 gets Cleared(). Cleared areas at other
                    // indices get neither the effect nor Cleared().
                    if (i == 4)
                    {
                        areaIconController[i].Cleared();
                    }
                }
            }
        }

        //ステート変化イベントの登録
        SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StateChanged += StateChanged;

        //エリアの最新アプローチ
        int currentAreaIndex = 5;
        var areaDataList = SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.AreaDataList;
        // Stores the index of the first area whose data is not cleared, plus one, and keeps 5 if
        // every area is cleared. Example: indices 0 and 1 cleared, 2 not, gives currentAreaIndex
        // 3, so the normal branch selects index 2. With all cleared it selects index 4.
        for (int i = 0; i < areaDataList.Count; i++)
        {
            if (!areaDataList[AreaTable.GetID(i)].IsCleared)
            {
                currentAreaIndex = i + 1;
                break;
            }
        }

        //ステージセレクトから
        if (SingletonMonoBehaviour<TransitionManager>.Instance.IsTransitionFromAreaMap)
        {
            // AreaID is one-based (OnClickAreaButton stores id + 1), so subtracting one gives the
            // array index. currentSelect is still -1 at this point, so the call only selects the
            // icon and moves the character. Stage select is opened separately below. If the area
            // is locked, nothing happens.
            OnClickAreaButton(SingletonMonoBehaviour<StageManager>.Instance.AreaID - 1);
            // Restores the scroll position that TransitionScene saved from content.localPosition.y
            // before the scene was left.
            content.SetPositionY(SingletonMonoBehaviour<TransitionManager>.Instance.StageSelectContentPosition);
            // Map, header and option input go off because stage select is being shown in front of
            // the map.
            graphicRaycaster.enabled = false;
            headerGraphicRaycaster.enabled = false;
            optionGraphicRaycaster.enabled = false;

            //エリア解放
            if (SingletonMonoBehaviour<TransitionManager>.Instance.IsNewAreaReleased)
            {
                // Fades in and waits until the fader Time reaches zero before the release
                // animation starts, so it plays on a visible screen.
                screenFaderController.StartFade(ScreenFader.Type.FadeIn, Color.black, 0.5f);
                yield return new WaitUntil(() => { return screenFaderController.ScreenFader.Time <= 0; });
                // The release runs as its own coroutine, so Start can end. The raycasters disabled
                // above stay off until AreaReleaseSequence turns them back on.
                StartCoroutine(AreaReleaseSequence());
                SingletonMonoBehaviour<TransitionManager>.Instance.IsTransitionFromAreaMap = false;
            }
            //アイテム
            else if (SingletonMonoBehaviour<TransitionManager>.Instance.IsMaxLifeUp)
            {
                // This branch and the next three follow one pattern. Step the TransitionMap to the
                // overlay status first, open stage select underneath with its input off, wait
                // until enterSequence is null, then wait for the fade. The raycasters are set off
                // again after that wait, so the dialog always opens with them off.
                stageSelectGraphicRaycaster.enabled = false;
                SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StepTo(TransitionMap.Status.ItemGet);
                stageSelectController.Open();
                yield return new WaitUntil(() => { return stageSelectController.enterSequence == null; });
                graphicRaycaster.enabled = false;
                headerGraphicRaycaster.enabled = false;
                optionGraphicRaycaster.enabled = false;
                stageSelectGraphicRaycaster.enabled = false;
                yield return new WaitUntil(() => { return screenFaderController.ScreenFader.Time <= 0; });

                // Remembers that both a chara story release and a first rank 5 clear are pending,
                // so that OpenReleaseCharaStory continues to FirstClearRank5 later.
                if(SingletonMonoBehaviour<TransitionManager>.Instance.IsReleaseCharaStory &&
                    SingletonMonoBehaviour<TransitionManager>.Instance.IsClearRank5 &&
                    !SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.IsFirstClearRank5)
                {
                    isCharaStoryAndClearRank5Trigger = true;
                }

                // The status passed to SetContent matches the ItemGet→CharaStoryRelease,
                // ItemGet→FirstClearRank5 and ItemGet→StageSelect transitions handled in
                // StateChanged. Priority is chara story, then first rank 5, then plain stage
                // select. The last number is passed as is.
                if (SingletonMonoBehaviour<TransitionManager>.Instance.IsReleaseCharaStory)
                {
                    itemGetController.SetContent("MaxLifeUp", TransitionMap.Status.CharaStoryRelease, 52);
                }
                else if (
                    SingletonMonoBehaviour<TransitionManager>.Instance.IsClearRank5 &&
                    !SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.IsFirstClearRank5)
                {
                    itemGetController.SetContent("MaxLifeUp", TransitionMap.Status.FirstClearRank5, 52);
                }
                else
                {
                    itemGetController.SetContent("MaxLifeUp", TransitionMap.Status.StageSelect, 52);
                }
                itemGetController.Open();
                // Only the max-life-up flag is cleared here. IsReleaseCharaStory and IsClearRank5
                // stay set until OpenReleaseCharaStory and OpenFirstClearRank5 clear them further
                // along the chain.
                SingletonMonoBehaviour<TransitionManager>.Instance.IsMaxLifeUp = false;
            }
            //サブストーリー解放
            else if (SingletonMonoBehaviour<TransitionManager>.Instance.IsReleaseCharaStory)
            {
                stageSelectGraphicRaycaster.enabled = false;
                SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StepTo(TransitionMap.Status.CharaStoryRelease);
                stageSelectController.Open();
                yield return new WaitUntil(() => { return stageSelectController.enterSequence == null; });
                graphicRaycaster.enabled = false;
                headerGraphicRaycaster.enabled = false;
                optionGraphicRaycaster.enabled = false;
                stageSelectGraphicRaycaster.enabled = false;
                yield return new WaitUntil(() => { return screenFaderController.ScreenFader.Time <= 0; });

                // If a first rank 5 clear is also pending, the dialog leads to FirstClearRank5.
                // There StateChanged's CharaStoryRelease→FirstClearRank5 handler starts
                // OpenFirstClearRank5.
                if (SingletonMonoBehaviour<TransitionManager>.Instance.IsClearRank5 &&
                    !SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.IsFirstClearRank5)
                {
                    itemGetController.SetContent("ReleaseSubStory", TransitionMap.Status.FirstClearRank5, 52);
                }
                else
                {
                    itemGetController.SetContent("ReleaseSubStory", TransitionMap.Status.StageSelect, 52);
                }

                itemGetController.Open();
                // Clears the consumed flag so the next entry to this scene does not show the same
                // dialog again.
                SingletonMonoBehaviour<TransitionManager>.Instance.IsReleaseCharaStory = false;
            }
            //5は初レーティング
            else if (SingletonMonoBehaviour<TransitionManager>.Instance.IsClearRank5 &&
                    !SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.IsFirstClearRank5)
            {
                // Runs at most once per save: IsFirstClearRank5 is set and saved below, and the
                // branch condition requires it to be false.
                stageSelectGraphicRaycaster.enabled = false;
                SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StepTo(TransitionMap.Status.FirstClearRank5);
                stageSelectController.Open();
                yield return new WaitUntil(() => { return stageSelectController.enterSequence == null; });
                graphicRaycaster.enabled = false;
                headerGraphicRaycaster.enabled = false;
                optionGraphicRaycaster.enabled = false;
                stageSelectGraphicRaycaster.enabled = false;
                yield return new WaitUntil(() => { return screenFaderController.ScreenFader.Time <= 0; });

                //レビュー
                if(SingletonMonoBehaviour<TransitionManager>.Instance.IsShowReview)
                {
                    // When a review is requested, the dialog leads to Review. StateChanged then
                    // opens reviewController on FirstClearRank5→Review and clears IsShowReview.
                    itemGetController.SetContent("FirstClearRank5", TransitionMap.Status.Review, 42);
                }
                else
                {
                    itemGetController.SetContent("FirstClearRank5", TransitionMap.Status.StageSelect, 42);
                }

                itemGetController.Open();
                // The flag is written to user data and saved right after the dialog opens, not
                // when the dialog closes.
                SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.IsFirstClearRank5 = true;
                DataManager.SaveData();
                SingletonMonoBehaviour<TransitionManager>.Instance.IsClearRank5 = false;
            }
            //レビュー
            else if(SingletonMonoBehaviour<TransitionManager>.Instance.IsShowReview)
            {
                stageSelectGraphicRaycaster.enabled = false;
                SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StepTo(TransitionMap.Status.Review);
                stageSelectController.Open();
                yield return new WaitUntil(() => { return stageSelectController.enterSequence == null; });
                graphicRaycaster.enabled = false;
                headerGraphicRaycaster.enabled = false;
                optionGraphicRaycaster.enabled = false;
                stageSelectGraphicRaycaster.enabled = false;
                yield return new WaitUntil(() => { return screenFaderController.ScreenFader.Time <= 0; });
                // With only a review pending, the review opens directly without an item dialog.
                reviewController.Open();
                SingletonMonoBehaviour<TransitionManager>.Instance.IsShowReview = false;
            }
            //通常
            else
            {
                // No dialog pending: stage select opens straight away, with map, header and option
                // input already off from above.
                SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StepTo(TransitionMap.Status.StageSelect);
                stageSelectController.Open();
            }

        }
        //サブストーリーから
        else if (SingletonMonoBehaviour<TransitionManager>.Instance.IsTransitionFromSubStory)
        {
            // The same one-based AreaID conversion as in the stage-select branch, used to select
            // the area the sub story belongs to.
            OnClickAreaButton(SingletonMonoBehaviour<StageManager>.Instance.AreaID - 1);
            graphicRaycaster.enabled = false;
            headerGraphicRaycaster.enabled = false;
            optionGraphicRaycaster.enabled = false;
            // The character select button UI is opened, then one frame passes before the sub story
            // panel opens on top of it.
            characterSelectButtonController.Open();
            yield return null;
            subStoryController.Open();

            //キャラ選択から
            if (!SingletonMonoBehaviour<TransitionManager>.Instance.IsStageSelectToSubStory)
            {
                screenFaderController.StartFade(ScreenFader.Type.FadeIn, Color.black, 0.5f);
                yield return new WaitUntil(() => { return screenFaderController.ScreenFader.Time <= 0; });
                SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StepTo(TransitionMap.Status.SubStory);
                SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.RootState = TransitionMap.Status.AreaSelect;
            }
            //ステージセレクトから
            else
            {
                screenFaderController.StartFade(ScreenFader.Type.FadeIn, Color.black, 0.5f);
                // Stage select opens while the fade-in runs. The two waits then require both its
                // enterSequence to be null and the fader Time to reach zero before stepping to
                // SubStory.
                stageSelectController.Open();
                yield return new WaitUntil(() => { return stageSelectController.enterSequence == null; });
                yield return new WaitUntil(() => { return screenFaderController.ScreenFader.Time <= 0; });
                SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StepTo(TransitionMap.Status.SubStory);
                SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.RootState = TransitionMap.Status.StageSelect;
                SingletonMonoBehaviour<TransitionManager>.Instance.IsStageSelectToSubStory = false;
            }
            // Consumes the return flag so the next Start does not take this branch again.
            SingletonMonoBehaviour<TransitionManager>.Instance.IsTransitionFromSubStory = false;
            // Character select input stays off while the sub story is in front.
            characterSelectGraphicRaycaster.enabled = false;
        }
        //通常
        else
        {
            // Normal entry selects the first uncleared area found above, or index 4 when every
            // area is cleared.
            OnClickAreaButton(currentAreaIndex - 1);
            screenFaderController.StartFade(ScreenFader.Type.FadeIn, Color.black, 0.5f);
            SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StepTo(TransitionMap.Status.AreaSelect);
        }
    }

    /*
     * 
     * エリア開放シーケンス
     * 
     */

    IEnumerator AreaReleaseSequence()
    {
        // Timeline: a 0.2 s pause, then the BGM fade-out is called and 0.5 s is waited.
        yield return new WaitForSeconds(0.2f);
        SingletonMonoBehaviour<SoundManager>.Instance.FadeOutBGM(0.5f, 0f, false);
        yield return new WaitForSeconds(0.5f);
        // Waits for the camera focus coroutine to finish, so the sound and the Release() animation
        // happen on the focused icon.
        yield return StartCoroutine(mapCameraController.FocusMoveCamera(SingletonMonoBehaviour<TransitionManager>.Instance.ReleaseAreaID, 10f));
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(areaClearSE);
        // The icon that Start's loop skipped gets its release animation here. ReleaseAreaID is
        // used directly as the array index.
        areaIconController[SingletonMonoBehaviour<TransitionManager>.Instance.ReleaseAreaID].Release();
        // Waits 3.6 s in total before the BGM fade-in is called.
        yield return new WaitForSeconds(0.2f + 3.4f);
        SingletonMonoBehaviour<SoundManager>.Instance.FadeInBGM(0.5f, 0.5f);
        // Resets the release flags so the next Start treats every released area normally.
        // ReleaseAreaID goes back to 0.
        SingletonMonoBehaviour<TransitionManager>.Instance.IsNewAreaReleased = false;
        SingletonMonoBehaviour<TransitionManager>.Instance.ReleaseAreaID = 0;
        //キャラ解放
        if (SingletonMonoBehaviour<TransitionManager>.Instance.IsUnlockCharacter)
        {
            unlockController.Open();
            SingletonMonoBehaviour<TransitionManager>.Instance.IsUnlockCharacter = false;
        }
        else
        {
            SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StepTo(TransitionMap.Status.AreaSelect);
        }

        // In both cases this turns back on the map, header and option input that Start's
        // stage-select branch turned off.
        graphicRaycaster.enabled = true;
        headerGraphicRaycaster.enabled = true;
        optionGraphicRaycaster.enabled = true;
    }

    private void OnDestroy()
    {
        screenFaderController.FadeInFinished -= FadeInFinished;
        screenFaderController.FadeOutFinished -= FadeOutFinished;
        // The StateChanged event lives on the TransitionManager singleton's TransitionMap, not on
        // this object. The handler must be removed, or it stays subscribed after this object is
        // destroyed. The null check skips removal when the instance reference is null.
        if(SingletonMonoBehaviour<TransitionManager>.Instance != null)
        {
            SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StateChanged -= StateChanged;
        }
    }

    private void Update()
    {
        // The map character's per-frame work is driven from here by calling its update() method.
        areaMapCharacterController.update();
    }

    /*
     * フェインドインが終了した時
     * sender：イベントの送信者
     * e：なし
     */
    private void FadeInFinished(object sender, System.EventArgs e)
    {

    }

    /*
     * フェインドアウトが終了した時
     * sender：イベントの送信者
     * e：なし
     */
    private void FadeOutFinished(object sender, System.EventArgs e)
    {
        //カメラ位置を保存
        mapCameraController.Save();
        // Clears the ads-release-button flag before loading. isTransitionStage then chooses the
        // scene: only the confirm-play path loads "MainGame", and story reading and sub stories
        // load "Story".
        SingletonMonoBehaviour<ApplicationManager>.Instance.IsShowAdsReleaseButton = false;

        //遊ぶ時
        if (isTransitionStage) { SceneManager.LoadScene("MainGame"); }
        //サブストーリー
        else { SceneManager.LoadScene("Story"); }
    }

    /*
     * エリア選択ボタンを押した時
     * id：押された箇所のエリアID
     * 
     */
    private void OnClickAreaButton(int id)
    {
        // Taps on locked areas are ignored. The first tap on an area unselects the previous icon,
        // selects this one and moves the character to id + 1. A second tap on the selected area
        // stores AreaID = id + 1 and opens stage select. Example: tapping index 2 twice calls
        // MoveStart(3), then sets AreaID to 3.
        if (SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.AreaDataList[AreaTable.GetID(id)].IsRelased)
        {
            //2回タップされた時
            if (currentSelect == id)
            {
                // Map, header and option input go off because stage select is opened over the map.
                graphicRaycaster.enabled = false;
                headerGraphicRaycaster.enabled = false;
                optionGraphicRaycaster.enabled = false;
                SingletonMonoBehaviour<StageManager>.Instance.AreaID = id + 1;
                SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.StepTo(TransitionMap.Status.StageSelect);
                stageSelectController.Open();
            }
            else
            {
                // -1 means nothing is selected yet, so there is no icon to unselect.
                if (currentSelect != -1)
                {
                    areaIconController[currentSelect].UnSelect();
                }

                areaIconController[id].Select();
                areaMapCharacterController.MoveStart(id + 1);
                currentSelect = id;
            }
        }
    }

    /*
	 * ステート変化イベント
	 */
    private void StateChanged(object sender, System.EventArgs e)
    {
        // Each block tests one from→to pair, and there is no else between them, so one transition
        // can match several blocks. For example, Help→StageSelect enables the stage select and
        // header raycasters in three separate blocks. Blocks that overlap must agree on the values
        // they set.
        TransitionMap transitionMap = SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap;
        //ステージセレクトからランク表示
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.StageSelect, TransitionMap.Status.ClearRank))
        {
            // The clear rank display covers stage select, so its input and the header go off until
            // ClearRank→StageSelect turns them on again.
            stageSelectGraphicRaycaster.enabled = false;
            headerGraphicRaycaster.enabled = false;
        }
        //遊ぶ
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.OpenConfirmPlay, TransitionMap.Status.Play))
        {
            // Sets the flag that makes FadeOutFinished load "MainGame". TransitionScene then
            // starts the fade-out.
            isTransitionStage = true;
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("gotoStage");
            TransitionScene();
        }
        //ストーリーを読む
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.StageSelect, TransitionMap.Status.ReadStory))
        {
            // isTransitionStage stays false here, so the fade-out started by TransitionScene ends
            // in loading "Story".
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("gotoStory");
            TransitionScene();
        }
        //サブストーリーへ行く→サブストーリーの場合は画面遷移
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.SubStory, TransitionMap.Status.GotoSubStory))
        {
			// Sets IsTransitionFromSubStory so the next Start takes the sub-story branch. This
			// path does not call TransitionScene, so IsTransitionFromAreaMap and the saved scroll
			// position are not updated.
			subStoryGraphicRaycaster.enabled = false;
            SingletonMonoBehaviour<TransitionManager>.Instance.IsTransitionFromSubStory = true;
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("gotoSubStory");
            SingletonMonoBehaviour<SoundManager>.Instance.FadeOutBGM(0.2f, 0f, true);
            // Completion of this fade-out calls FadeOutFinished, which loads "Story".
            screenFaderController.StartFade(ScreenFader.Type.FadeOut, Color.black, 0.5f);
        }
        //ステージセレクトに戻る
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.ClearRank, TransitionMap.Status.StageSelect))
        {
            stageSelectGraphicRaycaster.enabled = true;
            headerGraphicRaycaster.enabled = true;
        }
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.Help, TransitionMap.Status.StageSelect))
        {
            stageSelectGraphicRaycaster.enabled = true;
            headerGraphicRaycaster.enabled = true;
        }
        //エリアセレクトからキャラ選択に行く場合
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.AreaSelect, TransitionMap.Status.CharacterSelect))
        {
            graphicRaycaster.enabled = false;
            headerGraphicRaycaster.enabled = false;
            optionGraphicRaycaster.enabled = false;
        }
        //キャラ選択からエリアセレクトに戻る時
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.CharacterSelect, TransitionMap.Status.AreaSelect))
        {
            graphicRaycaster.enabled = true;
            headerGraphicRaycaster.enabled = true;
            optionGraphicRaycaster.enabled = true;
        }
        //ステージセレクトからキャラ選択に行く場合
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.StageSelect, TransitionMap.Status.CharacterSelect))
        {
            graphicRaycaster.enabled = false;
            headerGraphicRaycaster.enabled = false;
            optionGraphicRaycaster.enabled = false;
            stageSelectGraphicRaycaster.enabled = false;
        }
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.CharacterSelect, TransitionMap.Status.StageSelect))
        {
            graphicRaycaster.enabled = true;
            headerGraphicRaycaster.enabled = true;
            optionGraphicRaycaster.enabled = true;
            stageSelectGraphicRaycaster.enabled = true;
        }
        //アイテムゲットからステージセレクトへ
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.ItemGet, TransitionMap.Status.StageSelect))
        {
            graphicRaycaster.enabled = true;
            headerGraphicRaycaster.enabled = true;
            optionGraphicRaycaster.enabled = true;
            stageSelectGraphicRaycaster.enabled = true;
        }
        //サブストーリー解放からステージセレクトへ
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.CharaStoryRelease, TransitionMap.Status.StageSelect))
        {
            graphicRaycaster.enabled = true;
            headerGraphicRaycaster.enabled = true;
            optionGraphicRaycaster.enabled = true;
            stageSelectGraphicRaycaster.enabled = true;
        }
        //サブストーリー解放→初レーティング
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.CharaStoryRelease, TransitionMap.Status.FirstClearRank5))
        {
            // Continues the dialog chain after the chara story dialog when a first rank 5 clear
            // was also pending.
            StartCoroutine(OpenFirstClearRank5());
        }
        //スペシャルキャラクターストーリー解放
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.ItemGet, TransitionMap.Status.CharaStoryRelease))
        {
            // Entered when the max-life-up dialog was set up to lead to CharaStoryRelease in
            // Start.
            StartCoroutine(OpenReleaseCharaStory());
        }
        //アイテムゲット→初レーティング
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.ItemGet, TransitionMap.Status.FirstClearRank5))
        {
            StartCoroutine(OpenFirstClearRank5());
        }
        //初レーティング→レビュー
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.FirstClearRank5, TransitionMap.Status.Review))
        {
            // Opens the review after the first rank 5 dialog and consumes the flag so it is not
            // shown again.
            reviewController.Open();
            SingletonMonoBehaviour<TransitionManager>.Instance.IsShowReview = false;
        }
        //ステージスキップ
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.StageSelect, TransitionMap.Status.GotoSkipStage))
        {
            // All map and stage select input goes off while the stage skip dialog is open.
            // GotoSkipStage→StageSelect turns it back on.
            graphicRaycaster.enabled = false;
            headerGraphicRaycaster.enabled = false;
            optionGraphicRaycaster.enabled = false;
            stageSelectGraphicRaycaster.enabled = false;
            stageSkipController.Open();
        }
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.GotoSkipStage, TransitionMap.Status.StageSelect))
        {
            graphicRaycaster.enabled = true;
            headerGraphicRaycaster.enabled = true;
            optionGraphicRaycaster.enabled = true;
            stageSelectGraphicRaycaster.enabled = true;
        }
        //エリアセレクトからの表示
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.AreaSelect, TransitionMap.Status.ClearAreaBySubMode))
        {
            // Input goes off for the ClearAreaBySubMode display shown from the area map. Returning
            // to AreaSelect from it is handled below.
            graphicRaycaster.enabled = false;
            headerGraphicRaycaster.enabled = false;
            optionGraphicRaycaster.enabled = false;
        }
        //エリアセレクトに戻ってきた時
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.ItemGet, TransitionMap.Status.AreaSelect) ||
            transitionMap.IsCheckStateToState(TransitionMap.Status.CharacterUnlock, TransitionMap.Status.AreaSelect) ||
            transitionMap.IsCheckStateToState(TransitionMap.Status.ClearAreaBySubMode, TransitionMap.Status.AreaSelect))
        {
            // Any of these three returns to AreaSelect restores map, header and option input. The
            // stage select raycaster is left as it is.
            graphicRaycaster.enabled = true;
            headerGraphicRaycaster.enabled = true;
            optionGraphicRaycaster.enabled = true;
        }
        //その他ステート
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.FirstClearRank5, TransitionMap.Status.StageSelect))
        {
            graphicRaycaster.enabled = true;
            headerGraphicRaycaster.enabled = true;
            optionGraphicRaycaster.enabled = true;
            stageSelectGraphicRaycaster.enabled = true;
        }
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.Review, TransitionMap.Status.StageSelect))
        {
            graphicRaycaster.enabled = true;
            headerGraphicRaycaster.enabled = true;
            optionGraphicRaycaster.enabled = true;
            stageSelectGraphicRaycaster.enabled = true;
        }

        //オプション・ヘルプ
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.StageSelect, TransitionMap.Status.Option) ||
            transitionMap.IsCheckStateToState(TransitionMap.Status.StageSelect, TransitionMap.Status.Help))
        {
            // Option and Help cover stage select, so its input goes off. The header is handled by
            // the broader block below.
            stageSelectGraphicRaycaster.enabled = false;
        }
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.Option, TransitionMap.Status.StageSelect) ||
            transitionMap.IsCheckStateToState(TransitionMap.Status.Help, TransitionMap.Status.StageSelect))
        {
            stageSelectGraphicRaycaster.enabled = true;
        }

        if (transitionMap.IsCheckStateToState(TransitionMap.Status.AreaSelect, TransitionMap.Status.Help) ||
            transitionMap.IsCheckStateToState(TransitionMap.Status.AreaSelect, TransitionMap.Status.Option) ||
            transitionMap.IsCheckStateToState(TransitionMap.Status.StageSelect, TransitionMap.Status.Help) ||
            transitionMap.IsCheckStateToState(TransitionMap.Status.StageSelect, TransitionMap.Status.Option))
        {
            // The header goes off whenever Help or Option opens from either the area map or stage
            // select.
            headerGraphicRaycaster.enabled = false;
        }

        if (transitionMap.IsCheckStateToState(TransitionMap.Status.Help, TransitionMap.Status.AreaSelect) ||
            transitionMap.IsCheckStateToState(TransitionMap.Status.Option, TransitionMap.Status.AreaSelect) ||
            transitionMap.IsCheckStateToState(TransitionMap.Status.Help, TransitionMap.Status.StageSelect) ||
            transitionMap.IsCheckStateToState(TransitionMap.Status.Option, TransitionMap.Status.StageSelect))
        {
            headerGraphicRaycaster.enabled = true;
        }

        //プレイ確認
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.StageSelect, TransitionMap.Status.OpenConfirmPlay))
        {
            // Confirm-play covers stage select. The map raycaster (graphicRaycaster) is not
            // changed here.
            headerGraphicRaycaster.enabled = false;
            optionGraphicRaycaster.enabled = false;
            stageSelectGraphicRaycaster.enabled = false;
            confirmPlayController.Open();
        }
        if (transitionMap.IsCheckStateToState(TransitionMap.Status.OpenConfirmPlay, TransitionMap.Status.StageSelect))
        {
            headerGraphicRaycaster.enabled = true;
            optionGraphicRaycaster.enabled = true;
            stageSelectGraphicRaycaster.enabled = true;
        }
    }

    /*
     * スペシャルキャラクターストーリー解放
     */
    IEnumerator OpenReleaseCharaStory()
    {
        // Yields one frame, so SetContent and Open run on the next frame, after the StateChanged
        // call that started this coroutine has returned.
        yield return null;
        // The trigger set in Start's max-life-up branch decides whether this dialog leads on to
        // FirstClearRank5 or back to StageSelect.
        if (isCharaStoryAndClearRank5Trigger)
        {
            itemGetController.SetContent("ReleaseSubStory", TransitionMap.Status.FirstClearRank5, 52);
        }
        else
        {
            itemGetController.SetContent("ReleaseSubStory", TransitionMap.Status.StageSelect, 52);
        }
        itemGetController.Open();
        SingletonMonoBehaviour<TransitionManager>.Instance.IsReleaseCharaStory = false;
    }

    /*
     * 初レーティング
     */
    IEnumerator OpenFirstClearRank5()
    {
        // Uses the same one-frame delay. This path always leads to StageSelect and does not check
        // IsShowReview. It marks and saves the first rank 5 flag so that Start does not show it
        // again.
        yield return null;
        itemGetController.SetContent("FirstClearRank5", TransitionMap.Status.StageSelect, 42);
        itemGetController.Open();
        SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.IsFirstClearRank5 = true;
        DataManager.SaveData();
        SingletonMonoBehaviour<TransitionManager>.Instance.IsClearRank5 = false;
    }

    /*
     * 通常ゲームかストーリーに行く前のシーケンス
     */
    private void TransitionScene()
    {
        // Shared exit for Play and ReadStory. It sets IsTransitionFromAreaMap and saves the
        // content's Y position so that the next Start reopens stage select at the same scroll
        // position. Completion of the fade-out calls FadeOutFinished.
        stageSelectGraphicRaycaster.enabled = false;
        headerGraphicRaycaster.enabled = false;
        optionGraphicRaycaster.enabled = false;
        SingletonMonoBehaviour<TransitionManager>.Instance.IsTransitionFromAreaMap = true;
        SingletonMonoBehaviour<TransitionManager>.Instance.StageSelectContentPosition = content.localPosition.y;
        SingletonMonoBehaviour<SoundManager>.Instance.FadeOutBGM(0.2f, 0f, true);
        screenFaderController.StartFade(ScreenFader.Type.FadeOut, Color.black, 0.5f);
    }
}
