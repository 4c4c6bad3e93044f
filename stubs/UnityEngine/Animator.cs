// Stand-in of the Unity engine: Animator (named states of a fixed 0.5 s clip, parameters) and AnimatorStateInfo.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The state a layer is in: its hashes and how far it has played (1 = one clip length).</summary>
	public struct AnimatorStateInfo
	{
		internal int m_Hash;
		internal float m_NormalizedTime;
		internal float m_Length;
		internal float m_Speed;

		public int fullPathHash { get { return m_Hash; } }
		public int shortNameHash { get { return m_Hash; } }
		public float normalizedTime { get { return m_NormalizedTime; } }
	}

	/// <summary>
	/// Plays named states: Play enters a state, whose normalizedTime then grows by deltaTime * speed / 0.5 each frame
	/// while the Animator is active and enabled (every clip is 0.5 s long).
	/// </summary>
	public class Animator : Behaviour
	{
		/// <summary>The length of every clip, in seconds.</summary>
		public const float ClipLength = 0.5f;

		private static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();

		[SerializeField] private float m_Speed = 1f;
		private int m_StateHash;
		private float m_NormalizedTime;
		private bool m_HasState;
		private Dictionary<int, float> m_Floats = new Dictionary<int, float>();
		private Dictionary<int, int> m_Ints = new Dictionary<int, int>();
		private Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
		// Whose state this is (a copy made by Instantiate starts afresh) and the frame of the last update.
		private int m_OwnerId;
		private int m_LastUpdateFrame = -1;

		public float speed { get { return m_Speed; } set { m_Speed = value; } }
		public bool keepAnimatorControllerStateOnDisable { get; set; }

		/// <summary>The name of the current state (null before any Play), for debugging.</summary>
		public string currentStateName
		{
			get
			{
				if (!m_HasState) return null;
				string n;
				return s_Names.TryGetValue(m_StateHash, out n) ? n : m_StateHash.ToString();
			}
		}

		/// <summary>FNV-1a of the UTF-16 code units: the same number for the same name in every run.</summary>
		public static int StringToHash(string name)
		{
			unchecked
			{
				uint h = 2166136261;
				foreach (char c in name ?? string.Empty)
				{
					h ^= c;
					h *= 16777619;
				}
				int hash = (int)h;
				if (name != null)
				{
					lock (s_Names) s_Names[hash] = name;
				}
				return hash;
			}
		}

		public void Play(string stateName) { Play(StringToHash(stateName), -1, float.NegativeInfinity); }
		public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }

		/// <summary>
		/// Enters the state at normalizedTime. Without a time (negative infinity, the default) a new state starts at 0 and
		/// the state already playing goes on, as in Unity. The layer is ignored (one layer).
		/// </summary>
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			EnsureFresh();
			bool same = m_HasState && m_StateHash == stateNameHash;
			m_StateHash = stateNameHash;
			m_HasState = true;
			if (!float.IsNegativeInfinity(normalizedTime)) m_NormalizedTime = normalizedTime;
			else if (!same) m_NormalizedTime = 0f;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			EnsureFresh();
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_Hash = m_HasState ? m_StateHash : 0;
			info.m_NormalizedTime = m_NormalizedTime;
			info.m_Length = ClipLength;
			info.m_Speed = m_Speed;
			return info;
		}

		/// <summary>Advances the current state by deltaTime seconds at the Animator's speed.</summary>
		public void Update(float deltaTime)
		{
			if (m_HasState) m_NormalizedTime += deltaTime * m_Speed / ClipLength;
		}

		protected internal override void EngineUpdate()
		{
			base.EngineUpdate();
			EnsureFresh();
			Update(Time.deltaTime);
			m_LastUpdateFrame = Time.frameCount;
		}

		/// <summary>Back to no state, parameters cleared.</summary>
		public void Rebind()
		{
			m_HasState = false;
			m_StateHash = 0;
			m_NormalizedTime = 0f;
			m_Floats = new Dictionary<int, float>();
			m_Ints = new Dictionary<int, int>();
			m_Bools = new Dictionary<int, bool>();
		}

		/// <summary>
		/// As Unity does, a copy made by Instantiate starts without state, and an Animator that was disabled or inactive
		/// (it missed a frame's update) starts again, unless keepAnimatorControllerStateOnDisable is set.
		/// </summary>
		private void EnsureFresh()
		{
			if (m_OwnerId != GetInstanceID())
			{
				m_OwnerId = GetInstanceID();
				m_LastUpdateFrame = -1;
				Rebind();
			}
			else if (m_LastUpdateFrame >= 0 && Time.frameCount - m_LastUpdateFrame > 1)
			{
				m_LastUpdateFrame = -1;
				if (!keepAnimatorControllerStateOnDisable) Rebind();
			}
		}

		public override string ToString()
		{
			return base.ToString() + " state=" + (currentStateName ?? "none") + " t=" + m_NormalizedTime.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
