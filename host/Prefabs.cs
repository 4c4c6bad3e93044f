// Stand-in for the game's prefab assets: the prefabs Resources.Load returns, built in code.
using UnityEngine;
using UnityEngine.UI;

public static class Prefabs
{
	public static void Register()
	{
		EngineHost.RegisterPrefab("Character", Character);
		EngineHost.RegisterPrefab("CharacterIcon", CharacterIcon);
	}

	/// <summary>A character card of the character select scroll.</summary>
	private static GameObject Character()
	{
		GameObject card = SceneKit.Rect("Character");
		SceneKit.Image(card.transform, "Image");
		Text name = SceneKit.Text(card.transform, "Name");
		GameObject locked = SceneKit.Rect("Lock", card.transform);
		GameObject selected = SceneKit.Rect("Selected", card.transform);
		CharacterItemController item = card.AddComponent<CharacterItemController>();
		SceneKit.Set(item, "nameText", name);
		SceneKit.Set(item, "lockObject", locked);
		SceneKit.Set(item, "selectedObject", selected);
		SceneKit.Set(item, "animator", SceneKit.Animator(card));
		return card;
	}

	/// <summary>A character icon button under the character select scroll.</summary>
	private static GameObject CharacterIcon()
	{
		CustomButton button = SceneKit.Button(null, "CharacterIcon", "");
		GameObject icon = button.gameObject;
		GameObject frame = SceneKit.Rect("Selected", icon.transform);
		CharacterIconController controller = icon.AddComponent<CharacterIconController>();
		SceneKit.Set(controller, "baseAnimator", SceneKit.Animator(icon));
		SceneKit.Set(controller, "button", button);
		SceneKit.Set(controller, "nameText", icon.transform.Find("Text").GetComponent<Text>());
		SceneKit.Set(controller, "selectedFrame", frame);
		return icon;
	}
}
