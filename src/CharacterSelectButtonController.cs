using UnityEngine;

/// <summary>
/// ヘッダーのキャラ選択ボタン
/// </summary>
public class CharacterSelectButtonController : MonoBehaviour
{
    /// <summary>キャラ選択ボタン</summary>
    [SerializeField]
    private CustomButton button;

    private void Start()
    {
        button.onClick.AddListener(Open);
    }

    /// <summary>
    /// キャラ選択を開く（閉じると今のステートに戻る）
    /// </summary>
    public void Open()
    {
        TransitionMap transitionMap = TransitionManager.Instance.TransitionMap;

        transitionMap.RootState = transitionMap.State;
        transitionMap.StepTo(TransitionMap.Status.CharacterSelect);
    }
}
