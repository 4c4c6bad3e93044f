using UnityEngine;

/// <summary>
/// Singleton component whose shown role is to touch the Instance of a fixed list of managers at
/// startup.
/// </summary>
public class ServiceManager : SingletonMonoBehaviour<ServiceManager> {

    /// <summary>
    /// Unity calls this static method once, before the first scene loads, so every listed Instance
    /// is accessed before any scene object's Awake runs.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void RuntimeInitialize() {

        // The locals are never read; each line exists only for its Instance access, made in this
        // top-to-bottom order, starting with ServiceManager itself.
        var sm = ServiceManager.Instance;

        // Application
        var am = ApplicationManager.Instance;

        // Transition
        var tm = TransitionManager.Instance;

        // Sound
        var sound = SoundManager.Instance;

        // Stage
        var stm = StageManager.Instance;

        // StageObject
        var som = StageObjectManager.Instance;

        // OperationBlock
        var obm = OperationBlockManager.Instance;

        // Player
        var pm = PlayerManager.Instance;

        // Robot
        var rm = RobotManager.Instance;

        // RobotGenerator
        var gm = RobotGeneratorManager.Instance;

        // Enemy
        var em = EnemyManager.Instance;

        // EnemyGenerator
        var egm = EnemyGeneratorManager.Instance;

        // Fire
        var fm = FireManager.Instance;

        // Input
        var input = TouchManager.Instance;

        // Debug
        var dm = DebugManager.Instance;
    }
}
