/*
 * Shows a popup announcing a newly unlocked character and closes it after its light animations.
 * Open picks the character from the current area, and EnterAnimationFinished starts Sequence. A
 * screen tap can close the popup early once Sequence has allowed skipping, and on exit the map
 * steps to AreaSelect.
 */
using UnityEngine;
using System.Collections;

public class CharacterUnlockController : SSPopupController
{
    [SerializeField]
    private SwitchSpriteController characterSprite;

    [SerializeField]
    private CustomButton screenButton;

    private CharacterData unlockCharacterData;

    private Coroutine sequence;

    private bool isEnableSkip;

    [SerializeField]
    private Animator[] lightAnimator = new Animator[2];

    private void Start()
    {
        base.Start();

        screenButton.onClick.AddListener(OnClickScreenButton);
    }

    private void OnDestroy()
    {
        screenButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Area 1 unlocks CharacterData(1) and area 3 unlocks CharacterData(2); other area IDs leave
    /// unlockCharacterData as it was. The sprite slot is the character's Index minus one.
    /// </summary>
    public void Open()
    {
        if (StageManager.Instance.AreaID == 1)
        {
            unlockCharacterData = new CharacterData(1);
        }
        else if (StageManager.Instance.AreaID == 3)
        {
            unlockCharacterData = new CharacterData(2);
        }

        characterSprite.Set(unlockCharacterData.Index - 1);

        Content.text = string.Format(PopupWordTable.GetWord("Unlock"), unlockCharacterData.Name);

        OpenWindow();
    }

    /// <summary>
    /// Taps do nothing until Sequence sets isEnableSkip two seconds in. After that, a tap stops
    /// Sequence and closes at once.
    /// </summary>
    private void OnClickScreenButton()
    {
        if(isEnableSkip)
        {
            StopCoroutine(sequence);

            sequence = null;

            screenButton.gameObject.SetActive(false);

            CloseWindow();
        }
    }

    protected override void EnterAnimationFinished()
    {
        base.EnterAnimationFinished();

        sequence = StartCoroutine(Sequence());
    }

    /// <summary>
    /// Loops both lights, waits a frame and then two seconds, and allows skipping. It then waits on
    /// each light animator in turn before closing.
    /// </summary>
    private IEnumerator Sequence()
    {
        lightAnimator[0].Play("Loop");
        lightAnimator[1].Play("Loop");

        yield return null;

        yield return new WaitForSeconds(2.0f);

        isEnableSkip = true;

        yield return new WaitForAnimation(lightAnimator[0], 0);

        yield return new WaitForAnimation(lightAnimator[1], 0);

        CloseWindow();

        screenButton.gameObject.SetActive(false);

        sequence = null;
    }

    protected override void ExitAnimationFinished()
    {
        base.ExitAnimationFinished();

        TransitionManager.Instance.TransitionMap.StepTo(TransitionMap.Status.AreaSelect);
    }
}
