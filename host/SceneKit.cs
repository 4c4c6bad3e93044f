// Stand-in for Unity's scene files: a small kit the host's scene builders use to make objects in code.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class SceneKit
{
	/// <summary>A GameObject under parent (keeping local values), active or not.</summary>
	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		go.SetActive(active);
		return go;
	}

	/// <summary>A UI object: a GameObject with a RectTransform.</summary>
	public static GameObject Rect(string name, Transform parent = null, bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		if (go.GetComponent<RectTransform>() == null)
		{
			go.AddComponent<RectTransform>();
		}
		return go;
	}

	/// <summary>A root canvas whose GraphicRaycaster decides whether taps reach the buttons under it.</summary>
	public static Canvas Canvas(string name, Transform parent = null)
	{
		GameObject go = Rect(name, parent);
		Canvas canvas = go.AddComponent<Canvas>();
		go.AddComponent<GraphicRaycaster>();
		return canvas;
	}

	/// <summary>A CustomButton with an Image (its target graphic) and a child Text holding the label.</summary>
	public static CustomButton Button(Transform parent, string name, string label = null)
	{
		GameObject go = Rect(name, parent);
		Image image = go.AddComponent<Image>();
		CustomButton button = go.AddComponent<CustomButton>();
		button.targetGraphic = image;
		Text(go.transform, "Text", label ?? name);
		return button;
	}

	public static Text Text(Transform parent, string name, string text = "")
	{
		Text t = Rect(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Image(Transform parent, string name)
	{
		return Rect(name, parent).AddComponent<Image>();
	}

	public static Animator Animator(GameObject go)
	{
		return go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
	}

	/// <summary>The sorting order of a popup's canvas: above the screens it opens over.</summary>
	public const int PopupOrder = 10;

	/// <summary>
	/// A popup as the popup bases expect it: a root under parent with its own Canvas (drawn above the screens) and
	/// GraphicRaycaster holding the controller T, and a "Window" child (hidden by the controller at start) with an
	/// Animator that plays "Enter" and "Exit" and a full-screen panel that covers what lies under it; an
	/// SSPopupController also gets a "Content" Text and, when asked, "YesButton" / "NoButton".
	/// </summary>
	public static T Popup<T>(Transform parent, string name, bool yes = true, bool no = false) where T : CommonPopupController
	{
		Canvas canvas = Canvas(name, parent);
		T popup = canvas.gameObject.AddComponent<T>();
		GameObject window = Rect("Window", canvas.transform);
		Panel(canvas, window);
		Set(popup, "window", window);
		Set(popup, "animator", Animator(window));
		if (popup is SSPopupController)
		{
			Set(popup, "content", Text(window.transform, "Content"));
			if (yes) Set(popup, "yesButton", Button(window.transform, "YesButton", "Yes"));
			if (no) Set(popup, "noButton", Button(window.transform, "NoButton", "No"));
		}
		return popup;
	}

	/// <summary>Puts the canvas above the screens and gives the window, stretched over it, a full-screen "Panel" first.</summary>
	public static void Panel(Canvas canvas, GameObject window)
	{
		canvas.sortingOrder = PopupOrder;
		RectTransform rect = window.GetComponent<RectTransform>();
		rect.anchorMin = Vector2.zero;
		rect.anchorMax = new Vector2(1f, 1f);
		rect = Image(window.transform, "Panel").rectTransform;
		rect.anchorMin = Vector2.zero;
		rect.anchorMax = new Vector2(1f, 1f);
	}

	/// <summary>Fills a serialized field, as Unity's loader does.</summary>
	public static void Set(object target, string field, object value)
	{
		EngineHost.Set(target, field, value);
	}

	/// <summary>The three ad utilities every scene holds, found by name by the game.</summary>
	public static void AdUtilities()
	{
		Obj("AdfurikunUtility").AddComponent<AdfurikunUtility>();
		Obj("AdfurikunMovieRewardUtility").AddComponent<AdfurikunMovieRewardUtility>();
		Obj("AdfurikunMovieInterstitialUtility").AddComponent<AdfurikunMovieInterstitialUtility>();
	}

	/// <summary>
	/// Registers a blank art placeholder for Resources.Load(path): an AudioClip for sound paths (BGM/SE/Sound),
	/// a Sprite for sprite paths, else a prefab of a plain GameObject (backgrounds and the like).
	/// </summary>
	public static void Blank(string path)
	{
		string name = path.Substring(path.LastIndexOf('/') + 1);
		string upper = path.ToUpperInvariant();
		if (upper.StartsWith("BGM") || upper.StartsWith("SE") || upper.Contains("SOUND"))
		{
			EngineHost.RegisterResource(path, new AudioClip(name));
		}
		else if (upper.Contains("SPRITE"))
		{
			EngineHost.RegisterResource(path, new Sprite());
		}
		else
		{
			EngineHost.RegisterPrefab(path, () => Obj(name));
		}
	}
	/// <summary>A NumberSpriteController showing its value in a Text.</summary>
	public static NumberSpriteController Number(Transform parent, string name)
	{
		return Text(parent, name).gameObject.AddComponent<NumberSpriteController>();
	}

	/// <summary>A SwitchSpriteController on the object's Image, over blank sprites.</summary>
	public static SwitchSpriteController Switch(GameObject go)
	{
		SwitchSpriteController sprite = go.AddComponent<SwitchSpriteController>();
		Set(sprite, "spriteScriptableObject", ScriptableObject.CreateInstance<SpriteScriptableObject>());
		return sprite;
	}

	/// <summary>The life trade popup, the same on the area map and in a stage.</summary>
	public static LifeTradeController LifeTrade(ItemGet itemGet)
	{
		LifeTradeController lifeTrade = Popup<LifeTradeController>(null, "LifeTradePopup");
		Transform window = lifeTrade.transform.Find("Window");
		Set(lifeTrade, "graphicRaycaster", lifeTrade.GetComponent<GraphicRaycaster>());
		CustomButton[] tradeButtons = new CustomButton[5];
		for (int i = 0; i < 5; i++)
		{
			tradeButtons[i] = Button(window, "TradeButton_" + (i + 1), i < 4 ? "Life" : "MaxLife");
		}
		CustomButton[] largeTradeButtons = new CustomButton[6];
		for (int i = 0; i < 6; i++)
		{
			largeTradeButtons[i] = Button(window, "LargeTradeButton_" + (i + 1), i == 0 ? "Video" : i < 5 ? "Life" : "MaxLife");
		}
		Set(lifeTrade, "tradeButtons", tradeButtons);
		Set(lifeTrade, "largeTradeButtons", largeTradeButtons);
		Set(lifeTrade, "closeButton", Button(window, "CloseButton", "Close"));
		Set(lifeTrade, "coinPlusButton", Button(window, "CoinPlusButton", "+"));
		Set(lifeTrade, "viewButton", Button(window, "ViewButton", "Video"));
		Set(lifeTrade, "coinNumber", Number(window, "Coin"));
		Set(lifeTrade, "maxLifeTradePriceSprite", Switch(Image(window, "MaxLifePrice").gameObject));
		Set(lifeTrade, "itemGetController", itemGet);
		return lifeTrade;
	}
	/// <summary>The coin store stand-in (StoreStandIn), the same on the area map and in a stage.</summary>
	public static StoreStandIn Store()
	{
		StoreStandIn store = Popup<StoreStandIn>(null, "StorePopup", false);
		EngineHost.Get<Text>(store, "content").text = "Store: nothing can be bought here.";
		Set(store, "noButton", Button(store.transform.Find("Window"), "CloseButton", "Close"));
		return store;
	}

	/// <summary>The screen fader every scene holds: a black Image at FaderCanvas/ScreenFader.</summary>
	public static ScreenFader Fader()
	{
		GameObject canvas = Rect("FaderCanvas");
		canvas.AddComponent<Canvas>();
		Image image = Image(canvas.transform, "ScreenFader");
		image.color = Color.black;
		return image.gameObject.AddComponent<ScreenFader>();
	}

	/// <summary>The network-error popup that NetworkChecker opens, fading out through the scene's fader.</summary>
	public static NetworkErrorController NetworkError(Transform parent, ScreenFader fader)
	{
		NetworkErrorController networkError = Popup<NetworkErrorController>(parent, "NetworkErrorPopup");
		EngineHost.Get<Text>(networkError, "content").text = "Could not connect to the network.";
		Set(networkError, "graphicRaycaster", networkError.GetComponent<GraphicRaycaster>());
		Set(networkError, "screenFader", fader);
		return networkError;
	}
}
