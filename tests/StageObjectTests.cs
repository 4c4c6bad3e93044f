/*
 * Plays MainGame on small hand-built layouts to check the stage objects: enemies, items, fires,
 * warps, special blocks, skills, robots and generators. Layout builds a 22-row, 17-column map;
 * Enemy and Item build its entries. Play boots a fresh save, registers the layout as the
 * Stage/Stage_1_04 resource, picks the character, loads MainGame as stage 1-4 and waits two
 * seconds. Tests then wait, tap or flick through session commands and read manager state,
 * positions and achievement step counts.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StageObjectTests
{
	/// <summary>
	/// These getters are evaluated on each access, so after a scene reload they read the current
	/// managers.
	/// </summary>
	static PlayerController Player { get { return PlayerManager.Instance.PlayerController; } }
	static CharacterBaseController[] Enemies { get { return EnemyManager.Instance.EnemyControllers; } }

	/// <summary>
	/// A 17-column row with blocks only at the two edges; Floor fills every column.
	/// </summary>
	const string Wall = "10000000000000001";
	const string Floor = "11111111111111111";

	/// <summary>A layout: the player at column 1 of row 20 on a walled floor (row 21), the goal far away unless set.</summary>
	static StageJsonData Layout(string floor = Floor)
	{
		StageJsonData data = new StageJsonData();
		// The stored x is one less than the column (StageTests.Layout stores playerX - 1), so 0
		// here is column 1.
		data.playerPositionX = 0;
		data.playerPositionY = 20;
		// The goal at column 15, row 2 sits high in the empty rows, out of the player's path
		// unless a test moves it.
		data.goalX = 15;
		data.goalY = 2;
		data.pieces = new[] { 0, 0, 0 };
		// A long fall interval; tests that want the piece to come down on its own set 0.2.
		data.fallInterval = 100f;
		// Twenty empty rows (indices 0-19), then Wall at index 20 and the floor at index 21. The
		// player on row 20 stands on the floor, between the side walls.
		data.map = Enumerable.Repeat("00000000000000000", 20).Concat(new[] { Wall, floor }).ToArray();
		return data;
	}

	/// <summary>
	/// By default the enemy stands on the player's row, with direction 1.
	/// </summary>
	static StageJsonData.EnemyJson Enemy(CharacterBaseController.Type type, int x, int y = 20, int dir = 1)
	{
		return new StageJsonData.EnemyJson { type = (int)type, x = x, y = y, dir = dir };
	}

	static StageJsonData.ItemJson Item(ItemController.Type type, int x, int id = -1)
	{
		// One id fills both coinID and lifeUpID; the default -1 is a coin with no ID, which comes
		// back on every play.
		return new StageJsonData.ItemJson { type = (int)type, x = x, y = 20, coinID = id, lifeUpID = id };
	}

	/// <summary>Boots, picks the character, loads MainGame on the layout and waits for the start sequence.</summary>
	static HostSession Play(StageJsonData layout, string character = "Character_01")
	{
		HostSession session = new HostSession();
		session.Boot(Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
		// Registered after Boot and before the scene loads, so MainGame reads this layout for area
		// 1, stage 4.
		EngineHost.RegisterResource("Stage/Stage_1_04", new TextAsset(JsonUtility.ToJson(layout)));
		ApplicationManager.Instance.UserData.CurrentCharacter = ApplicationManager.Instance.UserData.CharacterDataList[character];
		StageManager.Instance.AreaID = 1;
		StageManager.Instance.StageID = 4;
		SceneManager.LoadScene("MainGame");
		session.Execute("wait 2");
		return session;
	}

	static int Steps(int achievement)
	{
		// Turns the achievement index into its ID through AchievementTable and reads the
		// platform's current step count.
		return PlayGamesPlatform.Instance.GetSteps(AchievementTable.GetID(achievement));
	}

	[Fact]
	public void EnemyWalksToThePlayerAndKillsIt()
	{
		StageJsonData layout = Layout();
		layout.enemies.Add(Enemy(CharacterBaseController.Type.Walking, 8));
		HostSession session = Play(layout);
		Assert.IsType<WalkingEnemyController>(Enemies[0]);
		Assert.Equal(1, EnemyManager.Instance.EnemyCount);
		float x = Enemies[0].transform.localPosition.x;

		session.Execute("wait 6");
		// A smaller x means the enemy has moved left, toward the player at column 1.
		Assert.True(Enemies[0].transform.localPosition.x < x);
		Assert.Equal(PlayerController.Dead.Enemy, Player.DeadType);
		Assert.True(StageManager.Instance.IsStageFailed);
	}

	[Fact]
	public void PieceCrushesAnEnemyForScoreAndStrikeAchievement()
	{
		StageJsonData layout = Layout();
		// Blocks at columns 7 and 9 in rows 19 and 20 make a one-column well at column 8, where
		// the enemy stands. A 0.2 fall interval brings the piece down into the well.
		layout.map[19] = "00000001010000000";
		layout.map[20] = "10000001010000001";
		layout.fallInterval = 0.2f;
		layout.enemies.Add(Enemy(CharacterBaseController.Type.Walking, 8));
		HostSession session = Play(layout);
		int walking = Steps(41);

		session.Execute("wait 7");
		Assert.Null(Enemies[0]);
		// 100 points per crushed enemy; the bomb test expects 300 for three.
		Assert.Equal(100, StageManager.Instance.Score);
		Assert.Equal(walking + 1, Steps(41));
	}

	[Fact]
	public void BarrierSkillTakesOneEnemyHit()
	{
		StageJsonData layout = Layout();
		layout.enemies.Add(Enemy(CharacterBaseController.Type.Walking, 8));
		HostSession session = Play(layout, "Character_02");
		session.Execute("tap ScreenUICanvas/Guide/SkillButton");
		Assert.True(Player.IsCheckEquipSkillBarrier());
		// One use of the skill is recorded under Character_02.
		Assert.Equal(1, ApplicationManager.Instance.UserData.SkillCount["Character_02"]);

		session.Execute("wait 5");
		Assert.NotEqual(CharacterBaseController.Status.Dead, Player.State);
		// The enemy reached the player, but the barrier took the hit and is gone afterwards.
		Assert.False(Player.IsCheckEquipSkillBarrier());
	}

	[Fact]
	public void BombStrikesEveryEnemyForScoreAndAchievements()
	{
		StageJsonData layout = Layout();
		layout.items.Add(Item(ItemController.Type.Bomb, 3));
		// A walking enemy at column 12 facing direction 0, a floating one high above it at row 10,
		// and a snap enemy at column 14.
		layout.enemies.Add(Enemy(CharacterBaseController.Type.Walking, 12, 20, 0));
		layout.enemies.Add(Enemy(CharacterBaseController.Type.Floating, 12, 10));
		layout.enemies.Add(Enemy(CharacterBaseController.Type.Snap, 14));
		HostSession session = Play(layout);
		Assert.IsType<SnapEnemyController>(Enemies[2]);
		int walking = Steps(41), snap = Steps(42), floating = Steps(43), total = Steps(38);

		session.Execute("wait 3");
		Assert.Empty(StageManager.Instance.ItemControllerList);
		Assert.All(Enemies, enemy => Assert.Null(enemy));
		Assert.Equal(300, StageManager.Instance.Score);
		Assert.Equal(0, EnemyManager.Instance.EnemyCount);
		// Each type's counter rises by one and index 38 rises by three, one for each enemy struck.
		Assert.Equal(new[] { walking + 1, snap + 1, floating + 1, total + 3 }, new[] { Steps(41), Steps(42), Steps(43), Steps(38) });
	}

	[Fact]
	public void ItemsOnThePathAreCollected()
	{
		StageJsonData layout = Layout();
		layout.items.Add(Item(ItemController.Type.Coin, 2, 3));
		layout.items.Add(Item(ItemController.Type.ScoreUp1, 3));
		layout.items.Add(Item(ItemController.Type.LifeUp, 4, 1));
		layout.items.Add(Item(ItemController.Type.Secret, 5));
		layout.items.Add(Item(ItemController.Type.Barrier, 6));
		HostSession session = Play(layout);
		UserData user = ApplicationManager.Instance.UserData;
		// Lives are read after boot, so the check counts the one life-up collected.
		int life = user.PlayerLife;

		session.Execute("wait 6");
		Assert.Empty(StageManager.Instance.ItemControllerList);
		Assert.Equal(55, StageManager.Instance.CollectCoin);
		// Only the coin with ID 3 is recorded; items without an id pass -1.
		Assert.Equal(new[] { 3 }, StageManager.Instance.CollectCoinList);
		Assert.Equal(20000, StageManager.Instance.Score);
		Assert.Contains(1, user.StageDataList[StageManager.Instance.CurrentStageID].CollectLifeUpList);
		Assert.Equal(life + 1, user.PlayerLife);
		Assert.True(StageManager.Instance.IsCollectSecretItem);
		Assert.True(GameObject.Find("BlockCanvas/Player/Barrier").activeSelf);
	}

	[Fact]
	public void APieceCrushesAnItemAndAnItemThatFallsOutIsRemoved()
	{
		// The floor has a gap at column 12. The score item placed at row 10 of that column falls
		// through it, while the coin at column 8 is under the falling piece.
		StageJsonData layout = Layout("11111111111101111");
		layout.fallInterval = 0.2f;
		layout.items.Add(Item(ItemController.Type.Coin, 8, 1));
		layout.items.Add(new StageJsonData.ItemJson { type = (int)ItemController.Type.ScoreUp1, x = 12, y = 10 });
		HostSession session = Play(layout);
		Assert.Equal(2, StageManager.Instance.ItemControllerList.Count);

		session.Execute("wait 9");
		Assert.Empty(StageManager.Instance.ItemControllerList);
		// Neither removal adds coins or score: both totals stay 0.
		Assert.Equal(0, StageManager.Instance.CollectCoin + StageManager.Instance.Score);
	}

	[Fact]
	public void ACoinCollectedOnAClearIsNotPlacedOnTheNextPlay()
	{
		StageJsonData layout = Layout();
		// The goal at column 5 is reached after passing the coin with ID 0 at column 3; the coin
		// at column 8 lies beyond the goal.
		layout.goalX = 5;
		layout.goalY = 20;
		layout.items.Add(Item(ItemController.Type.Coin, 3, 0));
		layout.items.Add(Item(ItemController.Type.Coin, 8));
		HostSession session = Play(layout);
		session.Execute("wait 8");
		Assert.True(StageManager.Instance.IsStageClear);
		Assert.Equal(new[] { 0 }, ApplicationManager.Instance.UserData.StageDataList["Stage_1_04"].CollectCoinList);

		// Reloading the same scene reuses the stage resource registered by Play.
		SceneManager.LoadScene("MainGame");
		session.Execute("wait 2");
		// The collected coin stays collected; a coin without an ID always comes back.
		Assert.Equal(new[] { -1 }, StageManager.Instance.ItemControllerList.Select(item => item.CoinID));
	}

	[Fact]
	public void TimeStopFreezesEnemiesForItsTime()
	{
		StageJsonData layout = Layout();
		layout.items.Add(Item(ItemController.Type.TimeStop, 2));
		layout.enemies.Add(Enemy(CharacterBaseController.Type.Walking, 14));
		HostSession session = Play(layout);

		// The time-stop item at column 2 is picked up within the first second.
		session.Execute("wait 1");
		Assert.True(StageObjectManager.Instance.IsTimeStop);
		float x = Enemies[0].transform.localPosition.x;
		session.Execute("wait 3");
		// Over 3 seconds of stop the enemy neither moves nor animates.
		Assert.Equal(x, Enemies[0].transform.localPosition.x);
		Assert.Equal(0f, Enemies[0].Animator.speed);

		// 2.5 more seconds (6.5 in total since play began) take the stop past its end, and the
		// enemy walks left again.
		session.Execute("wait 2.5");
		Assert.False(StageObjectManager.Instance.IsTimeStop);
		Assert.True(Enemies[0].transform.localPosition.x < x);
	}

	[Fact]
	public void FireBurnsThePlayer()
	{
		StageJsonData layout = Layout();
		layout.fires.Add(new StageJsonData.PositionJson { x = 4, y = 20 });
		HostSession session = Play(layout);

		session.Execute("wait 5");
		Assert.Equal(PlayerController.Dead.Fire, Player.DeadType);
		Assert.True(StageManager.Instance.IsStageFailed);
	}

	[Fact]
	public void WarpMovesThePlayerToItsPair()
	{
		StageJsonData layout = Layout();
		layout.warps.Add(new StageJsonData.WarpJson { inX = 4, inY = 20, outX = 12, outY = 20 });
		HostSession session = Play(layout);

		session.Execute("wait 5");
		// Columns are 72 apart (the robot offset below uses 7 * 72). The bound 12 * 72 - 576 = 288
		// requires the player to be at or past that x after the warp.
		Assert.True(Player.transform.localPosition.x >= 12 * 72 - 576);
	}

	[Fact]
	public void DamageBlockKillsAndConveyorCarries()
	{
		StageJsonData layout = Layout("11155551113111111");
		// dirMap holds 22 rows, so its last row lines up with the floor row and gives values for
		// the same columns as the digits there.
		layout.dirMap = Enumerable.Repeat("00000000000000000", 21).Concat(new[] { "00022220001000000" }).ToArray();
		HostSession session = Play(layout);

		session.Execute("wait 3");
		// 3 * 72 - 504 = -288 is the x the player must be past after 3 seconds; the death comes
		// within 5 more.
		Assert.True(Player.transform.localPosition.x > 3 * 72 - 504);
		session.Execute("wait 5");
		Assert.Equal(PlayerController.Dead.Damage, Player.DeadType);
	}

	[Fact]
	public void ShurikenDefeatsOnlyTheFirstEnemyInItsRow()
	{
		StageJsonData layout = Layout();
		// Both enemies face direction 0 on the player's row, the nearer at column 8.
		layout.enemies.Add(Enemy(CharacterBaseController.Type.Walking, 8, 20, 0));
		layout.enemies.Add(Enemy(CharacterBaseController.Type.Walking, 10, 20, 0));
		HostSession session = Play(layout);

		session.Execute("tap ScreenUICanvas/Guide/SkillButton");
		session.Execute("wait 1");
		Assert.Null(Enemies[0]);
		Assert.NotNull(Enemies[1]);
		Assert.Equal(100, StageManager.Instance.Score);
		// No shuriken object remains under BlockCanvas once it has hit.
		Assert.Empty(GameObject.Find("BlockCanvas").GetComponentsInChildren<ShurikenController>());
		Assert.Equal(1, ApplicationManager.Instance.UserData.SkillCount["Character_01"]);
	}

	[Fact]
	public void RobotSkillCallsUpToFiveRobots()
	{
		HostSession session = Play(Layout(), "Character_03");
		for (int i = 0; i < 5; i++)
		{
			session.Execute("tap ScreenUICanvas/Guide/SkillButton");
		}
		Assert.Equal(5, PlayerManager.Instance.SkillRobotCount);
		RobotController[] robots = GameObject.Find("BlockCanvas").GetComponentsInChildren<RobotController>();
		Assert.Equal(5, robots.Length);
		Assert.Contains(robots, robot => robot.State == CharacterBaseController.Status.Walk);
		// The sixth tap's result reports "not reached", and the robot count stays at five.
		Assert.Contains("not reached", session.Execute("tap ScreenUICanvas/Guide/SkillButton"));
		Assert.Equal(5, PlayerManager.Instance.SkillRobotCount);
	}

	[Fact]
	public void APieceDroppedOnABoxedRobotCrushesIt()
	{
		StageJsonData layout = Layout();
		// Blocks at columns 0 and 2 box the player at column 1; blocks at 7 and 9 make the box at
		// column 8 that the robot is placed in.
		layout.map[19] = "10100001010000000";
		layout.map[20] = "10100001010000001";
		HostSession session = Play(layout);
		// A robot (as Character_03's skill calls it) in the box at column 8, under the falling piece; the player stays boxed at column 1.
		RobotManager.Instance.Create(Player.transform.localPosition + new Vector3(7 * 72f, 0f, 0f), CharacterBaseController.Dir.Right);

		// Two downward flicks drop the piece into the robot's box.
		session.Execute("flick down");
		session.Execute("flick down");
		session.Execute("wait 4");

		Assert.Empty(RobotManager.Instance.RobotControllers);
		Assert.Equal(0, PlayerManager.Instance.SkillRobotCount);
		// Only the robot is crushed; the boxed player survives.
		Assert.False(StageManager.Instance.IsStageFailed);
	}

	[Fact]
	public void BoringEnemyDrillsThroughABreakBlock()
	{
		// The floor row has a 2 at column 12. Blocks at columns 11 and 13 in rows 19-20 box the
		// boring enemy above that cell.
		StageJsonData layout = Layout("11111111111121111");
		layout.map[19] = "00000000000101000";
		layout.map[20] = "10000000000101001";
		layout.enemies.Add(Enemy(CharacterBaseController.Type.Boring, 12));
		HostSession session = Play(layout);
		// The floor block under the enemy (column 12, row 21) is taken before play, so its removal
		// from the cache can be checked.
		BlockData block = StageManager.PlacementBlockData[12, 21];

		session.Execute("wait 7");
		Assert.DoesNotContain(block, StageManager.BlockDataCacheList);
		Assert.Equal(100, StageManager.Instance.Score);
	}

	[Fact]
	public void GeneratorReleasesFloatingEnemiesUpToItsMax()
	{
		StageJsonData layout = Layout();
		// Releases at 0.5-second intervals and stops at 2.
		layout.enemyGenerators.Add(new StageJsonData.GeneratorJson { x = 14, y = 5, type = (int)CharacterBaseController.Type.Floating, interval = 0.5f, max = 2 });
		HostSession session = Play(layout);

		session.Execute("wait 2");
		Assert.Equal(2, Enemies.Count(enemy => enemy is FloatingEnemyController));
		// The two released enemies exist, but EnemyCount stays 0: generated enemies are not
		// counted in it.
		Assert.Equal(0, EnemyManager.Instance.EnemyCount);
	}
}
