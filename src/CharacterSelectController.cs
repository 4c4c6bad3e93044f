/*
 * Runs the character selection popup. Awake builds one scroll item and one icon for each
 * CharacterTable entry, and Start wires up the arrow, icon, item, release, sub-story and close
 * buttons. Every way of changing the selection (arrows, icon taps and swipes reported through
 * ScrollUpdated) keeps prevCurrentIndex, the highlighted icon and
 * ApplicationManager.SelectCharacterData in step, and UpdateCharacterInfo redraws the panel for
 * currentCharacterID. TransitionMap state changes open the popup, pause it while the
 * coin-shortage, release-confirm and sub-story popups are up, and carry out a release by marking
 * the character playable and spending coins.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CharacterSelectController : CommonPopupController
{
    [SerializeField]
    private ScrollFixedController scrollFixedController;

    /// <summary>
    /// Its CharacterItemControllerList is searched by CharacterIndex to play select, unselect and
    /// release animations, and its X position is set in StateChanged.
    /// </summary>
    [SerializeField]
    private InfiniteScroll infiniteScroll;
    [SerializeField]
    private Transform scrollParent;

    [SerializeField]
    private Transform iconParent;

    /// <summary>
    /// Input for this popup. It stays off until the enter animation finishes, during closing and
    /// while a child popup is up, and ScrollUpdated ignores scroll updates while it is off.
    /// </summary>
    [SerializeField]
    private GraphicRaycaster graphicRaycaster;
    /// <summary>
    /// These four raycasters belong to the screens beneath. OpenWindow turns all of them off;
    /// OnExitAnimationFinished turns back on the header, the option one, and whichever of area
    /// select or stage select is the root state.
    /// </summary>
    [SerializeField]
    private GraphicRaycaster areaSelectGraphicRaycaster;
    [SerializeField]
    private GraphicRaycaster stageSelectGraphicRaycaster;
    [SerializeField]
    private GraphicRaycaster optionGraphicRaycaster;
    [SerializeField]
    private GraphicRaycaster headerGraphicRaycaster;

    [SerializeField]
    private CustomButton closeButton;

    [SerializeField]
    private Image characterName;


    [SerializeField]
    private NumberSpriteController releaseCost;

    [SerializeField]
    private Text description;


    [SerializeField]
    private CustomButton rightArrowButton;

    [SerializeField]
    private CustomButton leftArrowButton;


    [SerializeField]
    private Animator rightArrowAnimator;

    [SerializeField]
    private Animator leftArrowAnimator;

    [SerializeField]
    private CustomButton characterButton;

    [SerializeField]
    private CustomButton releaseButton;

    [SerializeField]
    private CustomButton subStoryButton;

    [SerializeField]
    private GameObject releaseCostObject;

    /// <summary>
    /// Indexed by CharacterData.Index in UpdateCharacterInfo, so it needs a sprite for every index
    /// an unlocked character can have.
    /// </summary>
    [SerializeField]
    private Sprite[] characterNames = new Sprite[3];

    [SerializeField]
    private Sprite unknownName;

    /// <summary>
    /// Icon i belongs to CharacterTable index i, because CreateCharacterIcon adds them in table
    /// order. Scroll indices and prevCurrentIndex index into this list directly.
    /// </summary>
    private List<CharacterIconController> characterIconControllerList = new List<CharacterIconController>();

    private List<CharacterItemController> characterItemControllerList = new List<CharacterItemController>();

    /// <summary>
    /// ID of the character shown in the scroll. It is the key into UserData.CharacterDataList for
    /// UpdateCharacterInfo, the item and release buttons and the Release state.
    /// </summary>
    private string currentCharacterID;

    /// <summary>
    /// Table index of the highlighted icon. Each selection change unselects the icon at this index,
    /// selects the new one, and then stores the new index here.
    /// </summary>
    private int prevCurrentIndex;

    /// <summary>
    /// Content is built in Awake so the icon list is already full when Start attaches a listener to
    /// each icon button.
    /// </summary>
    private void Awake()
    {
        CreateScrollContent();

        CreateCharacterIcon();
    }

    private void Start()
    {
        base.Start();

        // Kept off until OnEnterAnimationFinished, so taps during the opening animation are
        // ignored.
        graphicRaycaster.enabled = false;

        // 右矢印ボタン押下時処理 追加
        rightArrowButton.onClick.AddListener(OnClickRightArrowButton);

        // 左矢印ボタン押下時処理追加
        leftArrowButton.onClick.AddListener(OnClickLeftArrowButton);

        // 閉じるボタン押下時処理追加
        closeButton.onClick.AddListener(OnClickCloseButton);

        // キャラクターボタン押下時処理追加
        characterButton.onClick.AddListener(OnClickCharacterItemButton);

        // 解放する押下時処理追加
        releaseButton.onClick.AddListener(OnClickReleaseButton);

        // サブストーリーボタン押下時処理追加
        subStoryButton.onClick.AddListener(OnClickSubStoryButton);

        // キャラクターアイコンボタン押下時処理追加
        for (int i = 0; i < characterIconControllerList.Count; i++)
        {
            // Copy of the loop counter so each lambda captures its own index. Capturing i directly
            // would give every icon the final value of i, which is the list count.
            int index = i;
            characterIconControllerList[i].Button.onClick.AddListener(() => OnClickCharacterIconButton(index));
        }

        base.OnEnterAnimationFinished += OnEnterAnimationFinished;
        base.OnExitAnimationFinished += OnExitAnimationFinished;

        // Opening, pausing and releasing are all driven by TransitionMap states through
        // StateChanged.
        TransitionManager.Instance.TransitionMap.StateChanged += StateChanged;

        scrollFixedController.ScrollUpdated += ScrollUpdated;
    }

    private void OnDestroy()
    {
        if (TransitionManager.Instance != null)
        {
            TransitionManager.Instance.TransitionMap.StateChanged -= StateChanged;
        }
    }

    /// <summary>
    /// Advances one character and wraps past the end: with 3 characters and prevCurrentIndex 2,
    /// next becomes 0. The scroll moves one step, and the icons and SelectCharacterData follow the
    /// wrapped index. Taps are ignored while the scroll rect is disabled, as in every button
    /// handler here.
    /// </summary>
    private void OnClickRightArrowButton()
    {
        if (!scrollFixedController.ScrollRect.enabled)
        {
            return;
        }

        scrollFixedController.Move(1, ScrollFixedController.Dir.Left);

        int next = prevCurrentIndex + 1;

        if (next >= CharacterTable.GetLength())
        {
            next = 0;
        }

        ApplicationManager.Instance.SelectCharacterData = new CharacterData(next);

        characterIconControllerList[prevCurrentIndex].UnSelect();

        characterIconControllerList[next].Select();

        prevCurrentIndex = next;
    }

    /// <summary>
    /// Mirror of the right arrow. From index 0, next wraps to CharacterTable.GetLength() - 1, which
    /// is 2 with 3 characters.
    /// </summary>
    private void OnClickLeftArrowButton()
    {
        if (!scrollFixedController.ScrollRect.enabled)
        {
            return;
        }

        scrollFixedController.Move(1, ScrollFixedController.Dir.Right);

        int next = prevCurrentIndex - 1;

        if (next < 0)
        {
            next = CharacterTable.GetLength() - 1;
        }

        ApplicationManager.Instance.SelectCharacterData = new CharacterData(next);

        characterIconControllerList[prevCurrentIndex].UnSelect();

        characterIconControllerList[next].Select();

        prevCurrentIndex = next;
    }

    /// <summary>
    /// Makes the shown character the player's current one, but only if it is playable and not
    /// already current.
    /// </summary>
    private void OnClickCharacterItemButton()
    {
        if (!scrollFixedController.ScrollRect.enabled)
        {
            return;
        }

        UserData userData = ApplicationManager.Instance.UserData;

        CharacterData currentCharacterData = userData.CharacterDataList[currentCharacterID];

        if (currentCharacterData.IsPlayable && userData.CurrentCharacter.CharacterID != currentCharacterID)
        {
            // UnSelect must run before CurrentCharacter changes because it finds the old current
            // character's item. Select runs afterwards to highlight the new one.
            UnSelect();

            userData.CurrentCharacter = userData.CharacterDataList[currentCharacterID];

            Select();
        }
    }

    /// <summary>
    /// Only unlocked characters can be released; for locked ones this does nothing.
    /// </summary>
    private void OnClickReleaseButton()
    {
        if (!scrollFixedController.ScrollRect.enabled)
        {
            return;
        }

        UserData userData = ApplicationManager.Instance.UserData;

        CharacterData currentCharacterData = userData.CharacterDataList[currentCharacterID];

        if (currentCharacterData.IsUnLock)
        {
            // Stored first because the ConfirmRelease and CoinShortage popups read ReleaseCost and
            // Name from SelectCharacterData when they open.
            ApplicationManager.Instance.SelectCharacterData = new CharacterData(CharacterTable.GetIndex(currentCharacterID));

            // Having exactly the cost is enough: with a cost of 300, 300 coins opens the
            // confirmation and 299 opens the coin shortage popup.
            if (userData.Coin >= CharacterTable.GetReleaseCost(currentCharacterData.Index))
            {
                TransitionManager.Instance.TransitionMap.StepTo(TransitionMap.Status.ConfirmRelease);
            }
            else
            {
                TransitionManager.Instance.TransitionMap.StepTo(TransitionMap.Status.CoinShortage);
            }
        }
    }

    private void OnClickSubStoryButton()
    {
        if (!scrollFixedController.ScrollRect.enabled)
        {
            return;
        }

        // Records which character's sub-story was chosen. OpenWindow reads it back when the map
        // returns from a sub-story.
        ApplicationManager.Instance.SelectCharacterData = new CharacterData(CharacterTable.GetIndex(currentCharacterID));

        TransitionManager.Instance.TransitionMap.StepTo(TransitionMap.Status.SubStory);
    }

    /// <summary>
    /// Jumps from the scroll's current index to the tapped icon, and does nothing if the scroll is
    /// already there. The step count is the distance between the two indices, and the direction
    /// matches the arrow that would reach it.
    /// </summary>
    private void OnClickCharacterIconButton(int index)
    {
        if (!scrollFixedController.ScrollRect.enabled)
        {
            return;
        }

        int currentIndex = scrollFixedController.CurrentIndex;

        if (currentIndex != index)
        {
            characterIconControllerList[prevCurrentIndex].UnSelect();

            characterIconControllerList[index].Select();

            // Example: going from index 0 to 2 moves 2 steps with Dir.Left, like the right arrow.
            // Going from 3 to 1 moves 2 steps with Dir.Right, like the left arrow.
            bool isNext = currentIndex < index;

            currentIndex = isNext ? index - currentIndex : currentIndex - index;

            ScrollFixedController.Dir dir = isNext ? ScrollFixedController.Dir.Left : ScrollFixedController.Dir.Right;

            ApplicationManager.Instance.SelectCharacterData = new CharacterData(index);

            scrollFixedController.Move(currentIndex, dir);

            prevCurrentIndex = index;
        }
    }

    /// <summary>
    /// Input is cut before the exit animation so no button fires while the popup closes.
    /// </summary>
    private void OnClickCloseButton()
    {
        graphicRaycaster.enabled = false;

        CloseWindow();
    }

    private void OnEnterAnimationFinished(object sender, System.EventArgs e)
    {
        graphicRaycaster.enabled = true;
    }

    /// <summary>
    /// Returns the map to its root state and gives input back to that screen, the header and the
    /// options, undoing the switches made in OpenWindow.
    /// </summary>
    private void OnExitAnimationFinished(object sender, System.EventArgs e)
    {
        TransitionMap.Status rootState = TransitionManager.Instance.TransitionMap.RootState;

        TransitionManager.Instance.TransitionMap.StepTo(rootState);

        if (TransitionManager.Instance.TransitionMap.RootState == TransitionMap.Status.AreaSelect)
        {
            areaSelectGraphicRaycaster.enabled = true;
        }
        else if (TransitionManager.Instance.TransitionMap.RootState == TransitionMap.Status.StageSelect)
        {
            stageSelectGraphicRaycaster.enabled = true;
        }

        headerGraphicRaycaster.enabled = true;
        optionGraphicRaycaster.enabled = true;
    }

    /// <summary>
    /// Prepares the popup before the base opening. It picks the index to show: the current
    /// character, or after a sub-story the character whose sub-story was chosen. It then highlights
    /// only that icon, starts the arrow animations, sets prevCurrentIndex and SelectCharacterData,
    /// positions the scroll and redraws the info. Finally it turns off the area select, stage
    /// select, header and option raycasters so that only this popup takes input.
    /// </summary>
    protected override void OpenWindow()
    {
        // 現在選択しているキャラクターのインデックス取得
        int index = CharacterTable.GetIndex(ApplicationManager.Instance.UserData.CurrentCharacter.CharacterID);

        // サブストーリークリア時は選択したキャラクターのインデックスを取得
        if (TransitionManager.Instance.IsTransitionFromSubStory)
        {
            index = CharacterTable.GetIndex(ApplicationManager.Instance.SelectCharacterData.CharacterID);
        }
        // キャラクターアイコンの初期状態設定
        for (int i = 0; i < characterIconControllerList.Count; i++)
        {
            if (i != index)
            {
                characterIconControllerList[i].UnSelect();
            }
        }

        characterIconControllerList[index].Select();

        // 矢印アニメーション開始
        rightArrowAnimator.Play("Enter");
        leftArrowAnimator.Play("Enter");

        // Both branches rebuild SelectCharacterData from the chosen index. This must happen before
        // the position below, which reads SelectCharacterData.Index in the sub-story case.
        if (!TransitionManager.Instance.IsTransitionFromSubStory)
        {
            // 前回のキャラクターのインデックス設定
            prevCurrentIndex = CharacterTable.GetIndex(ApplicationManager.Instance.UserData.CurrentCharacter.CharacterID);

            // キャラクターデータ作成
            ApplicationManager.Instance.SelectCharacterData = new CharacterData(prevCurrentIndex);
        }
        else
        {
            // サブストーリークリア時の前回のキャラクターのインデックス設定
            prevCurrentIndex = CharacterTable.GetIndex(ApplicationManager.Instance.SelectCharacterData.CharacterID);

            // キャラクターデータ作成
            ApplicationManager.Instance.SelectCharacterData = new CharacterData(prevCurrentIndex);
        }

        // Stays at zero unless returning from a sub-story; each character takes 600 units of
        // scroll width.
        Vector2 position = Vector2.zero;

        // 現在選択しているキャラクターのIDを取得
        string characterID = ApplicationManager.Instance.UserData.CurrentCharacter.CharacterID;

        if (TransitionManager.Instance.IsTransitionFromSubStory)
        {
            // サブストーリークリア時は以前の位置情報を取得
            scrollFixedController.CurrentIndex = prevCurrentIndex;

            // The content moves left by 600 per character, so index 2 gives x = -1200.
            position.x = -600 * ApplicationManager.Instance.SelectCharacterData.Index;

            // サブストーリー クリア時はサブストーリーを選択したキャラクターのIDを取得
            characterID = ApplicationManager.Instance.SelectCharacterData.CharacterID;

            // Applies the same position again one frame later through Wait, in addition to the
            // immediate SetViewPosition below.
            StartCoroutine(Wait(position));
        }

        scrollFixedController.SetViewPosition(position);

        // 現在操作中のキャラクターのIDを設定
        SetCurrentCharacterID(characterID);

        // GraphicRaycaster切り替え
        areaSelectGraphicRaycaster.enabled = false;
        stageSelectGraphicRaycaster.enabled = false;
        headerGraphicRaycaster.enabled = false;
        optionGraphicRaycaster.enabled = false;

        base.OpenWindow();
    }

    /// <summary>
    /// Waits one frame, then sets the scroll view position.
    /// </summary>
    private System.Collections.IEnumerator Wait(Vector2 position)
    {
        yield return null;

        scrollFixedController.SetViewPosition(position);
    }

    /// <summary>
    /// Instantiates one Character prefab per table entry, places entry n at x = 600 * n under
    /// scrollParent, and hands it its ID.
    /// </summary>
    private void CreateScrollContent()
    {
        for (int index = 0; index < CharacterTable.GetLength(); index++)
        {
            // キャラクターアイテム初期化処理
            string characterID = CharacterTable.GetID(index);

            GameObject item = Instantiate(Resources.Load("Character")) as GameObject;

            item.transform.SetParent(scrollParent, false);

            ExtendTransform.SetPositionX(item.transform, 600 * index);

            // 生成したプレハブにキャラクター情報を渡して
            CharacterItemController characterItemController = item.GetComponent<CharacterItemController>();
            characterItemController.SetContent(characterID);

            characterItemControllerList.Add(characterItemController);
        }

        RectTransform rectTransform = scrollParent.GetComponent<RectTransform>();
        // The content width fits all items: 3 characters give 1800, matching items at 0, 600 and
        // 1200.
        rectTransform.sizeDelta = new Vector2(CharacterTable.GetLength() * 600, rectTransform.sizeDelta.y);
    }

    /// <summary>
    /// Instantiates one CharacterIcon prefab per table entry, placing the icons 100 units apart and
    /// centred on zero.
    /// </summary>
    private void CreateCharacterIcon()
    {
        int length = CharacterTable.GetLength();

        // キャラクターアイコン初期化処理
        for (int i = 0; i < length; i++)
        {
            string characterID = CharacterTable.GetID(i);

            GameObject item = Instantiate(Resources.Load("CharacterIcon")) as GameObject;

            item.transform.SetParent(iconParent, false);

            // The offset is half the total span to the left: with 3 icons it is -100, so the icons
            // sit at -100, 0 and 100.
            float offset = -50 * (length - 1);

            ExtendTransform.SetPositionX(item.transform, offset + 100 * i);

            CharacterIconController characterIconController = item.GetComponent<CharacterIconController>();

            characterIconController.SetContent(characterID);

            characterIconControllerList.Add(characterIconController);
        }
    }

    /// <summary>
    /// Handles the scroll settling on an index. It is skipped while input is off. Otherwise it
    /// moves the icon highlight on swipes and makes the new index the shown character, the
    /// SelectCharacterData and prevCurrentIndex.
    /// </summary>
    private void ScrollUpdated(object sender, ScrollFixedController.ScrollUpdatedEventArgs e)
    {
        if(!graphicRaycaster.enabled)
        {
            return;
        }

        // Only swipes move the highlight here; the arrow and icon handlers change it themselves.
        if (e.isSwipe && e.CurrentIndex != prevCurrentIndex)
        {
            characterIconControllerList[prevCurrentIndex].UnSelect();

            characterIconControllerList[e.CurrentIndex].Select();
        }

        currentCharacterID = CharacterTable.GetID(e.CurrentIndex);

        ApplicationManager.Instance.SelectCharacterData = new CharacterData(e.CurrentIndex);

        UpdateCharacterInfo();

        prevCurrentIndex = e.CurrentIndex;
    }

    /// <summary>
    /// Sets the shown character and redraws its info; OpenWindow uses this.
    /// </summary>
    private void SetCurrentCharacterID(string characterID)
    {
        currentCharacterID = characterID;

        UpdateCharacterInfo();
    }

    /// <summary>
    /// Redraws the panel for currentCharacterID. The real name sprite is used only when the
    /// character is unlocked, otherwise unknownName, and the image is resized to the sprite's
    /// native size. Cost, description and button states follow.
    /// </summary>
    private void UpdateCharacterInfo()
    {
        CharacterData characterData = ApplicationManager.Instance.UserData.CharacterDataList[currentCharacterID];

        characterName.sprite = characterData.IsUnLock ? characterNames[characterData.Index] : unknownName;

        characterName.SetNativeSize();

        // The cost is shown only for a character that is unlocked but not yet playable; locked and
        // already-playable characters hide it.
        if(characterData.IsUnLock)
        {
            if (characterData.IsPlayable)
            {
                releaseCostObject.SetActive(false);
            }
            else
            {
                releaseCostObject.SetActive(true);
            }
        }
        else
        {
            releaseCostObject.SetActive(false);
        }

        // The value is set even when its object is hidden.
        releaseCost.NowValue = CharacterTable.GetReleaseCost(characterData.Index);

        description.gameObject.SetActive(characterData.IsUnLock);

        description.text = characterData.Description;

        bool isRelased = false;

        // The sub-story button is enabled if any of sub-story indices 0 to 5 is released in the
        // user data, regardless of the shown character.
        for (int subStoryIndex = 0; subStoryIndex < 6; subStoryIndex++)
        {
            string scenarioID = SubStoryData.GetScenarioID(subStoryIndex);

            SubStoryData subStoryData = ApplicationManager.Instance.UserData.SubStoryDataList[scenarioID];
            if(subStoryData.IsRelased)
            {
                isRelased = true;
                break;
            }
        }

        subStoryButton.interactable = isRelased;

        // The release button is shown only for non-playable characters, and it can be pressed only
        // once they are unlocked.
        releaseButton.gameObject.SetActive(!characterData.IsPlayable);
        releaseButton.interactable = characterData.IsUnLock;
    }

    /// <summary>
    /// Plays the release animation on each infinite-scroll item whose CharacterIndex matches the
    /// shown character.
    /// </summary>
    private void PlayReleaseAnimation()
    {
        int index = CharacterTable.GetIndex(currentCharacterID);

        for (int i = 0; i < infiniteScroll.CharacterItemControllerList.Count; i++)
        {
            if (index == infiniteScroll.CharacterItemControllerList[i].CharacterIndex)
            {
                infiniteScroll.CharacterItemControllerList[i].PlayAnimationRelease();
            }
        }
    }

    /// <summary>
    /// Select and UnSelect find items by the player's current character, not the shown one, so
    /// callers must order them around the change of CurrentCharacter.
    /// </summary>
    private void Select()
    {
        int index = CharacterTable.GetIndex(ApplicationManager.Instance.UserData.CurrentCharacter.CharacterID);

        for (int i = 0; i < infiniteScroll.CharacterItemControllerList.Count; i++)
        {
            if (index == infiniteScroll.CharacterItemControllerList[i].CharacterIndex)
            {
                infiniteScroll.CharacterItemControllerList[i].Select();
            }
        }
    }

    private void UnSelect()
    {
        int index = CharacterTable.GetIndex(ApplicationManager.Instance.UserData.CurrentCharacter.CharacterID);

        for (int i = 0; i < infiniteScroll.CharacterItemControllerList.Count; i++)
        {
            if (index == infiniteScroll.CharacterItemControllerList[i].CharacterIndex)
            {
                infiniteScroll.CharacterItemControllerList[i].UnSelect();
            }
        }
    }

    /// <summary>
    /// Reacts to map state changes. Entering CharacterSelect opens or resumes the popup and
    /// disables multi-touch. The child popup states pause animations and block input. Release
    /// spends the coins and plays the animation. Any other state re-enables multi-touch.
    /// </summary>
    private void StateChanged(object sender, System.EventArgs e)
    {
        TransitionMap transitionMap = TransitionManager.Instance.TransitionMap;

        if (transitionMap.State == TransitionMap.Status.CharacterSelect)
        {
            // In Phase Inner the window is opened and the infinite scroll positioned; in Phase
            // Idle only input is restored.
            if (Phase == Phases.Inner)
            {
                OpenWindow();

                // 無限スクロールの位置設定
                int index = CharacterTable.GetIndex(ApplicationManager.Instance.UserData.CurrentCharacter.CharacterID);

                // Each item spans 600, with a further -300: index 2 gives x = -1500.
                ExtendTransform.SetPositionX(infiniteScroll.transform, index * -600 - 300);
            }
            else if(Phase == Phases.Idle)
            {
                graphicRaycaster.enabled = true;
            }

            // Coming back from a release refreshes the panel, so the newly playable character
            // hides its cost and release button.
            if (transitionMap.PrevState == TransitionMap.Status.Release)
            {
                UpdateCharacterInfo();
            }

            // アニメーションを再生する
            PauseAnimation(false);

            Input.multiTouchEnabled = false;
        }
        else if (transitionMap.State == TransitionMap.Status.CoinShortage
            || transitionMap.State == TransitionMap.Status.ConfirmRelease
            || transitionMap.State == TransitionMap.Status.SubStory)
        {
            graphicRaycaster.enabled = false;

            PauseAnimation(true);

            Input.multiTouchEnabled = true;
        }
        else if (transitionMap.State == TransitionMap.Status.Release)
        {
            // Marks the shown character playable and then subtracts its release cost from the
            // coins. The affordability check was made earlier in OnClickReleaseButton.
            ApplicationManager.Instance.UserData.CharacterDataList[currentCharacterID].IsPlayable = true;

            // コスト消費
            int cost = CharacterTable.GetReleaseCost(ApplicationManager.Instance.UserData.CharacterDataList[currentCharacterID].Index);

            ApplicationManager.Instance.UserData.SubtractCoin(cost);

            PlayReleaseAnimation();

            // アニメーションを再生する
            PauseAnimation(false);
        }else
        {
            Input.multiTouchEnabled = true;
        }
    }

    /// <summary>
    /// Passing true freezes the arrow and icon animators at speed 0; false resumes them at speed 1.
    /// </summary>
    private void PauseAnimation(bool enable)
    {
        float speed = enable ? 0f : 1f;

        rightArrowAnimator.speed = speed;
        leftArrowAnimator.speed = speed;

        for (int i = 0; i < characterIconControllerList.Count; i++)
        {
            characterIconControllerList[i].BaseAnimator.speed = speed;
        }
    }
}
