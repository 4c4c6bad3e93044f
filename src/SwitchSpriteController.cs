using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one sprite of a SpriteScriptableObject, picked by index, on this object's Image or
/// SpriteRenderer.
/// </summary>
public class SwitchSpriteController : MonoBehaviour
{
	/// <summary>
	/// The sprites to pick from.
	/// </summary>
	[SerializeField] private SpriteScriptableObject spriteScriptableObject;

	public SpriteScriptableObject SpriteScriptableObject
	{
		set { spriteScriptableObject = value; }
	}

	public void Set(int index)
	{
		Sprite sprite = spriteScriptableObject.Sprites[index];

		Image image = GetComponent<Image>();
		if (image != null)
		{
			image.sprite = sprite;
		}
		else
		{
			GetComponent<SpriteRenderer>().sprite = sprite;
		}
	}
}
