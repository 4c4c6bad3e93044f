using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StageTests
{
	static UserData User { get { return ApplicationManager.Instance.UserData; } }
	static PlayerController Player { get { return PlayerManager.Instance.PlayerController; } }

	/// <summary>A stage layout: the given rows at the bottom of the 22-row grid.</summary>
	static string Layout(int playerX, int playerY, int goalX, int goalY, int[] pieces, params string[] bottomRows)
	{
		StageJsonData data = new StageJsonData();
		data.playerPositionX = playerX - 1;
		data.playerPositionY = playerY;
		data.goalX = goalX;
		data.goalY = goalY;
		data.pieces = pieces;
		data.map = Enumerable.Repeat(new string('0', 17), 22 - bottomRows.Length).Concat(bottomRows).ToArray();
		return JsonUtility.ToJson(data);
	}

	const string Floor = "11111111111111111";

	/// <summary>Boots, then loads MainGame on the stage (its layout replaced when given) and waits for the start.</summary>
	static HostSession Play(int area, int stage, string layout = null)
	{
		HostSession session = new HostSession();
		session.Boot(Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
		if (layout != null)
		{
			EngineHost.RegisterResource(string.Format("Stage/Stage_{0}_{1:00}", area, stage), new TextAsset(layout));
		}
		StageManager.Instance.AreaID = area;
		StageManager.Instance.StageID = stage;
		SceneManager.LoadScene("MainGame");
		session.Execute("wait 2");
		return session;
	}

	[Fact]
	public void Explore()
	{
		HostSession s = Play(1, 4);
		for (int i = 0; i < 40; i++)
		{
			Console.WriteLine(string.Format("t={0:F1} {1} {2} piece={3} {4}", Time.timeSinceLevelLoad, Player.State, Player.transform.localPosition, OperationBlockManager.Instance.PieceController.transform.localPosition, EngineHost.ActiveSceneName));
			s.Execute(i == 2 || i == 3 ? "flick down" : "wait 0.5");
		}
		Console.WriteLine(s.Show());
	}
}
