// Stand-in for the Title scene file: builds the objects Title.cs and its popups reference.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the Title scene in code. Register gives EngineHost the builder, and Build creates the
/// canvas, buttons, popups and fader, then hands them to the Title component by field name.
/// </summary>
public static class TitleScene
{
	public static void Register()
	{
		EngineHost.RegisterScene("Title", Build);
	}

	static void Build()
	{
		SceneKit.AdUtilities();

		Canvas canvas = SceneKit.Canvas("Canvas");
		Transform root = canvas.transform;
		// This canvas raycaster becomes Title's graphicRaycaster and each popup's
		// titleGraphicRaycaster, so all of them share one.
		GraphicRaycaster raycaster = canvas.GetComponent<GraphicRaycaster>();

		GameObject logo = SceneKit.Rect("TitleLogo", root);
		SceneKit.Text(logo.transform, "Text", "Title");
		Animator logoAnimator = SceneKit.Animator(logo);
		// The logo's animator is set to its In state as the scene is built.
		logoAnimator.Play("In");

		CustomButton screenButton = SceneKit.Button(root, "ScreenButton", "Tap to start");
		CustomButton termsButton = SceneKit.Button(root, "TermsButton", "Terms");
		CustomButton loginButton = SceneKit.Button(root, "LoginButton", "Login");
		CustomButton logoutButton = SceneKit.Button(root, "LogoutButton", "Logout");
		CustomButton restoreButton = SceneKit.Button(root, "RestoreButton", "Restore");

		GameObject transition = SceneKit.Rect("Transition", root);
		Animator transitionAnimator = SceneKit.Animator(transition);

		// All three popups are parented under the title canvas. Each one gets its own raycaster
		// plus the title's through SetPopupRaycasters.
		TermsController terms = SceneKit.Popup<TermsController>(root, "TermsPopup");
		SetPopupRaycasters(terms, raycaster);
		EngineHost.Get<Text>(terms, "content").text = "Terms of use: play fair and have fun.";

		LoginController login = SceneKit.Popup<LoginController>(root, "LoginPopup", true, true);
		SetPopupRaycasters(login, raycaster);

		InformationController information = SceneKit.Popup<InformationController>(root, "InformationPopup");
		SetPopupRaycasters(information, raycaster);

		// The fader sits above everything; the title script starts its fade-in itself.
		ScreenFader fader = SceneKit.Fader();
		SceneKit.Set(fader, "disable", true);

		SceneKit.NetworkError(root, fader);

		// Title is created last, so every object passed to it already exists.
		Title title = SceneKit.Obj("Title").AddComponent<Title>();
		SceneKit.Set(title, "screenFader", fader);
		SceneKit.Set(title, "graphicRaycaster", raycaster);
		SceneKit.Set(title, "screenButton", screenButton);
		SceneKit.Set(title, "termsButton", termsButton);
		SceneKit.Set(title, "loginButton", loginButton);
		SceneKit.Set(title, "logoutButton", logoutButton);
		SceneKit.Set(title, "restoreButton", restoreButton);
		SceneKit.Set(title, "termsController", terms);
		SceneKit.Set(title, "bgm", new AudioClip("BGM_Title"));
		SceneKit.Set(title, "titleLogo", logo);
		SceneKit.Set(title, "transition", transition);
		SceneKit.Set(title, "transitionAnimator", transitionAnimator);
		SceneKit.Set(title, "informationController", information);
		SceneKit.Set(title, "loginController", login);
		SceneKit.Set(title, "logoAnimator", logoAnimator);
	}

	/// <summary>The popup's own raycaster, and the title's one it gives back on closing.</summary>
	static void SetPopupRaycasters(SSPopupController popup, GraphicRaycaster titleRaycaster)
	{
		// Reads the raycaster from the popup's own object; GetComponent yields null if the popup
		// has none.
		SceneKit.Set(popup, "graphicRaycaster", popup.GetComponent<GraphicRaycaster>());
		SceneKit.Set(popup, "titleGraphicRaycaster", titleRaycaster);
	}
}
