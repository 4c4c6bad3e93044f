using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen cover on the object's Image: fades in (cover to clear) or out (clear to cover) over
/// a duration. Time counts the fade's remaining seconds down to zero.
/// </summary>
public class ScreenFader : MonoBehaviour
{
	public enum Type
	{
		FadeIn,
		FadeOut,
	}

	/// <summary>
	/// While set, the fader does not fade in by itself at start; the scene script starts it.
	/// </summary>
	[SerializeField] private bool disable;
	/// <summary>
	/// Length of the fade-in at start.
	/// </summary>
	[SerializeField] private float startDuration = 0.5f;

	private Image image;
	private Type type;
	private Color color;
	private float duration;

	public bool Disable
	{
		set { disable = value; }
	}

	/// <summary>
	/// Seconds left of the current fade; zero or less once it has ended.
	/// </summary>
	public float Time { get; private set; }

	private void Awake()
	{
		image = GetComponent<Image>();
	}

	private void Start()
	{
		if (!disable)
		{
			StartFade(Type.FadeIn, Color.black, startDuration);
		}
	}

	public void StartFade(Type type, Color color, float duration)
	{
		this.type = type;
		this.color = color;
		this.duration = duration;
		Time = duration;
		image.enabled = true;
		Apply();
	}

	private void Update()
	{
		if (Time <= 0f)
		{
			return;
		}
		Time -= UnityEngine.Time.deltaTime;
		Apply();

		// A finished fade-in leaves nothing covering the screen.
		if (Time <= 0f && type == Type.FadeIn)
		{
			image.enabled = false;
		}
	}

	private void Apply()
	{
		float progress = duration > 0f ? Mathf.Clamp01(1f - Time / duration) : 1f;
		Color c = color;
		c.a = type == Type.FadeIn ? 1f - progress : progress;
		image.color = c;
	}
}
