// Stand-in for the MainGame scene file and the in-stage prefabs (block, player, goal, warp, tutorial window), built in code.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the MainGame scene and its in-stage prefabs in code. Register hands EngineHost the
/// builder methods by name, and Build creates the objects and then writes each reference into a
/// component field through SceneKit.Set, matching the field by its name string.
/// </summary>
public static class MainGameScene
{
	/// <summary>
	/// Passes method groups, not their results, so no object is built here; each builder runs only
	/// when EngineHost calls it for that scene or prefab name.
	/// </summary>
	public static void Register()
	{
		EngineHost.RegisterScene("MainGame", Build);
		EngineHost.RegisterPrefab("Block", Block);
		EngineHost.RegisterPrefab("Player", Player);
		EngineHost.RegisterPrefab("Goal", Goal);
		EngineHost.RegisterPrefab("Warp", Warp);
		EngineHost.RegisterPrefab("TutorialWindow", TutorialWindow);
		SceneKit.Blank("BlockFragment");
		SceneKit.Blank("bg_1_1");
		// Makes the names BGM_01 to BGM_05: i runs from 1 through 5 and is appended after a fixed
		// 0, so i = 3 gives BGM_03.
		for (int i = 1; i <= 5; i++)
		{
			SceneKit.Blank("BGM_0" + i);
		}
		// The objects a stage spawns (enemies, items, robot, shuriken, fire and the disappearance
		// effect) are registered through the same EngineHost call.
		StageObjectPrefabs.Register();
	}

