using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial
/// Shows the page of a tutorial; the tap of the next button closes the window.
/// </summary>
public class TutorialController : MonoBehaviour {
	/// <summary>Page image</summary>
	[SerializeField]
	private SwitchSpriteController pageSprite;

	/// <summary>Page text</summary>
	[SerializeField]
	private Text pageText;

	/// <summary>Next button</summary>
	[SerializeField]
	private CustomButton nextButton;

	/// <summary>Whether it has been closed</summary>
	private bool isClosed = false;

	/// <summary>
	/// Opens
	/// </summary>
	public void Open(int tutorialID) {
		pageSprite.Set(tutorialID);
		pageText.text = "Tutorial " + tutorialID;
		nextButton.onClick.AddListener(() => isClosed = true);
	}

	/// <summary>
	/// Waits until it is closed (the window is destroyed after)
	/// </summary>
	public IEnumerator Sequence() {
		yield return new WaitUntil(() => isClosed);
		Destroy(gameObject);
	}
}
