/*
 * Tests the character select popup and the life trade window. Both are reached from the area map,
 * using the same two-boot temp save setup as the area map tests. Here taps go straight through
 * Execute with no wait after them, and waits appear only where a popup or scene change must
 * finish. The displayed character is read as an index through Shown, so arrows, swipes, flicks and
 * icon taps are all checked by that number.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CharacterSelectTests
{
	const string W = "CharacterSelectPopup/Window/";
	const string T = "LifeTradePopup/Window/";

	static UserData User { get { return ApplicationManager.Instance.UserData; } }
	static TransitionMap Map { get { return TransitionManager.Instance.TransitionMap; } }
	/// <summary>
	/// A 0-based index: when Character_02 is current, Shown reads 1.
	/// </summary>
	static int Shown { get { return ApplicationManager.Instance.SelectCharacterData.Index; } }

	/// <summary>A returning player with setup saved, started into the area map.</summary>
	static HostSession ToMap(Action<UserData> setup)
	{
		string path = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		new HostSession().Boot(path);
		User.StoryDataList["Scenario_001"].IsRead = true;
		User.StageDataList["Stage_1_01"].IsPlayable = true;
		// setup is invoked without a null check, so every caller must pass one.
		setup(User);
		DataManager.SaveData();
		HostSession session = new HostSession();
		session.Boot(path);
		session.Execute("wait 2");
		session.Execute("tap Canvas/ScreenButton");
		session.Execute("wait 3");
		return session;
	}

	static HostSession ToCharacterSelect(Action<UserData> setup)
	{
		HostSession s = ToMap(setup);
		s.Execute("tap HeaderCanvas/CharacterButton");
		s.Execute("wait 1");
		Assert.Equal(TransitionMap.Status.CharacterSelect, Map.State);
		return s;
	}

	static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }
	static bool Interactable(string path) { return GameObject.Find(path).GetComponent<Selectable>().interactable; }

	[Fact]
	public void OpensOnCurrentCharacterArrowsIconsAndSwipeMoveAndChoosePlayable()
	{
		HostSession s = ToCharacterSelect(u =>
		{
			u.CharacterDataList["Character_02"].IsUnLock = u.CharacterDataList["Character_02"].IsPlayable = true;
			u.CurrentCharacter = u.CharacterDataList["Character_02"];
		});
		Assert.Equal(1, Shown);
		Assert.Equal("His level-headed childhood friend.", Text(W + "Description"));

		s.Execute("tap " + W + "RightArrowButton");
		Assert.Equal(2, Shown);
		// The description object is expected to be absent for index 2.
		Assert.Null(GameObject.Find(W + "Description"));
		s.Execute("tap " + W + "RightArrowButton");
		// Right from index 2 wraps to 0, and left from 0 wraps back to 2, so the list holds three
		// entries.
		Assert.Equal(0, Shown);
		Assert.Equal("The cheerful hero.", Text(W + "Description"));
		s.Execute("tap " + W + "LeftArrowButton");
		Assert.Equal(2, Shown);
		// A right swipe steps back one (2 to 1) and a left flick steps forward (1 to 2).
		s.Execute("swipe right 200");
		Assert.Equal(1, Shown);
		s.Execute("flick left");
		Assert.Equal(2, Shown);
		s.Execute("tap " + W + "Icons/CharacterIcon(Clone)[0]");
		Assert.Equal(0, Shown);
		Assert.Contains("Haruto", s.Show());

		// Choosing while index 0 is shown makes Character_01 current. Reopening the popup later
		// shows index 0 again.
		s.Execute("tap " + W + "CharacterButton");
		Assert.Equal("Character_01", User.CurrentCharacter.CharacterID);

		s.Execute("tap " + W + "CloseButton");
		s.Execute("wait 1");
		Assert.Equal(TransitionMap.Status.AreaSelect, Map.State);
		Assert.Null(GameObject.Find(W));
		s.Execute("tap HeaderCanvas/CharacterButton");
		s.Execute("wait 1");
		Assert.NotNull(GameObject.Find(W + "CloseButton"));
		Assert.Equal(0, Shown);
	}

	[Fact]
	public void ReleaseTakesTheCostAndTooFewCoinsOpensShortage()
	{
		HostSession s = ToCharacterSelect(u =>
		{
			u.CharacterDataList["Character_02"].IsUnLock = u.CharacterDataList["Character_03"].IsUnLock = true;
			// Worked through: 6000 coins minus the 5000 release cost of icon 2 leaves 1000. The
			// next character then needs 2000 more, so its price is 3000.
			u.AddCoin(6000);
		});
		s.Execute("tap " + W + "Icons/CharacterIcon(Clone)[2]");
		Assert.Equal(5000, GameObject.Find(W + "ReleaseCost/Cost").GetComponent<NumberSpriteController>().NowValue);
		s.Execute("tap " + W + "ReleaseButton");
		Assert.Equal(TransitionMap.Status.ConfirmRelease, Map.State);
		Assert.Contains("5000", Text("ConfirmReleasePopup/Window/Content"));
		s.Execute("tap ConfirmReleasePopup/Window/YesButton");
		// The wait lets the release animation finish before the lock node is checked.
		s.Execute("wait 2");
		Assert.True(User.CharacterDataList["Character_03"].IsPlayable);
		Assert.Equal(1000, User.Coin);
		Assert.Null(GameObject.Find(W + "Scroll/Content/Character(Clone)[2]/Lock"));

		s.Execute("tap " + W + "LeftArrowButton");
		s.Execute("tap " + W + "ReleaseButton");
		Assert.Equal(TransitionMap.Status.CoinShortage, Map.State);
		Assert.Equal("You need 2000 more coins.", Text("CoinShortagePopup/Window/Content"));
		s.Execute("tap CoinShortagePopup/Window/NoButton");
		s.Execute("wait 1");
		Assert.Equal(TransitionMap.Status.CharacterSelect, Map.State);
		Assert.False(User.CharacterDataList["Character_02"].IsPlayable);
	}

	[Fact]
	public void LifeTradeVideoBuyAndShortage()
	{
		// 1000 free coins plus 300 paid coins make the 1300 shown in the trade window.
		HostSession s = ToMap(u => { u.AddCoin(1000); u.PaidCoin = 300; });
		s.Execute("tap AreaSelectCanvas/Button_1/Button");
		s.Execute("wait 1");
		// Lives are emptied after the list opens, so the stage tap leads to LifeEmptyPopup rather
		// than starting play.
		User.PlayerLife = 0;
		User.LifeRecoveryTime = 600f;
		s.Execute("tap StageSelectWindow/Canvas/Window/Scroll/Content/Item_01/Root/Base");
		s.Execute("tap LifeEmptyPopup/Window/YesButton");
		s.Execute("wait 1");
		Assert.Equal(TransitionMap.Status.LifeTrade, Map.State);
		Assert.Equal(1300, GameObject.Find(T + "Coin").GetComponent<NumberSpriteController>().NowValue);

		s.Execute("tap " + T + "ViewButton");
		s.Execute("wait 1");
		Assert.Equal(1, User.PlayerLife);
		Assert.Equal("You got a life!", Text("ItemGetPopup/Window/Content"));
		s.Execute("tap ItemGetPopup/Window/YesButton");
		s.Execute("wait 1");

		s.Execute("tap " + T + "TradeButton_1");
		Assert.Equal("Trade 500 coins for lives?", Text("ConfirmLifeUpPopup/Window/Content"));
		s.Execute("tap ConfirmLifeUpPopup/Window/YesButton");
		s.Execute("wait 1");
		// One life plus five from the trade gives 6. The 500-coin price came out of the free
		// coins, and the paid coins are untouched.
		Assert.Equal(6, User.PlayerLife);
		Assert.Equal(500, User.FreeCoin);
		Assert.Equal(300, User.PaidCoin);
		Assert.False(Interactable(T + "ViewButton"));

		s.Execute("tap " + T + "TradeButton_2");
		// The player now holds 500 free plus 300 paid, which is 800 coins. Being 100 short means
		// TradeButton_2 costs 900.
		Assert.Equal("You need 100 more coins.", Text("CoinShortagePopup/Window/Content"));
		s.Execute("tap CoinShortagePopup/Window/NoButton");
		s.Execute("wait 1");
		Assert.Equal(TransitionMap.Status.LifeTrade, Map.State);

		User.ShopTradeMaxLife = 2;
		User.AddCoin(15000);
		s.Execute("tap " + T + "TradeButton_5");
		Assert.Equal("Trade 15000 coins for lives?", Text("ConfirmLifeUpPopup/Window/Content"));
		s.Execute("tap ConfirmLifeUpPopup/Window/YesButton");
		s.Execute("wait 1");
		// Trading at ShopTradeMaxLife 2 raises it to 3, and MaxLife is expected to reach 6.
		Assert.Equal(3, User.ShopTradeMaxLife);
		Assert.Equal(6, User.MaxLife);

		User.PlayerLife = 990;
		User.ShopTradeMaxLife = 5;
		// These values are set directly, so a short wait lets frames run before the buttons'
		// interactable flags are read.
		s.Execute("wait 0.1");
		Assert.False(Interactable(T + "TradeButton_2"));
		Assert.True(Interactable(T + "TradeButton_1"));
		Assert.False(Interactable(T + "TradeButton_5"));
	}
}
