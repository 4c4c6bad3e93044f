using UnityEngine;

/// <summary>
/// Debug-build helper made at start by ServiceManager. In a debug build it tells, once, what is
/// being run and where the save data goes; in a release build it does nothing.
/// </summary>
public class DebugManager : SingletonMonoBehaviour<DebugManager>
{
	private void Start()
	{
#if DEBUG
		Debug.Log("Debug build " + Application.version + ", save data in " + Application.persistentDataPath);
#endif
	}
}
