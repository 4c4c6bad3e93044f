// Stand-in for the game's in-stage prefab assets (enemies, items, robot, shuriken, fire, effects), built in code.
using UnityEngine;

public static class StageObjectPrefabs
{
	public static void Register()
	{
		EngineHost.RegisterPrefab("Enemy/WalkingEnemy", () => Enemy<WalkingEnemyController>("WalkingEnemy"));
		EngineHost.RegisterPrefab("Enemy/FloatingEnemy", () => Enemy<FloatingEnemyController>("FloatingEnemy"));
		EngineHost.RegisterPrefab("Enemy/SnapEnemy", () => Enemy<SnapEnemyController>("SnapEnemy"));
		EngineHost.RegisterPrefab("Enemy/BoringEnemy", () => Enemy<BoringEnemyController>("BoringEnemy"));
		EngineHost.RegisterPrefab("Enemy/DestructionEnemy", () => Enemy<WalkingEnemyController>("DestructionEnemy"));
		EngineHost.RegisterPrefab("Robot", () => Character<RobotController>("Robot").gameObject);
		EngineHost.RegisterPrefab("Item", Item);
		EngineHost.RegisterPrefab("Shuriken", Shuriken);
		EngineHost.RegisterPrefab("Fire", () => Collider("Fire", 36f).gameObject);
		EngineHost.RegisterPrefab("Effect/Disappearance", () => SceneKit.Obj("Disappearance"));
	}

	/// <summary>A stage character: its transform at the feet, a one-cell box half a cell above, an Animator, a SpriteRenderer (warp fades), the controller.</summary>
	private static T Character<T>(string name) where T : Component
	{
		BoundCollision bound = Collider(name, 36f);
		SceneKit.Animator(bound.gameObject);
		bound.gameObject.AddComponent<SpriteRenderer>();
		return bound.gameObject.AddComponent<T>();
	}

	private static GameObject Enemy<T>(string name) where T : Component
	{
		T enemy = Character<T>(name);
		SceneKit.Set(enemy, "seCrush", new AudioClip("SE_Crush"));
		return enemy.gameObject;
	}

	private static GameObject Item()
	{
		ItemController item = Character<ItemController>("Item");
		foreach (string se in new[] { "seCrush", "seItemGet", "seCoin", "seScoreUp", "seBarrier", "seLifeUp" })
		{
			SceneKit.Set(item, se, new AudioClip(se));
		}
		GameObject effect = Resources.Load("Effect/Disappearance") as GameObject;
		foreach (string field in new[] { "itemGetEffect", "secretItemGetEffect", "destroyEffect" })
		{
			SceneKit.Set(item, field, effect);
		}
		return item.gameObject;
	}

	/// <summary>An object with a one-cell SimpleBoxCollider2D raised by offsetY (36 for the feet, as the player's), and the BoundCollision reading it.</summary>
	private static BoundCollision Collider(string name, float offsetY)
	{
		GameObject go = SceneKit.Obj(name);
		SimpleBoxCollider2D box = go.AddComponent<SimpleBoxCollider2D>();
		box.Size = new Vector2(72f, 72f);
		box.Offset = new Vector2(0f, offsetY);
		BoundCollision bound = go.AddComponent<BoundCollision>();
		SceneKit.Set(bound, "simpleBoxCollider", box);
		return bound;
	}

	/// <summary>The shuriken: spawned 38 above the player's feet, so its box lowered by 2 covers the player's row.</summary>
	private static GameObject Shuriken()
	{
		BoundCollision bound = Collider("Shuriken", -2f);
		ShurikenController shuriken = bound.gameObject.AddComponent<ShurikenController>();
		SceneKit.Set(shuriken, "boundCollision", bound);
		return bound.gameObject;
	}
}
