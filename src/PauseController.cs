using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pause
/// Stops the stage and the BGM while open; resume goes back to the stage, retire asks ConfirmRetire.
/// </summary>
public class PauseController : MonoBehaviour {
	/// <summary>Pause window</summary>
	[SerializeField]
	private GameObject window;

	/// <summary>Raycaster (ConfirmRetire turns it off on retire)</summary>
	[SerializeField]
	private GraphicRaycaster graphicRaycaster;

	/// <summary>Resume button</summary>
	[SerializeField]
	private CustomButton resumeButton;

	/// <summary>Retire button</summary>
	[SerializeField]
	private CustomButton retireButton;

	/// <summary>Retire confirmation</summary>
	[SerializeField]
	private ConfirmRetire confirmRetire;

	/// <summary>
	/// Initial setup
	/// </summary>
	private void Start() {
		window.SetActive(false);
		resumeButton.onClick.AddListener(OnClickResumeButton);
		retireButton.onClick.AddListener(OnClickRetireButton);
	}

	/// <summary>
	/// Opens the pause
	/// </summary>
	public void Open() {
		SingletonMonoBehaviour<StageObjectManager>.Instance.IsPause = true;
		SingletonMonoBehaviour<SoundManager>.Instance.PauseBGM();
		window.SetActive(true);
		graphicRaycaster.enabled = true;
	}

	/// <summary>
	/// Resume button click
	/// </summary>
	private void OnClickResumeButton() {
		window.SetActive(false);
		SingletonMonoBehaviour<SoundManager>.Instance.ResumeBGM();
		SingletonMonoBehaviour<StageObjectManager>.Instance.IsPause = false;
	}

	/// <summary>
	/// Retire button click
	/// </summary>
	private void OnClickRetireButton() {
		confirmRetire.Open();
	}
}
