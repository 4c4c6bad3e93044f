using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the background music and the sound effects, honouring the player's mute settings.
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
	private AudioSource bgmSource;
	private AudioSource seSource;
	private Coroutine fade;

	protected override void Awake()
	{
		base.Awake();

		bgmSource = gameObject.AddComponent<AudioSource>();
		bgmSource.loop = true;
		seSource = gameObject.AddComponent<AudioSource>();
	}

	private void Update()
	{
		// Follows the options menu at once.
		UserData userData = ApplicationManager.Instance.UserData;
		bgmSource.mute = userData.IsMuteBGM;
		seSource.mute = userData.IsMuteSE;
	}

	/// <summary>
	/// Starts a piece of music from the beginning at full volume, looping.
	/// </summary>
	public void PlayBGM(AudioClip clip)
	{
		StopFade();
		bgmSource.clip = clip;
		bgmSource.volume = 1f;
		bgmSource.Play();
	}

	public void PlaySE(AudioClip clip)
	{
		seSource.PlayOneShot(clip);
	}

	/// <summary>
	/// Stops the sound effects still playing.
	/// </summary>
	public void DestroySE()
	{
		seSource.Stop();
	}

	public void PauseBGM()
	{
		bgmSource.Pause();
	}

	public void ResumeBGM()
	{
		bgmSource.UnPause();
	}

	/// <summary>
	/// After delay seconds, brings the music up to full volume over time seconds.
	/// </summary>
	public void FadeInBGM(float time, float delay)
	{
		StopFade();
		fade = StartCoroutine(Fade(time, delay, 1f, false));
	}

	/// <summary>
	/// After delay seconds, takes the music down to silence over time seconds; isStop then stops it,
	/// otherwise it keeps playing silently for a later FadeInBGM.
	/// </summary>
	public void FadeOutBGM(float time, float delay, bool isStop)
	{
		StopFade();
		fade = StartCoroutine(Fade(time, delay, 0f, isStop));
	}

	private void StopFade()
	{
		if (fade != null)
		{
			StopCoroutine(fade);
			fade = null;
		}
	}

	private IEnumerator Fade(float time, float delay, float to, bool isStop)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}

		float from = bgmSource.volume;
		for (float t = 0f; t < time; t += Time.deltaTime)
		{
			bgmSource.volume = Mathf.Lerp(from, to, t / time);
			yield return null;
		}
		bgmSource.volume = to;

		if (isStop)
		{
			bgmSource.Stop();
		}
		fade = null;
	}
}
