using System;
using System.Globalization;
using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Holds the player's data and the state shared by every scene: the story and selections being
/// handled, sign-in to the game service, store restore and analytics. Life recovery runs here.
/// </summary>
public class ApplicationManager : SingletonMonoBehaviour<ApplicationManager>
{
	/// <summary>
	/// Languages of the master tables; the value indexes their per-language arrays.
	/// </summary>
	public enum LanguageType
	{
		Japanese,
		English,
	}

	/// <summary>
	/// Aging (soak test) mode: the area map plays itself. Off unless the host's --aging switch turns it on.
	/// </summary>
	public static bool IsAgingMode { get; set; }

	public UserData UserData { get; private set; }

	/// <summary>
	/// True until the opening story has been read.
	/// </summary>
	public bool IsFirstPlay
	{
		get { return !UserData.StoryDataList["Scenario_001"].IsRead; }
	}

	public LanguageType Language { get; private set; }

	public StoryData CurrentMainStoryData { get; set; }

	public SubStoryData CurrentSubStoryData { get; set; }

	public CharacterData SelectCharacterData { get; set; }

	public ItemData SelectItemData { get; set; }

	/// <summary>
	/// The first title visit after launch asks for a sign-in once.
	/// </summary>
	public bool FirstSignInGPGS { get; set; }

	/// <summary>
	/// Set to ask for a sign-in; the next Update runs it.
	/// </summary>
	public bool GoSignInGPGS { get; set; }

	/// <summary>
	/// A request from outside the title to sign in and leave the title.
	/// </summary>
	public bool SetGoSignInGPGS { get; set; }

	public bool IsSignInGPGS
	{
		get { return Social.localUser.authenticated; }
	}

	/// <summary>
	/// True once the store has answered the last restore request.
	/// </summary>
	public bool IsRestoreResult { get; private set; }

	/// <summary>
	/// Master-data mode starts with everything released. Nothing turns it on.
	/// </summary>
	public bool isMasterData { get; private set; }

	/// <summary>
	/// The device clock is earlier than a time the game has saved, so it has been turned back.
	/// </summary>
	public bool IsTimeDefacing { get; private set; }

	/// <summary>
	/// When the application was last paused (DateTime text); null when not paused.
	/// </summary>
	public string PauseStartTime { get; set; }

	public bool IsInGame { get; set; }

	public bool IsShowAdsReleaseButton { get; set; }

	protected override void Awake()
	{
		base.Awake();

		Language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? LanguageType.Japanese : LanguageType.English;
		FirstSignInGPGS = true;

		PlayGamesPlatform.Activate();

		// A first play has no saved data and starts from a new one.
		UserData = DataManager.Load();
		if (UserData == null)
		{
			UserData = new UserData();
		}
		// Until the character select picks one, the selection is the character in use (coin shortage reads it).
		SelectCharacterData = UserData.CurrentCharacter;

		CheckTimeDefacing(UserData.ConsumedLifeTime);
		UserData.SetLifeRecoveryTime();
	}

	private void Update()
	{
		if (GoSignInGPGS)
		{
			GoSignInGPGS = false;
			Social.localUser.Authenticate(success => Debug.Log("GPGS sign-in: " + success));
		}

		UserData.LifeUpdate();
	}

	/// <summary>
	/// Pausing stamps the time; resuming recovers the lives owed for the time away.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			PauseStartTime = DateTime.Now.ToString();
		}
		else if (!string.IsNullOrEmpty(PauseStartTime))
		{
			CheckTimeDefacing(PauseStartTime);
			UserData.SetLifeRecoveryTime(true);
			PauseStartTime = null;
		}
	}

	private void CheckTimeDefacing(string savedTime)
	{
		DateTime time;
		IsTimeDefacing = !string.IsNullOrEmpty(savedTime) && DateTime.TryParse(savedTime, out time) && time > DateTime.Now;
	}

	public void GPGS_SignOut()
	{
		PlayGamesPlatform.Instance.SignOut();
	}

	/// <summary>
	/// Asks the store to restore earlier purchases; true once the request has been made.
	/// </summary>
	public bool RestoreButtonClicked()
	{
		IsRestoreResult = false;
		string[] restored = Billing.StoreBilling.RestoreTransactions();
		Debug.Log("Restored purchases: " + restored.Length);
		IsRestoreResult = true;
		return true;
	}

	/// <summary>
	/// Reports the coin achievements the saved progress has already earned.
	/// </summary>
	public void CheckAchievement()
	{
		if (UserData.TotalCoin >= 100000)
		{
			AchievementManager.ReportProgress(37);
		}
		if (UserData.TotalCoin >= 10000)
		{
			AchievementManager.ReportProgress(36);
		}
		if (UserData.TotalCoin >= 1000)
		{
			AchievementManager.ReportProgress(35);
		}
	}

	public void Retention(string name)
	{
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(name);
	}

	public void FirstTimeExperience(string name)
	{
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(name);
	}

	/// <summary>
	/// Debug builds only: puts the debug menu into the current scene.
	/// </summary>
	public void LoadDebugMenu()
	{
#if DEBUG
		GameObject menu = Resources.Load("DebugMenu") as GameObject;
		if (menu != null)
		{
			Instantiate(menu).name = menu.name;
		}
#endif
	}
}
