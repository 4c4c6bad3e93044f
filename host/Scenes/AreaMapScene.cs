// Stand-in for the AreaMap scene file: builds the objects AreaMap.cs, its controllers and popups reference.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build creates the scene in code and fills each component's private fields by name through
/// SceneKit.Set, so every field-name string here must match a field on the game's component, or the
/// link is never made.
/// </summary>
public static class AreaMapScene
{
	public static void Register()
	{
		// Build is registered under the scene name "AreaMap"; the five enemy-list prefabs it loads
		// are registered in the same call.
		EngineHost.RegisterScene("AreaMap", Build);
		// The enemy list entries the help copies into its scroll.
		for (int i = 0; i < 5; i++)
		{
			// The loop variable is copied so that each lambda captures its own value; the for
			// variable is shared across iterations, so without the copy every prefab would see 5
			// and be named "EnemyListItem_6".
			int index = i;
			EngineHost.RegisterPrefab("AreaMap/EnemyListItem_" + (i + 1), () => EnemyListItem(index));
		}
	}

	static void Build()
	{
		// Every scene holds the three ad utilities, which the game finds by object name.
		SceneKit.AdUtilities();

		// Map: camera, the five area icons and the walking character.
		Canvas areaCanvas = SceneKit.Canvas("AreaSelectCanvas");
		// This raycaster is handed to the stage select, the character select and the scene script,
		// so those can switch off taps on the map.
		GraphicRaycaster areaRaycaster = areaCanvas.GetComponent<GraphicRaycaster>();
		CustomButton[] areaButtons = new CustomButton[5];
		AreaIconController[] areaIcons = new AreaIconController[5];
		Transform[] areaPoints = new Transform[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject icon = SceneKit.Rect("Button_" + (i + 1), areaCanvas.transform);
			// Icons zigzag up the map: even indexes at x -150 and odd ones at x 150, with y = -500
			// + 250·i. For example i=0 gives (-150, -500) and i=4 gives (-150, 500).
			icon.transform.localPosition = new Vector3(i % 2 == 0 ? -150f : 150f, -500f + 250f * i, 0f);
			areaIcons[i] = icon.AddComponent<AreaIconController>();
			SceneKit.Set(areaIcons[i], "animator", SceneKit.Animator(icon));
			// Both effects start inactive, so they are invisible to Find and Show until the game
			// turns them on.
			SceneKit.Set(areaIcons[i], "currentEffect", SceneKit.Rect("CurrentEffect", icon.transform, false));
			SceneKit.Set(areaIcons[i], "releaseEffect", SceneKit.Rect("ReleaseEffect", icon.transform, false));
			SceneKit.Set(areaIcons[i], "areaImage", SceneKit.Image(icon.transform, "AreaImage").gameObject);
			// The button sits inside its icon, so a tap on area 1 targets the path
			// AreaSelectCanvas/Button_1/Button.
			areaButtons[i] = SceneKit.Button(icon.transform, "Button", "Area " + (i + 1));
			// The same icon transforms serve as waypoints for both the camera's MapController and
			// the walking character.
			areaPoints[i] = icon.transform;
		}

		Camera camera = SceneKit.Obj("MapCamera").AddComponent<Camera>();
		camera.orthographic = true;
		MapController map = camera.gameObject.AddComponent<MapController>();
		SceneKit.Set(map, "mapCamera", camera);
		SceneKit.Set(map, "areaPoints", areaPoints);

		// The character is placed under the area canvas, the same parent as the icons it walks
		// between.
		AreaMapCharacterController mapCharacter = SceneKit.Rect("MapCharacter", areaCanvas.transform).AddComponent<AreaMapCharacterController>();
		SceneKit.Set(mapCharacter, "areaPoints", areaPoints);
		SceneKit.Set(mapCharacter, "speed", 600f);

		// Header: lives, recovery time, coins and the character button.
		Canvas header = SceneKit.Canvas("HeaderCanvas");
		GraphicRaycaster headerRaycaster = header.GetComponent<GraphicRaycaster>();
		// The life, recovery-time and coin controllers all share the header canvas object, and
		// their numbers are its direct children.
		LifeController life = header.gameObject.AddComponent<LifeController>();
		SceneKit.Set(life, "lifeNumber", SceneKit.Number(header.transform, "Life"));
		SceneKit.Set(life, "maxLifeNumber", SceneKit.Number(header.transform, "MaxLife"));
		LifeRecoveryTimeController recovery = header.gameObject.AddComponent<LifeRecoveryTimeController>();
		SceneKit.Set(recovery, "minuteController", SceneKit.Number(header.transform, "RecoveryMinute"));
		SceneKit.Set(recovery, "secondController", SceneKit.Number(header.transform, "RecoverySecond"));
		CoinController coin = header.gameObject.AddComponent<CoinController>();
		SceneKit.Set(coin, "coinNumber", SceneKit.Number(header.transform, "Coin"));
		CustomButton characterButton = SceneKit.Button(header.transform, "CharacterButton", "Character");
		CharacterSelectButtonController characterSelectButton = characterButton.gameObject.AddComponent<CharacterSelectButtonController>();
		SceneKit.Set(characterSelectButton, "button", characterButton);

		// Stage select: StageSelectWindow/Canvas/Window holds 22 items (stages 1-10, story, 11-20, story).
		StageSelectController stageSelect = SceneKit.Rect("StageSelectWindow").AddComponent<StageSelectController>();
		// The stage select has its own canvas, nested under StageSelectWindow, so the canvas's
		// raycaster can be toggled apart from the map's.
		Canvas stageCanvas = SceneKit.Canvas("Canvas", stageSelect.transform);
		GraphicRaycaster stageRaycaster = stageCanvas.GetComponent<GraphicRaycaster>();
		// The window starts inactive, so the 22 items are neither shown nor reachable until the
		// controller opens it.
		GameObject stageWindow = SceneKit.Rect("Window", stageCanvas.transform, false);
		Transform stageContent = SceneKit.Rect("Content", SceneKit.Rect("Scroll", stageWindow.transform).transform).transform;
		List<Transform> items = new List<Transform>();
		for (int i = 0; i < 22; i++)
		{
			// The "{0:00}" format pads to two digits, giving Item_01 through Item_22.
			GameObject item = SceneKit.Rect(string.Format("Item_{0:00}", i + 1), stageContent);
			Transform root = SceneKit.Rect("Root", item.transform).transform;
			CustomButton itemButton = SceneKit.Button(root, "Base");
			// i % 11 equals 10 only for i=10 and i=21, which are items 11 and 22, the story
			// entries. Those get only the Base button, with no Rank number and no Skip button.
			if (i % 11 != 10)
			{
				SceneKit.Text(itemButton.transform, "Rank").gameObject.AddComponent<NumberSpriteController>();
				SceneKit.Button(root, "Skip");
			}
			items.Add(item.transform);
		}
		SceneKit.Set(stageSelect, "graphicRaycaster", stageRaycaster);
		SceneKit.Set(stageSelect, "areaSelectGraphicRaycaster", areaRaycaster);
		SceneKit.Set(stageSelect, "headerGraphicRaycaster", headerRaycaster);
		SceneKit.Set(stageSelect, "window", stageWindow);
		SceneKit.Set(stageSelect, "animator", SceneKit.Animator(stageWindow));
		SceneKit.Set(stageSelect, "contentList", items);
		SceneKit.Set(stageSelect, "closeButton", SceneKit.Button(stageWindow.transform, "CloseButton", "Back"));

		// Options menu: BGM, SE and help.
		Canvas optionCanvas = SceneKit.Canvas("OptionCanvas");
		GraphicRaycaster optionRaycaster = optionCanvas.GetComponent<GraphicRaycaster>();
		// The option raycaster only exists from this point, so it is set on the stage select here
		// rather than with the other raycasters.
		SceneKit.Set(stageSelect, "optionGraphicRaycaster", optionRaycaster);
		OptionController option = optionCanvas.gameObject.AddComponent<OptionController>();
		// The menu starts hidden, while OptionButton sits directly on the canvas, outside the
		// menu, so it stays tappable when the menu is closed.
		GameObject menu = SceneKit.Rect("Menu", optionCanvas.transform, false);
		CustomButton bgmButton = SceneKit.Button(menu.transform, "BGMButton", "BGM");
		CustomButton seButton = SceneKit.Button(menu.transform, "SEButton", "SE");
		SceneKit.Set(option, "graphicRaycaster", optionRaycaster);
		SceneKit.Set(option, "menu", menu);
		SceneKit.Set(option, "optionButton", SceneKit.Button(optionCanvas.transform, "OptionButton", "Option"));
		SceneKit.Set(option, "bgmButton", bgmButton);
		SceneKit.Set(option, "seButton", seButton);
		SceneKit.Set(option, "helpButton", SceneKit.Button(menu.transform, "HelpButton", "Help"));
		// The BGM and SE buttons each get a SwitchSpriteController on their own object, which the
		// option controller holds as bgmSprite and seSprite.
		SceneKit.Set(option, "bgmSprite", SceneKit.Switch(bgmButton.gameObject));
		SceneKit.Set(option, "seSprite", SceneKit.Switch(seButton.gameObject));

		// The fader above everything; it fades in by itself at start, as the return paths expect.
		ScreenFader fader = SceneKit.Fader();
		// The controller shares the fader's object, and the scene script reaches the fader only
		// through it.
		ScreenFaderController faderController = fader.gameObject.AddComponent<ScreenFaderController>();
		SceneKit.Set(faderController, "screenFader", fader);

		// Popups.
		ConfirmPlayController confirmPlay = SceneKit.Popup<ConfirmPlayController>(null, "ConfirmPlayPopup", true, true);
		// OwnRaycaster points the popup's graphicRaycaster field at its own canvas, which lets the
		// popup block or allow taps on itself.
		OwnRaycaster(confirmPlay);

		ItemGet itemGet = SceneKit.Popup<ItemGet>(null, "ItemGetPopup");
		OwnRaycaster(itemGet);

		// These two popups are built with Yes and No buttons but are not assigned to any field
		// here.
		SceneKit.Popup<LifeEmptyController>(null, "LifeEmptyPopup", true, true);
		SceneKit.Popup<CoinShortageController>(null, "CoinShortagePopup", true, true);

		ConfirmLifeUp confirmLifeUp = SceneKit.Popup<ConfirmLifeUp>(null, "ConfirmLifeUpPopup", true, true);
		// The Coin number is placed inside the window, so it shows and hides with the popup.
		SceneKit.Set(confirmLifeUp, "coin", SceneKit.Number(Window(confirmLifeUp), "Coin"));

		ConfirmReleaseController confirmRelease = SceneKit.Popup<ConfirmReleaseController>(null, "ConfirmReleasePopup", true, true);
		SceneKit.Set(confirmRelease, "coin", SceneKit.Number(Window(confirmRelease), "Coin"));

		StageSkipController stageSkip = SceneKit.Popup<StageSkipController>(null, "StageSkipPopup", true, true);
		SceneKit.Set(stageSkip, "coin", SceneKit.Number(Window(stageSkip), "Coin"));

		ReviewController review = SceneKit.Popup<ReviewController>(null, "ReviewPopup", true, true);
		EngineHost.Get<Text>(review, "content").text = "Enjoying the game? Please leave a review.";
		// The store page of the game (its package name is not in the project: a placeholder).
		SceneKit.Set(review, "storeURL", "market://details?id=game.package");

		// The item-get popup is passed to the life trade popup, so both the scene script and the
		// trade popup use the same instance.
		SceneKit.LifeTrade(itemGet);

		// Passing false leaves out the Yes button, so the empty-labelled ScreenButton is the only
		// button on this popup.
		CharacterUnlockController unlock = SceneKit.Popup<CharacterUnlockController>(null, "CharacterUnlockPopup", false);
		Transform unlockWindow = Window(unlock);
		SceneKit.Set(unlock, "characterSprite", SceneKit.Switch(SceneKit.Image(unlockWindow, "Character").gameObject));
		// An empty label is not null, so the button keeps its empty child Text, and Show lists it
		// with nothing after its path.
		SceneKit.Set(unlock, "screenButton", SceneKit.Button(unlockWindow, "ScreenButton", ""));
		SceneKit.Set(unlock, "lightAnimator", new Animator[] { SceneKit.Animator(SceneKit.Rect("Light_1", unlockWindow)), SceneKit.Animator(SceneKit.Rect("Light_2", unlockWindow)) });

		CharacterSelectController characterSelect = SceneKit.Popup<CharacterSelectController>(null, "CharacterSelectPopup");
		// The character select's own raycaster is kept for the scene script, while the four other
		// raycasters go to the popup itself.
		GraphicRaycaster characterSelectRaycaster = OwnRaycaster(characterSelect);
		BuildCharacterSelect(characterSelect, areaRaycaster, stageRaycaster, optionRaycaster, headerRaycaster);

		SubStoryController subStory = SceneKit.Popup<SubStoryController>(null, "SubStoryPopup");
		GraphicRaycaster subStoryRaycaster = OwnRaycaster(subStory);
		List<CustomButton> subStoryButtons = new List<CustomButton>();
		for (int i = 0; i < 6; i++)
		{
			// Each sub-story button is labelled with its own name, for example "SubStoryButton_1".
			subStoryButtons.Add(SceneKit.Button(Window(subStory), "SubStoryButton_" + (i + 1)));
		}
		SceneKit.Set(subStory, "subStoryButtons", subStoryButtons);
		SceneKit.Set(subStory, "closeButton", SceneKit.Button(Window(subStory), "CloseButton", "Close"));

		// The help popup is built after the option canvas because it needs the option raycaster,
		// and it is then handed back to the option controller.
		HelpController help = BuildHelp(optionRaycaster, fader);
		SceneKit.Set(option, "helpController", help);
		// The store popup is built for this scene but not assigned to any field here.
		SceneKit.Store();

		// The scene script.
		AreaMap areaMap = SceneKit.Obj("AreaMap").AddComponent<AreaMap>();
		// Sounds are blank AudioClips named after what they stand for.
		SceneKit.Set(areaMap, "bgm", new AudioClip("BGM_AreaMap"));
		SceneKit.Set(areaMap, "graphicRaycaster", areaRaycaster);
		SceneKit.Set(areaMap, "screenFaderController", faderController);
		SceneKit.Set(areaMap, "stageSelectController", stageSelect);
		SceneKit.Set(areaMap, "headerGraphicRaycaster", headerRaycaster);
		SceneKit.Set(areaMap, "stageSelectGraphicRaycaster", stageRaycaster);
		SceneKit.Set(areaMap, "characterSelectGraphicRaycaster", characterSelectRaycaster);
		SceneKit.Set(areaMap, "subStoryGraphicRaycaster", subStoryRaycaster);
		SceneKit.Set(areaMap, "optionGraphicRaycaster", optionRaycaster);
		// This is the same raycaster that OwnRaycaster stored in the help popup, read back from
		// the help's own canvas.
		SceneKit.Set(areaMap, "helpGraphicRaycaster", help.GetComponent<GraphicRaycaster>());
		SceneKit.Set(areaMap, "areaButton", areaButtons);
		SceneKit.Set(areaMap, "areaIconController", areaIcons);
		SceneKit.Set(areaMap, "content", stageContent);
		SceneKit.Set(areaMap, "unlockController", unlock);
		SceneKit.Set(areaMap, "characterSelectButtonController", characterSelectButton);
		SceneKit.Set(areaMap, "subStoryController", subStory);
		SceneKit.Set(areaMap, "areaClearSE", new AudioClip("SE_AreaClear"));
		SceneKit.Set(areaMap, "mapCameraController", map);
		SceneKit.Set(areaMap, "areaMapCharacterController", mapCharacter);
		SceneKit.Set(areaMap, "itemGetController", itemGet);
		SceneKit.Set(areaMap, "stageSkipController", stageSkip);
		SceneKit.Set(areaMap, "reviewController", review);
		SceneKit.Set(areaMap, "confirmPlayController", confirmPlay);

	}

