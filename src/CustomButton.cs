/*
 * A uGUI Button that also fades the colors of its child Image and Text components and lets only
 * one click per frame through across all CustomButton instances. Start collects the children once,
 * and DoStateTransition fades them alongside the base transition. IsInteractable snaps them to the
 * normal or disabled color when IsEnableChildTransition is set. A static list of frame numbers
 * rejects a second click in the same frame, and LateUpdate empties that list.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

public class CustomButton : Button
{
	[SerializeField]
	public bool IsEnableChildTransition = false;

	/// <summary>
	/// Both lists are filled once in Start, so children added later are never recolored.
	/// </summary>
	private List<Image> childImageList = new List<Image>();
	private List<Text> childTextList    = new List<Text>();

	public static List<int> ClickFrameCountList = new List<int>();
	
	//-- Unityのメソッド --//
	void Start()
	{
		base.Start();

		// 全ての子の取得
		List<GameObject> all = GetAllChildren.GetAll(gameObject);

		// Imageコンポーネント/Textコンポーネントを持っているかチェック
		for (int i = 0; i < all.Count; i++)
		{
			// A child that has an Image is never checked for a Text.
			Image image = all[i].GetComponent<Image>();
			if (image != null)
			{
				childImageList.Add(image);
			}
			else
			{
				Text text = all[i].GetComponent<Text>();
				if (text != null)
				{
					childTextList.Add(text);
				}
			}
		}
	}

	/// <summary>
	/// Child fades here run whether or not IsEnableChildTransition is set; only IsInteractable
	/// checks that flag.
	/// </summary>
	protected override void DoStateTransition(SelectionState state, bool instant)
    {
        base.DoStateTransition (state, instant);

        switch (state)
        {
            case Selectable.SelectionState.Normal:	//-- [通常] 状態 --//
				
				// ImageのトランジションColor変更
				for (int i = 0; i < childImageList.Count; i++)
				{
					childImageList[i].CrossFadeColor(colors.normalColor, colors.fadeDuration, true, true);
				}

				// TextのトランジションColor変更
				for (int i = 0; i < childTextList.Count; i++)
				{
					childTextList[i].CrossFadeColor(colors.normalColor, colors.fadeDuration, true, true);
				}

                break;
			// Hovering fades children to the normal color too, so they show no highlight.
			case Selectable.SelectionState.Highlighted:	//-- [ホバー] 状態 --//

				// ImageのトランジションColor変更
				for (int i = 0; i < childImageList.Count; i++)
				{
					childImageList[i].CrossFadeColor(colors.normalColor, colors.fadeDuration, true, true);
				}

				// TextのトランジションColor変更
				for (int i = 0; i < childTextList.Count; i++)
				{
					childTextList[i].CrossFadeColor(colors.normalColor, colors.fadeDuration, true, true);
				}

				break;
			case Selectable.SelectionState.Pressed:	// [クリック] 状態 --//

				// ImageのトランジションColor変更
				for (int i = 0; i < childImageList.Count; i++)
				{
					childImageList[i].CrossFadeColor(colors.pressedColor, colors.fadeDuration, true, true);
				}

				// TextのトランジションColor変更
				for (int i = 0; i < childTextList.Count; i++)
				{
					childTextList[i].CrossFadeColor(colors.pressedColor, colors.fadeDuration, true, true);
				}

				break;
			// Children keep their color here; the disabled color is applied in IsInteractable.
			case Selectable.SelectionState.Disabled:	// [非アクティブ]状態 --//
				
				break;
            default:
                 break;
        }
    }

	/// <summary>
	/// If any CustomButton already recorded the current frame number, this click is dropped. For
	/// example, two buttons clicked in frame 120: the first adds 120 and fires, and the second
	/// finds 120 and does nothing.
	/// </summary>
	public override void OnPointerClick(PointerEventData eventData)
	{
		bool isClick = true;

		for (int i = 0; i < ClickFrameCountList.Count; i++)
		{
			if (Time.frameCount == ClickFrameCountList[i])
			{
				isClick = false;
			}
		}

		if (isClick == true)
		{
			ClickFrameCountList.Add(Time.frameCount);
			base.OnPointerClick(eventData);
		}
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		base.OnPointerUp(eventData);
	}

	public override void OnPointerEnter(PointerEventData eventData)
	{
		base.OnPointerEnter(eventData);
	}

	public override void OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit(eventData);
	}

	/// <summary>
	/// Each call recolors children as a side effect, using only this button's interactable flag.
	/// The comparison skips the assignment when the color already matches.
	/// </summary>
	public override bool IsInteractable()
	{
		// 子も遷移させるかチェック
		if (IsEnableChildTransition == true)
		{
			// ImageのColor変更（非アクティブになるかどうかのチェック）
			for (int i = 0; i < childImageList.Count; i++)
			{
				Color endColor = interactable ? colors.normalColor : colors.disabledColor;
				if (childImageList[i].color != endColor)
				{
					childImageList[i].color = endColor;
				}
			}
			// TextのColor変更（非アクティブになるかどうかのチェック）
			for (int i = 0; i < childTextList.Count; i++)
			{
				Color endColor = interactable ? colors.normalColor : colors.disabledColor;
				if (childTextList[i].color != endColor)
				{
					childTextList[i].color = endColor;
				}
			}
		}

		return base.IsInteractable();
	}

	/// <summary>
	/// Every instance clears the shared list. The check compares entries with the current frame, so
	/// clearing only keeps the list short.
	/// </summary>
	private void LateUpdate()
	{
		if (ClickFrameCountList.Count > 0)
		{
			ClickFrameCountList.Clear ();
		}
	}
}
