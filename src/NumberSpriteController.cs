using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a whole number: NowValue is written to the Text on this object or its children, when
/// there is one.
/// </summary>
public class NumberSpriteController : MonoBehaviour
{
	private int nowValue;

	public int NowValue
	{
		get { return nowValue; }
		set
		{
			nowValue = value;
			Text text = GetComponentInChildren<Text>(true);
			if (text != null)
			{
				text.text = value.ToString();
			}
		}
	}
}