	/// <summary>
	/// BuildCharacterSelect builds the character scroll and the popup's controls, and gives it the
	/// four raycasters it switches while open.
	/// </summary>
	static void BuildCharacterSelect(CharacterSelectController popup, GraphicRaycaster area, GraphicRaycaster stage, GraphicRaycaster option, GraphicRaycaster header)
	{
		Transform window = Window(popup);
		GameObject scroll = SceneKit.Rect("Scroll", window);
		GameObject content = SceneKit.Rect("Content", scroll.transform);
		ScrollRect scrollRect = scroll.AddComponent<ScrollRect>();
		// Rect guarantees that Content has a RectTransform, which the ScrollRect needs as its
		// content.
		scrollRect.content = content.GetComponent<RectTransform>();
		ScrollFixedController scrollFixed = scroll.AddComponent<ScrollFixedController>();
		SceneKit.Set(scrollFixed, "scrollRect", scrollRect);

		SceneKit.Set(popup, "scrollFixedController", scrollFixed);
		// InfiniteScroll sits on Content, the same transform that is set as scrollParent.
		SceneKit.Set(popup, "infiniteScroll", content.AddComponent<InfiniteScroll>());
		SceneKit.Set(popup, "scrollParent", content.transform);
		// Icons is a sibling of Scroll under the window, so the icons stay outside the scrolled
		// content.
		SceneKit.Set(popup, "iconParent", SceneKit.Rect("Icons", window).transform);
		SceneKit.Set(popup, "areaSelectGraphicRaycaster", area);
		SceneKit.Set(popup, "stageSelectGraphicRaycaster", stage);
		SceneKit.Set(popup, "optionGraphicRaycaster", option);
		SceneKit.Set(popup, "headerGraphicRaycaster", header);
		SceneKit.Set(popup, "closeButton", SceneKit.Button(window, "CloseButton", "Close"));
		SceneKit.Set(popup, "characterName", SceneKit.Image(window, "CharacterName"));
		GameObject cost = SceneKit.Rect("ReleaseCost", window);
		SceneKit.Set(popup, "releaseCostObject", cost);
		SceneKit.Set(popup, "releaseCost", SceneKit.Number(cost.transform, "Cost"));
		SceneKit.Set(popup, "description", SceneKit.Text(window, "Description"));
		CustomButton right = SceneKit.Button(window, "RightArrowButton", ">");
		CustomButton left = SceneKit.Button(window, "LeftArrowButton", "<");
		SceneKit.Set(popup, "rightArrowButton", right);
		SceneKit.Set(popup, "leftArrowButton", left);
		SceneKit.Set(popup, "rightArrowAnimator", SceneKit.Animator(right.gameObject));
		SceneKit.Set(popup, "leftArrowAnimator", SceneKit.Animator(left.gameObject));
		SceneKit.Set(popup, "characterButton", SceneKit.Button(window, "CharacterButton", "Select"));
		SceneKit.Set(popup, "releaseButton", SceneKit.Button(window, "ReleaseButton", "Release"));
		SceneKit.Set(popup, "subStoryButton", SceneKit.Button(window, "SubStoryButton", "Sub story"));
		// Three blank name sprites, plus a separate blank sprite for unknown characters.
		SceneKit.Set(popup, "characterNames", new Sprite[] { new Sprite(), new Sprite(), new Sprite() });
		SceneKit.Set(popup, "unknownName", new Sprite());
	}

