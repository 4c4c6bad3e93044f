using UnityEngine;

/// <summary>
/// Base of the shared managers and tables. Instance finds the one component of T, or makes a
/// GameObject named after T holding it that survives scene loads. While the application quits it
/// gives null rather than making the object again.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	/// <summary>Set when the application quits: Instance gives null from then on.</summary>
	private static bool isQuitting;

	public static T Instance
	{
		get
		{
			// Unity sends OnDestroy to everything on quit; a read from there must not resurrect
			// the manager.
			if (isQuitting)
			{
				return null;
			}

			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));

				if (instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					instance = go.AddComponent<T>();
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// Registers the instance before the subclass's own Awake work, so reads of Instance made
	/// while it wakes find this one.
	/// </summary>
	protected virtual void Awake()
	{
		if (instance == null)
		{
			instance = this as T;
		}
	}

	/// <summary>
	/// Unity sends OnApplicationQuit before it destroys everything.
	/// </summary>
	protected virtual void OnApplicationQuit()
	{
		isQuitting = true;
	}
}
