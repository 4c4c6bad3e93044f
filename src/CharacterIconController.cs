using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One character icon under the character select scroll: a button that jumps to its card, framed while
/// its card is in view.
/// </summary>
public class CharacterIconController : MonoBehaviour
{
    /// <summary>
    /// The icon's own animation; the pop-up stops it while another pop-up is above.
    /// </summary>
    [SerializeField]
    private Animator baseAnimator;

    /// <summary>
    /// Tapped to jump to this character.
    /// </summary>
    [SerializeField]
    private CustomButton button;

    /// <summary>
    /// Character name, empty while the character is locked.
    /// </summary>
    [SerializeField]
    private Text nameText;

    /// <summary>
    /// Shown while this character's card is in view.
    /// </summary>
    [SerializeField]
    private GameObject selectedFrame;

    public Animator BaseAnimator
    {
        get { return baseAnimator; }
    }

    public CustomButton Button
    {
        get { return button; }
    }

    public void SetContent(string characterID)
    {
        CharacterData characterData = ApplicationManager.Instance.UserData.CharacterDataList[characterID];

        nameText.text = characterData.IsUnLock ? characterData.Name : string.Empty;
    }

    public void Select()
    {
        selectedFrame.SetActive(true);

        baseAnimator.Play("Select");
    }

    public void UnSelect()
    {
        selectedFrame.SetActive(false);

        baseAnimator.Play("Idle");
    }
}