	/// <summary>Help with its tutorial pages, enemy list and sign-in notice (built after it, so above it); the option raycaster is the one it gives back on closing.</summary>
	static HelpController BuildHelp(GraphicRaycaster optionRaycaster, ScreenFader fader)
	{
		// The popups built after the help in this method are created after it, which puts them
		// above it.
		HelpController help = SceneKit.Popup<HelpController>(null, "HelpPopup");
		GraphicRaycaster helpRaycaster = OwnRaycaster(help);
		Transform window = Window(help);

		HelpTutorialController tutorial = SceneKit.Popup<HelpTutorialController>(null, "HelpTutorialPopup");
		Transform tutorialWindow = Window(tutorial);
		OwnRaycaster(tutorial);
		// The tutorial and the enemy list both hold the help's raycaster, as does the help itself.
		SceneKit.Set(tutorial, "helpGraphicRaycaster", helpRaycaster);
		SceneKit.Set(tutorial, "closeButton", SceneKit.Button(tutorialWindow, "CloseButton", "Close"));
		SceneKit.Set(tutorial, "prevButton", SceneKit.Button(tutorialWindow, "PrevButton", "<"));
		SceneKit.Set(tutorial, "nextButton", SceneKit.Button(tutorialWindow, "NextButton", ">"));
		SceneKit.Set(tutorial, "tutorialSprite", SceneKit.Switch(SceneKit.Image(tutorialWindow, "Page").gameObject));
		SceneKit.Set(tutorial, "currentController", SceneKit.Number(tutorialWindow, "Current"));
		SceneKit.Set(tutorial, "maxController", SceneKit.Number(tutorialWindow, "Max"));
		// Sprites() returns a new instance on each call, so the tutorial's two sprite sets are
		// separate objects.
		SceneKit.Set(tutorial, "spriteScriptable", new SpriteScriptableObject[] { Sprites(), Sprites() });

		HelpEnemyListController enemyList = SceneKit.Popup<HelpEnemyListController>(null, "HelpEnemyListPopup");
		Transform enemyWindow = Window(enemyList);
		OwnRaycaster(enemyList);
		GameObject scroll = SceneKit.Rect("Scroll", enemyWindow);
		GameObject content = SceneKit.Rect("Content", scroll.transform);
		ScrollRect scrollRect = scroll.AddComponent<ScrollRect>();
		scrollRect.content = content.GetComponent<RectTransform>();
		Transform[] enemyItems = new Transform[5];
		for (int i = 0; i < 5; i++)
		{
			// This load depends on Register having already registered the EnemyListItem prefabs,
			// and the cast assumes the loaded object is a GameObject.
			enemyItems[i] = ((GameObject)Resources.Load("AreaMap/EnemyListItem_" + (i + 1))).transform;
		}
		SceneKit.Set(enemyList, "helpGraphicRaycaster", helpRaycaster);
		SceneKit.Set(enemyList, "closeButton", SceneKit.Button(enemyWindow, "CloseButton", "Close"));
		SceneKit.Set(enemyList, "scrollRect", scrollRect);
		SceneKit.Set(enemyList, "content", content.transform);
		SceneKit.Set(enemyList, "enemyItems", enemyItems);

		LoginNoticeController loginNotice = SceneKit.Popup<LoginNoticeController>(null, "LoginNoticePopup", true, true);
		OwnRaycaster(loginNotice);

		SceneKit.Set(help, "optionGraphicRaycaster", optionRaycaster);
		SceneKit.Set(help, "screenFader", fader);
		SceneKit.Set(help, "helpTutorialController", tutorial);
		SceneKit.Set(help, "helpEnemyListController", enemyList);
		SceneKit.Set(help, "closeButton", SceneKit.Button(window, "CloseButton", "Close"));
		SceneKit.Set(help, "informationButton", SceneKit.Button(window, "InformationButton", "Enemy information"));
		SceneKit.Set(help, "specialButton", SceneKit.Button(window, "SpecialButton", "Special block"));
		SceneKit.Set(help, "enemyListButton", SceneKit.Button(window, "EnemyListButton", "Enemy list"));
		SceneKit.Set(help, "achievementButton", SceneKit.Button(window, "AchievementButton", "Achievement"));
		SceneKit.Set(help, "titleButton", SceneKit.Button(window, "TitleButton", "Title"));
		SceneKit.Set(help, "specialBlockSprite", SceneKit.Switch(SceneKit.Image(window, "SpecialBlock").gameObject));
		SceneKit.Set(help, "loginNoticeController", loginNotice);
		return help;
	}

