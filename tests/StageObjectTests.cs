using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StageObjectTests
{
	static PlayerController Player { get { return PlayerManager.Instance.PlayerController; } }
	static CharacterBaseController[] Enemies { get { return EnemyManager.Instance.EnemyControllers; } }

	const string Wall = "10000000000000001";
	const string Floor = "11111111111111111";

	/// <summary>A layout: the player at column 1 of row 20 on a walled floor (row 21), the goal far away unless set.</summary>
	static StageJsonData Layout(string floor = Floor)
	{
		StageJsonData data = new StageJsonData();
		data.playerPositionX = 0;
		data.playerPositionY = 20;
		data.goalX = 15;
		data.goalY = 2;
		data.pieces = new[] { 0, 0, 0 };
		data.fallInterval = 100f;
		data.map = Enumerable.Repeat("00000000000000000", 20).Concat(new[] { Wall, floor }).ToArray();
		return data;
	}

	static StageJsonData.EnemyJson Enemy(CharacterBaseController.Type type, int x, int y = 20, int dir = 1)
	{
		return new StageJsonData.EnemyJson { type = (int)type, x = x, y = y, dir = dir };
	}

	static StageJsonData.ItemJson Item(ItemController.Type type, int x, int id = -1)
	{
		return new StageJsonData.ItemJson { type = (int)type, x = x, y = 20, coinID = id, lifeUpID = id };
	}

	/// <summary>Boots, picks the character, loads MainGame on the layout and waits for the start sequence.</summary>
	static HostSession Play(StageJsonData layout, string character = "Character_01")
	{
		HostSession session = new HostSession();
		session.Boot(Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
		EngineHost.RegisterResource("Stage/Stage_1_01", new TextAsset(JsonUtility.ToJson(layout)));
		ApplicationManager.Instance.UserData.CurrentCharacter = ApplicationManager.Instance.UserData.CharacterDataList[character];
		StageManager.Instance.AreaID = 1;
		StageManager.Instance.StageID = 1;
		SceneManager.LoadScene("MainGame");
		session.Execute("wait 2");
		return session;
	}

	[Fact]
	public void Explore()
	{
		StageJsonData layout = Layout();
		layout.enemies.Add(Enemy(CharacterBaseController.Type.Walking, 8));
		HostSession s = Play(layout);
		for (int i = 0; i < 20; i++)
		{
			Console.WriteLine(string.Format("t={0:F1} player {1} {2} enemy {3} {4} failed={5}", Time.timeSinceLevelLoad, Player.State, Player.transform.localPosition,
				Enemies[0] == null ? "-" : Enemies[0].State.ToString(), Enemies[0] == null ? "" : Enemies[0].transform.localPosition.ToString(), StageManager.Instance.IsStageFailed));
			s.Execute("wait 0.5");
		}
	}
}
