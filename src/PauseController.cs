using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ポーズ
/// Stops the stage and the BGM while open; resume goes back to the stage, retire asks ConfirmRetire.
/// </summary>
public class PauseController : MonoBehaviour {
	/// <summary>ポーズウィンドウ</summary>
	[SerializeField]
	private GameObject window;

	/// <summary>レイキャスト (ConfirmRetire turns it off on retire)</summary>
	[SerializeField]
	private GraphicRaycaster graphicRaycaster;

	/// <summary>再開ボタン</summary>
	[SerializeField]
	private CustomButton resumeButton;

	/// <summary>リタイアボタン</summary>
	[SerializeField]
	private CustomButton retireButton;

	/// <summary>リタイア確認</summary>
	[SerializeField]
	private ConfirmRetire confirmRetire;

	/// <summary>
	/// 初期処理
	/// </summary>
	private void Start() {
		window.SetActive(false);
		resumeButton.onClick.AddListener(OnClickResumeButton);
		retireButton.onClick.AddListener(OnClickRetireButton);
	}

	/// <summary>
	/// 開く
	/// </summary>
	public void Open() {
		SingletonMonoBehaviour<StageObjectManager>.Instance.IsPause = true;
		SingletonMonoBehaviour<SoundManager>.Instance.PauseBGM();
		window.SetActive(true);
		graphicRaycaster.enabled = true;
	}

	/// <summary>
	/// 再開ボタンクリック
	/// </summary>
	private void OnClickResumeButton() {
		window.SetActive(false);
		SingletonMonoBehaviour<SoundManager>.Instance.ResumeBGM();
		SingletonMonoBehaviour<StageObjectManager>.Instance.IsPause = false;
	}

	/// <summary>
	/// リタイアボタンクリック
	/// </summary>
	private void OnClickRetireButton() {
		confirmRetire.Open();
	}
}
