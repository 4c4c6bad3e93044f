// Stand-in for the Story scene file: builds the objects StoryController references.
using UnityEngine;
using UnityEngine.UI;

public static class StoryScene
{
	public static void Register()
	{
		EngineHost.RegisterScene("Story", Build);
	}

	static void Build()
	{
		SceneKit.AdUtilities();

		Canvas canvas = SceneKit.Canvas("Canvas");
		Text title = SceneKit.Text(canvas.transform, "Title");
		Text subTitle = SceneKit.Text(canvas.transform, "SubTitle");
		CustomButton screenButton = SceneKit.Button(canvas.transform, "ScreenButton", "Tap to continue");

		// Fades in by itself at start.
		ScreenFader fader = SceneKit.Fader();

		StoryController story = SceneKit.Obj("StoryController").AddComponent<StoryController>();
		SceneKit.Set(story, "screenFader", fader);
		SceneKit.Set(story, "screenButton", screenButton);
		SceneKit.Set(story, "title", title);
		SceneKit.Set(story, "subTitle", subTitle);
	}
}