	/// <summary>
	/// Order matters wherever a later object takes an earlier one. The fader is made before the
	/// retire, result, game-over and network-error wiring that receive it, and the pause raycaster
	/// before the retire popup. The MainGame script comes last, so every field it is given already
	/// exists.
	/// </summary>
	static void Build()
	{
		SceneKit.AdUtilities();

		// The stage: blocks, pieces and characters live under BlockCanvas, at its origin.
		GameObject operationBlockCanvas = SceneKit.Rect("OperationBlockCanvas");
		GameObject blockCanvas = SceneKit.Rect("BlockCanvas");
		// A 4000 by 200 box with no offset, moved to y = -1100 under BlockCanvas, covers x from
		// -2000 to 2000 and y from -1200 to -1000 in the canvas's local units, well below the
		// stage origin.
		BoundCollision deepFall = Collider("DeepFallCollision", blockCanvas.transform, new Vector2(4000f, 200f), Vector2.zero);
		deepFall.transform.localPosition = new Vector3(0f, -1100f, 0f);
		// BlockDragController sits on its own root object and gets no fields here.
		SceneKit.Obj("BlockDrag").AddComponent<BlockDragController>();

		// Screen UI: the guide (next piece, character, skill) and the pause button.
		Canvas screenUI = SceneKit.Canvas("ScreenUICanvas");
		// The screen canvas's raycaster is kept for MainGame's screenUIGraphicRaycaster;
		// GetComponent returns null if the canvas has none.
		GraphicRaycaster screenRaycaster = screenUI.GetComponent<GraphicRaycaster>();
		GameObject guide = SceneKit.Rect("Guide", screenUI.transform);
		NextBlockController next = guide.AddComponent<NextBlockController>();
		// Creates nine preview slots, NextBlock_0 to NextBlock_8, under Guide and hands them to
		// NextBlockController as one array, so the array index order is the slot order.
		GameObject[] nextBlocks = new GameObject[9];
		for (int i = 0; i < 9; i++)
		{
			nextBlocks[i] = SceneKit.Rect("NextBlock_" + i, guide.transform, false);
		}
		SceneKit.Set(next, "nextBlocks", nextBlocks);
		SwitchSpriteController characterIcon = SceneKit.Switch(SceneKit.Image(guide.transform, "CharacterIcon").gameObject);
		CustomButton skillButton = SceneKit.Button(guide.transform, "SkillButton", "Skill");
		// The skill controller shares the button's object, so its button and buttonImage fields
		// refer to components on that same object.
		ActiveSkillController skill = skillButton.gameObject.AddComponent<ActiveSkillController>();
		SceneKit.Set(skill, "baseImage", SceneKit.Rect("Base", skillButton.transform));
		SceneKit.Set(skill, "button", skillButton);
		SceneKit.Set(skill, "buttonImage", skillButton.GetComponent<Image>());
		// Six empty sprites fill buttonSprites.
		SceneKit.Set(skill, "buttonSprites", new Sprite[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() });
		SceneKit.Set(skill, "countSpriteController", SceneKit.Number(skillButton.transform, "Count"));
		CustomButton pauseButton = SceneKit.Button(screenUI.transform, "PauseButton", "Pause");

		GameObject gameStart = SceneKit.Rect("GameStart", screenUI.transform, false);
		SceneKit.Animator(gameStart).Play("GameStart");

		// The fader above everything; it fades in by itself at start.
		ScreenFader fader = SceneKit.Fader();

		// Pause and retire.
		PauseController pause = SceneKit.Rect("PauseWindow").AddComponent<PauseController>();
		// The popup canvas is a child of PauseWindow. Its raycaster goes to both PauseController
		// and ConfirmRetire, so both work on the same one.
		Canvas pauseCanvas = SceneKit.Canvas("PausePopup", pause.transform);
		GraphicRaycaster pauseRaycaster = pauseCanvas.GetComponent<GraphicRaycaster>();
		SceneKit.Panel(pauseCanvas, pauseCanvas.gameObject);
		// The retire popup is made with a null parent rather than inside the pause window; its
		// text is set right after through the popup's content field.
		ConfirmRetire retire = SceneKit.Popup<ConfirmRetire>(null, "ConfirmRetirePopup", true, true);
		EngineHost.Get<Text>(retire, "content").text = "Retire? One life is lost.";
		SceneKit.Set(retire, "screenFader", fader);
		SceneKit.Set(retire, "pauseGraphicRaycaster", pauseRaycaster);
		SceneKit.Set(pause, "window", pauseCanvas.gameObject);
		SceneKit.Set(pause, "graphicRaycaster", pauseRaycaster);
		SceneKit.Set(pause, "resumeButton", SceneKit.Button(pauseCanvas.transform, "ResumeButton", "Resume"));
		SceneKit.Set(pause, "retireButton", SceneKit.Button(pauseCanvas.transform, "RetireButton", "Retire"));
		SceneKit.Set(pause, "confirmRetire", retire);

		// Result.
		Canvas resultCanvas = SceneKit.Canvas("ResultPopup");
		ResultController result = resultCanvas.gameObject.AddComponent<ResultController>();
		SceneKit.Set(result, "graphicRaycaster", resultCanvas.GetComponent<GraphicRaycaster>());
		SceneKit.Set(result, "scoreText", SceneKit.Text(resultCanvas.transform, "Score"));
		SceneKit.Set(result, "timeText", SceneKit.Text(resultCanvas.transform, "Time"));
		SceneKit.Set(result, "rankText", SceneKit.Text(resultCanvas.transform, "Rank"));
		SceneKit.Set(result, "coinText", SceneKit.Text(resultCanvas.transform, "Coin"));
		SceneKit.Set(result, "okButton", SceneKit.Button(resultCanvas.transform, "OkButton", "OK"));
		// The result window gets the same fader as pause, game over and MainGame; one ScreenFader
		// serves the whole scene.
		SceneKit.Set(result, "screenFader", fader);

		// Game over and the popups it leads to.
		ItemGet itemGet = SceneKit.Popup<ItemGet>(null, "ItemGetPopup");
		SceneKit.Set(itemGet, "graphicRaycaster", itemGet.GetComponent<GraphicRaycaster>());
		LifeEmptyController lifeEmpty = SceneKit.Popup<LifeEmptyController>(null, "LifeEmptyPopup", true, true);
		// The coin shortage popup is created but not kept; nothing later in Build refers to it.
		SceneKit.Popup<CoinShortageController>(null, "CoinShortagePopup", true, true);
		ConfirmLifeUp confirmLifeUp = SceneKit.Popup<ConfirmLifeUp>(null, "ConfirmLifeUpPopup", true, true);
		// Looks up a direct child named Window on the life-up popup. Transform.Find returns null
		// when there is none, so this line depends on the popup having built that child.
		SceneKit.Set(confirmLifeUp, "coin", SceneKit.Number(confirmLifeUp.transform.Find("Window"), "Coin"));
		// The life trade objects are built with the item-get popup passed in.
		SceneKit.LifeTrade(itemGet);

		Canvas gameOverCanvas = SceneKit.Canvas("GameOver");
		// GameOverController receives the life-empty and item-get popups built above, so those
		// must exist before this block.
		GameOverController gameOver = gameOverCanvas.gameObject.AddComponent<GameOverController>();
		Transform gameOverRoot = gameOverCanvas.transform;
		SceneKit.Set(gameOver, "screenFader", fader);
		SceneKit.Set(gameOver, "gameOverCharacter", SceneKit.Switch(SceneKit.Image(gameOverRoot, "Character").gameObject));
		SceneKit.Set(gameOver, "characterIllust", SceneKit.Switch(SceneKit.Image(gameOverRoot, "Illust").gameObject));
		SceneKit.Set(gameOver, "canvas", gameOverCanvas);
		SceneKit.Set(gameOver, "graphicRaycaster", gameOverCanvas.GetComponent<GraphicRaycaster>());
		SceneKit.Set(gameOver, "animator", SceneKit.Animator(gameOverCanvas.gameObject));
		SceneKit.Set(gameOver, "characterAnimator", SceneKit.Animator(SceneKit.Rect("CharacterAnimation", gameOverRoot)));
		SceneKit.Set(gameOver, "subtractAnimator", SceneKit.Animator(SceneKit.Rect("Subtract", gameOverRoot)));
		SceneKit.Set(gameOver, "lifeEmptyController", lifeEmpty);
		SceneKit.Set(gameOver, "adsButton", SceneKit.Button(gameOverRoot, "AdsButton", "Watch a video for a life"));
		SceneKit.Set(gameOver, "yesButton", SceneKit.Button(gameOverRoot, "YesButton", "Retry"));
		SceneKit.Set(gameOver, "noButton", SceneKit.Button(gameOverRoot, "NoButton", "Map"));
		SceneKit.Set(gameOver, "fire", SceneKit.Rect("Fire", gameOverRoot));
		SceneKit.Set(gameOver, "itemGetController", itemGet);

		// Store and network-error objects come after every popup; NetworkError gets a null parent
		// and the shared fader.
		SceneKit.Store();
		SceneKit.NetworkError(null, fader);

		// The scene script.
		MainGame mainGame = SceneKit.Obj("MainGame").AddComponent<MainGame>();
		SceneKit.Set(mainGame, "screenUIGraphicRaycaster", screenRaycaster);
		SceneKit.Set(mainGame, "gameStart", gameStart);
		SceneKit.Set(mainGame, "characterIconSprite", characterIcon);
		SceneKit.Set(mainGame, "operationBlockCanvas", operationBlockCanvas.transform);
		SceneKit.Set(mainGame, "screenFader", fader);
		SceneKit.Set(mainGame, "pauseButton", pauseButton);
		SceneKit.Set(mainGame, "pauseWindow", pause);
		SceneKit.Set(mainGame, "gameOverController", gameOver);
		SceneKit.Set(mainGame, "resultWindow", result);
		// Uses the same name as the TutorialWindow prefab registered in Register. The as cast
		// yields null if the load returns nothing that is a GameObject.
		SceneKit.Set(mainGame, "tutorialWindow", Resources.Load("TutorialWindow") as GameObject);
	}

