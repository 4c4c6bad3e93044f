using UnityEngine;

/// <summary>
/// Character select button in the header
/// </summary>
public class CharacterSelectButtonController : MonoBehaviour
{
    /// <summary>Character select button</summary>
    [SerializeField]
    private CustomButton button;

    private void Start()
    {
        button.onClick.AddListener(Open);
    }

    /// <summary>
    /// Opens character select (closing it returns to the current state)
    /// </summary>
    public void Open()
    {
        TransitionMap transitionMap = TransitionManager.Instance.TransitionMap;

        transitionMap.RootState = transitionMap.State;
        transitionMap.StepTo(TransitionMap.Status.CharacterSelect);
    }
}
