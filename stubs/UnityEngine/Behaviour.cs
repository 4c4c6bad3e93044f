// Stand-in of the Unity engine: UnityEngine.Behaviour (enabled flag; per-frame hook for the engine's own behaviours).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		/// <summary>OnEnable has run and OnDisable not since (active in hierarchy and enabled, as the engine last saw it).</summary>
		internal bool m_IsEnabledState;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				Engine.Refresh(this);
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && (object)m_GameObject != null && m_GameObject.activeInHierarchy; } }

		/// <summary>Called once a frame (after Update and the coroutines, before LateUpdate) while active and enabled.</summary>
		protected internal virtual void EngineUpdate() { }
	}
}