	/// <summary>A block: a one-cell box centred on it, read through its parent (the piece or BlockCanvas).</summary>
	static GameObject Block()
	{
		// Made with no parent; 72 is the cell size used by every collider this class builds.
		BoundCollision bound = Collider("Block", null, new Vector2(72f, 72f), Vector2.zero);
		SceneKit.Set(bound, "overrideParentPosition", true);
		bound.gameObject.AddComponent<BlockData>();
		return bound.gameObject;
	}

	/// <summary>The player: its transform at the feet, so its one-cell box sits half a cell above.</summary>
	static GameObject Player()
	{
		// The offset of 36 is half of the 72 cell, so the box runs from the feet at 0 up to 72.
		BoundCollision bound = Collider("Player", null, new Vector2(72f, 72f), new Vector2(0f, 36f));
		SceneKit.Animator(bound.gameObject);
		bound.gameObject.AddComponent<SpriteRenderer>();
		PlayerController player = bound.gameObject.AddComponent<PlayerController>();
		SceneKit.Set(player, "seDead", new AudioClip("SE_Dead"));
		// The barrier is created as a child of the player, so it follows the player's transform.
		SceneKit.Set(player, "barrier", SceneKit.Obj("Barrier", bound.transform, false));
		return bound.gameObject;
	}

