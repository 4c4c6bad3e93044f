using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// One character card of the character select scroll: name, a lock while the character is not playable,
/// a mark on the character in use, and the release animation.
/// </summary>
public class CharacterItemController : MonoBehaviour
{
    /// <summary>
    /// Character name.
    /// </summary>
    [SerializeField]
    private Text nameText;

    /// <summary>
    /// Shown while the character is not playable.
    /// </summary>
    [SerializeField]
    private GameObject lockObject;

    /// <summary>
    /// Shown on the card of the character in use.
    /// </summary>
    [SerializeField]
    private GameObject selectedObject;

    /// <summary>
    /// Plays "Release" when the character is released; its end returns the map to the character select.
    /// </summary>
    [SerializeField]
    private Animator animator;

    private int characterIndex;

    public int CharacterIndex
    {
        get { return characterIndex; }
    }

    public void SetContent(string characterID)
    {
        characterIndex = CharacterTable.GetIndex(characterID);

        UserData userData = ApplicationManager.Instance.UserData;

        CharacterData characterData = userData.CharacterDataList[characterID];

        nameText.text = characterData.IsUnLock ? characterData.Name : string.Empty;

        lockObject.SetActive(!characterData.IsPlayable);

        selectedObject.SetActive(userData.CurrentCharacter.CharacterID == characterID);
    }

    public void Select()
    {
        selectedObject.SetActive(true);
    }

    public void UnSelect()
    {
        selectedObject.SetActive(false);
    }

    public void PlayAnimationRelease()
    {
        StartCoroutine(PlayRelease());
    }

    private IEnumerator PlayRelease()
    {
        animator.Play("Release");

        // A frame passes so the animator has entered the state before the wait reads it.
        yield return null;

        yield return new WaitForAnimation(animator, 0);

        lockObject.SetActive(false);

        TransitionManager.Instance.TransitionMap.StepTo(TransitionMap.Status.CharacterSelect);
    }
}