	/// <summary>An enemy of the help's enemy list: its name image, the unknown-name sprite and the gray cover of a locked one.</summary>
	static GameObject EnemyListItem(int index)
	{
		// Index 0–4 gives the names EnemyListItem_1 through EnemyListItem_5, matching the prefab
		// paths.
		GameObject item = SceneKit.Rect("EnemyListItem_" + (index + 1));
		EnemyListItemController controller = item.AddComponent<EnemyListItemController>();
		SceneKit.Set(controller, "nameImage", SceneKit.Image(item.transform, "Name"));
		SceneKit.Set(controller, "unknownName", new Sprite());
		// The gray cover starts inactive.
		SceneKit.Set(controller, "gray", SceneKit.Rect("Gray", item.transform, false));
		return item;
	}

	static Transform Window(CommonPopupController popup)
	{
		// This finds only a direct child named "Window", which SceneKit.Popup creates; a popup
		// without one gives null.
		return popup.transform.Find("Window");
	}

	/// <summary>The popup's "graphicRaycaster" field set to the raycaster of its own canvas.</summary>
	static GraphicRaycaster OwnRaycaster(CommonPopupController popup)
	{
		// SceneKit.Canvas added this raycaster to the popup's root object.
		GraphicRaycaster raycaster = popup.GetComponent<GraphicRaycaster>();
		SceneKit.Set(popup, "graphicRaycaster", raycaster);
		return raycaster;
	}

	static SpriteScriptableObject Sprites()
	{
		// A new, empty SpriteScriptableObject is created on every call.
		return ScriptableObject.CreateInstance<SpriteScriptableObject>();
	}
}
