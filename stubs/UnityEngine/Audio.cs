// Stand-in of the Unity engine: AudioClip (a named length) and AudioSource (play state and time, no sound output).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A sound asset without samples; `new AudioClip("x")` is a blank placeholder one second long.</summary>
	public class AudioClip : Object
	{
		private readonly float m_Length;

		public AudioClip(string name) : this(name, 1f) { }

		public AudioClip(string name, float length)
		{
			this.name = name;
			m_Length = length;
		}

		public float length { get { return m_Length; } }
	}

	/// <summary>
	/// Plays clips in simulated time: Play starts the clip (isPlaying) until Stop, Pause or, for a non-looping clip, its
	/// end; `time` advances by deltaTime * pitch each frame while the source is active and enabled. One-shots run beside it.
	/// </summary>
	public class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip m_Clip;
		[SerializeField] private float m_Volume = 1f;
		[SerializeField] private float m_Pitch = 1f;
		[SerializeField] private bool m_Loop;
		[SerializeField] private bool m_Mute;

		private bool m_Playing;
		private bool m_Paused;
		private float m_Time;
		private float m_Delay;
		private readonly List<float> m_OneShotsLeft = new List<float>();

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool mute { get { return m_Mute; } set { m_Mute = value; } }

		/// <summary>The clip or a one-shot is playing (not paused).</summary>
		public bool isPlaying { get { return (m_Playing && !m_Paused) || m_OneShotsLeft.Count > 0; } }

		public void Play()
		{
			if (m_Clip == null) return;
			m_Playing = true;
			m_Paused = false;
			m_Time = 0f;
			m_Delay = 0f;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_Time = 0f;
			m_OneShotsLeft.Clear();
		}

		public void Pause() { if (m_Playing) m_Paused = true; }

		public void UnPause() { m_Paused = false; }

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			m_OneShotsLeft.Add(clip.length);
		}

		protected internal override void EngineUpdate()
		{
			base.EngineUpdate();
			float dt = Time.deltaTime * Mathf.Abs(m_Pitch);
			for (int i = m_OneShotsLeft.Count - 1; i >= 0; i--)
			{
				m_OneShotsLeft[i] -= dt;
				if (m_OneShotsLeft[i] <= 0f) m_OneShotsLeft.RemoveAt(i);
			}
			if (!m_Playing || m_Paused) return;
			if (m_Delay > 0f)
			{
				m_Delay -= Time.deltaTime;
				return;
			}
			if (m_Clip == null)
			{
				Stop();
				return;
			}
			m_Time += dt;
			if (m_Time >= m_Clip.length)
			{
				if (m_Loop && m_Clip.length > 0f) m_Time %= m_Clip.length;
				else { m_Playing = false; m_Time = 0f; }
			}
		}
	}
}
