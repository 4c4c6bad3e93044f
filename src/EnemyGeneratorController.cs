using UnityEngine;

/// <summary>
/// Enemy generator (makes an enemy at a fixed interval; at most max of them are out at once)
/// </summary>
public class EnemyGeneratorController : MonoBehaviour {
	/// <summary>Type of enemy to make</summary>
	private CharacterBaseController.Type type = CharacterBaseController.Type.Floating;

	/// <summary>Interval between enemies (seconds)</summary>
	private float interval = 5f;

	/// <summary>Maximum number out at once</summary>
	private int max = 1;

	/// <summary>Number of enemies out</summary>
	private int count = 0;

	/// <summary>Elapsed time</summary>
	private float time = 0f;

	/// <summary>
	/// Setup
	/// </summary>
	public void Setup(CharacterBaseController.Type type, float interval, int max) {
		this.type = type;
		this.interval = interval;
		this.max = max;
	}

	/// <summary>
	/// Update
	/// </summary>
	private void Update() {
		if (SingletonMonoBehaviour<StageObjectManager>.Instance.IsPause || SingletonMonoBehaviour<StageObjectManager>.Instance.IsTimeStop || count >= max) {
			return;
		}

		time += Time.deltaTime;
		if (time >= interval) {
			time = 0f;
			count++;
			SingletonMonoBehaviour<EnemyManager>.Instance.Create(type, transform.localPosition, this);
		}
	}

	/// <summary>
	/// Called when an enemy it made is defeated
	/// </summary>
	public void Delete() {
		count--;
	}
}