	/// <summary>
	/// Goal uses the player's raised box. Unlike Warp, its BoundCollision and Animator go into
	/// public members directly rather than through SceneKit.Set.
	/// </summary>
	static GameObject Goal()
	{
		BoundCollision bound = Collider("Goal", null, new Vector2(72f, 72f), new Vector2(0f, 36f));
		GoalData goal = bound.gameObject.AddComponent<GoalData>();
		goal.BoundCollision = bound;
		goal.Animator = SceneKit.Animator(bound.gameObject);
		return bound.gameObject;
	}

	/// <summary>
	/// Uses the same raised cell box as Player and Goal; WarpController's animator and
	/// boundCollision fields are set by name.
	/// </summary>
	static GameObject Warp()
	{
		BoundCollision bound = Collider("Warp", null, new Vector2(72f, 72f), new Vector2(0f, 36f));
		WarpController warp = bound.gameObject.AddComponent<WarpController>();
		SceneKit.Set(warp, "animator", SceneKit.Animator(bound.gameObject));
		SceneKit.Set(warp, "boundCollision", bound);
		return bound.gameObject;
	}

	/// <summary>The tutorial window: a page and the button that turns it.</summary>
	static GameObject TutorialWindow()
	{
		Canvas canvas = SceneKit.Canvas("TutorialWindow");
		TutorialController tutorial = canvas.gameObject.AddComponent<TutorialController>();
		SceneKit.Set(tutorial, "pageSprite", SceneKit.Switch(SceneKit.Image(canvas.transform, "Page").gameObject));
		SceneKit.Set(tutorial, "pageText", SceneKit.Text(canvas.transform, "PageText"));
		SceneKit.Set(tutorial, "nextButton", SceneKit.Button(canvas.transform, "NextButton", "Next"));
		return canvas.gameObject;
	}

	/// <summary>
	/// Shared by the deep-fall collider and the four collider prefabs. It creates the named object
	/// under parent (null for prefabs) and adds the box with the given size and offset. It then
	/// adds a BoundCollision that reads that box through its simpleBoxCollider field.
	/// </summary>
	static BoundCollision Collider(string name, Transform parent, Vector2 size, Vector2 offset)
	{
		GameObject go = SceneKit.Obj(name, parent);
		SimpleBoxCollider2D box = go.AddComponent<SimpleBoxCollider2D>();
		box.Size = size;
		box.Offset = offset;
		BoundCollision bound = go.AddComponent<BoundCollision>();
		SceneKit.Set(bound, "simpleBoxCollider", box);
		return bound;
	}
}
