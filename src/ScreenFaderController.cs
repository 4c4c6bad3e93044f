using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Starts fades on a ScreenFader and tells the listeners when each has ended.
/// </summary>
public class ScreenFaderController : MonoBehaviour
{
	/// <summary>
	/// The fader this drives.
	/// </summary>
	[SerializeField] private ScreenFader screenFader;

	public event EventHandler FadeInFinished;
	public event EventHandler FadeOutFinished;

	public ScreenFader ScreenFader
	{
		get { return screenFader; }
	}

	public void StartFade(ScreenFader.Type type, Color color, float duration)
	{
		screenFader.StartFade(type, color, duration);
		StartCoroutine(WaitFade(type));
	}

	private IEnumerator WaitFade(ScreenFader.Type type)
	{
		yield return new WaitUntil(() => screenFader.Time <= 0f);

		EventHandler finished = type == ScreenFader.Type.FadeIn ? FadeInFinished : FadeOutFinished;
		if (finished != null)
		{
			finished(this, EventArgs.Empty);
		}
	}
}
