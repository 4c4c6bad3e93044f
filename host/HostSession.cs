// Stand-in for the phone and Unity's player: boots the game and turns typed commands into taps, touches and keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class HostSession
{
	/// <summary>Seconds of frames run after a tap, flick, swipe or key.</summary>
	public const float CommandSeconds = 0.5f;

	private static readonly Vector2 Centre = new Vector2(360f, 640f);

	public bool Quitted { get; private set; }

	/// <summary>Starts the player: settings, scene builders, prefabs, then the Title scene and a few frames.</summary>
	public void Boot(string dataPath, bool offline = false)
	{
		// A player still running (an earlier session in the same process) ends first, so its objects leave static events.
		if (EngineHost.AllObjects().Any())
		{
			EngineHost.Quit();
		}
		EngineHost.Reset();
		FreshStatics();
		EngineHost.PersistentDataPath = dataPath;
		EngineHost.InternetReachable = !offline;
		CustomButton.ClickFrameCountList.Clear();

		Prefabs.Register();
		TitleScene.Register();
		StoryScene.Register();
		AreaMapScene.Register();
		MainGameScene.Register();
		DebugComponents.Register();
		if (DebugComponents.Enabled)
		{
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => DebugComponents.AddTo(scene.name);
		}

		EngineHost.Start("Title", typeof(Title).Assembly);
		EngineHost.RunFrames(3);
	}

	/// <summary>
	/// A new player process starts with fresh statics: an earlier session in this process leaves the singletons'
	/// quitting flags set, which a new process would not have.
	/// </summary>
	public static void FreshStatics()
	{
		foreach (Type type in typeof(Title).Assembly.GetTypes())
		{
			for (Type t = type.BaseType; t != null; t = t.BaseType)
			{
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(SingletonMonoBehaviour<>))
				{
					t.GetField("isQuitting", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
				}
			}
		}
	}

	/// <summary>Runs one command line and returns what it printed (logs included).</summary>
	public string Execute(string line)
	{
		TextWriter original = Console.Out;
		StringWriter capture = new StringWriter();
		Console.SetOut(capture);
		try
		{
			Run(line.Trim());
		}
		catch (Exception e)
		{
			capture.WriteLine("error: " + e.Message);
		}
		finally
		{
			Console.SetOut(original);
		}
		return capture.ToString();
	}

	private void Run(string line)
	{
		if (line.Length == 0)
		{
			return;
		}
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? "" : line.Substring(space + 1).Trim();

		switch (command.ToLowerInvariant())
		{
			case "tap":
				GameObject target = Find(arg);
				if (target == null || !EngineHost.Tap(target))
				{
					Console.WriteLine("tap: " + arg + " not reached");
				}
				EngineHost.Run(CommandSeconds);
				break;
			case "flick":
				Gesture(Direction(arg), 150f, 75f);
				break;
			case "swipe":
			{
				string[] parts = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length != 2)
				{
					throw new ArgumentException("usage: swipe <dir> <pixels>");
				}
				Gesture(Direction(parts[0]), float.Parse(parts[1], CultureInfo.InvariantCulture), 20f);
				break;
			}
			case "key":
				EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				EngineHost.Run(CommandSeconds);
				break;
			case "wait":
				EngineHost.Run(float.Parse(arg, CultureInfo.InvariantCulture));
				break;
			case "pause":
				// The app in the background while that many real seconds pass, then back in front.
				EngineHost.Pause(true);
				System.Threading.Thread.Sleep((int)(float.Parse(arg, CultureInfo.InvariantCulture) * 1000f));
				EngineHost.Pause(false);
				EngineHost.Run(CommandSeconds);
				break;
			case "show":
				Console.Write(Show());
				break;
			case "quit":
				EngineHost.Quit();
				Quitted = true;
				break;
			default:
				throw new ArgumentException("unknown command: " + command);
		}
	}

	/// <summary>A touch from the screen centre moving length pixels in steps of step pixels a frame, released, then 0.5 s of frames.</summary>
	private static void Gesture(Vector2 dir, float length, float step)
	{
		EngineHost.TouchBegin(Centre);
		EngineHost.Step();
		for (float moved = 0f; moved < length;)
		{
			moved = Math.Min(length, moved + step);
			EngineHost.TouchMove(Centre + dir * moved);
			EngineHost.Step();
		}
		EngineHost.TouchEnd();
		EngineHost.Run(CommandSeconds);
	}

	/// <summary>up, down, left, right and diagonals (upleft, downright, …) in screen coordinates (y up).</summary>
	private static Vector2 Direction(string name)
	{
		string n = name.ToLowerInvariant();
		Vector2 v = Vector2.zero;
		if (n.Contains("up")) v.y += 1f;
		if (n.Contains("down")) v.y -= 1f;
		if (n.Contains("left")) v.x -= 1f;
		if (n.Contains("right")) v.x += 1f;
		if (v == Vector2.zero)
		{
			throw new ArgumentException("unknown direction: " + name);
		}
		return v.normalized;
	}

	/// <summary>The active scene, the open popups and screen fades, the texts and numbers shown, and the buttons a tap can reach.</summary>
	public string Show()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("scene: " + EngineHost.ActiveSceneName);
		List<GameObject> active = EngineHost.AllObjects().Where(go => go != null && go.activeInHierarchy).ToList();

		foreach (GameObject go in active)
		{
			GameObject window = PopupWindow(go);
			if (window != null)
			{
				sb.AppendLine("popup: " + PathOf(go.transform));
			}
			ScreenFader fader = go.GetComponent<ScreenFader>();
			if (fader != null && fader.Time > 0f)
			{
				sb.AppendLine("fading " + EngineHost.Get<ScreenFader.Type>(fader, "type") + ": " + fader.Time.ToString("0.00", CultureInfo.InvariantCulture) + " s left");
			}
		}

		// What the screen shows outside the buttons: texts and numbers.
		foreach (GameObject go in active)
		{
			if (go.GetComponentInParent<Selectable>() != null)
			{
				continue;
			}
			NumberSpriteController number = go.GetComponent<NumberSpriteController>();
			Text text = go.GetComponent<Text>();
			if (number != null)
			{
				sb.AppendLine("number " + PathOf(go.transform) + ": " + number.NowValue.ToString(CultureInfo.InvariantCulture));
			}
			else if (text != null && !string.IsNullOrEmpty(text.text))
			{
				sb.AppendLine("text " + PathOf(go.transform) + ": " + text.text);
			}
		}

		foreach (GameObject go in active)
		{
			Selectable selectable = go.GetComponent<Selectable>();
			if (selectable == null || !EngineHost.Reachable(go))
			{
				continue;
			}
			List<string> shown = new List<string>();
			foreach (Text text in go.GetComponentsInChildren<Text>())
			{
				if (!string.IsNullOrEmpty(text.text)) shown.Add("\"" + text.text + "\"");
			}
			foreach (NumberSpriteController number in go.GetComponentsInChildren<NumberSpriteController>())
			{
				shown.Add(number.NowValue.ToString(CultureInfo.InvariantCulture));
			}
			sb.AppendLine("button: " + PathOf(go.transform) + (shown.Count > 0 ? " " + string.Join(" ", shown) : ""));
		}
		return sb.ToString();
	}

	/// <summary>The open window of a popup on the object (SSPopupController/CommonPopupController), else null.</summary>
	private static GameObject PopupWindow(GameObject go)
	{
		CommonPopupController popup = go.GetComponent<CommonPopupController>();
		if (popup == null)
		{
			return null;
		}
		GameObject window = EngineHost.Get<GameObject>(popup, "window");
		return window != null && window.activeInHierarchy ? window : null;
	}

	/// <summary>
	/// The object at path, like GameObject.Find over active objects; a segment "Name[n]" picks the n-th
	/// (from 0) of the active siblings of that name, as Show writes the paths of same-named siblings.
	/// </summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Trim('/').Split('/');
		IEnumerable<Transform> level = EngineHost.AllObjects().Where(go => go != null && go.transform.parent == null).Select(go => go.transform);
		Transform found = null;
		foreach (string part in parts)
		{
			string name = part;
			int nth = 0;
			int bracket = part.LastIndexOf('[');
			if (bracket > 0 && part.EndsWith("]") && int.TryParse(part.Substring(bracket + 1, part.Length - bracket - 2), out nth))
			{
				name = part.Substring(0, bracket);
			}
			found = level.Where(t => t.gameObject.activeInHierarchy && t.name == name).Skip(nth).FirstOrDefault();
			if (found == null)
			{
				return null;
			}
			level = Children(found);
		}
		return found.gameObject;
	}

	private static IEnumerable<Transform> Children(Transform t)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			yield return t.GetChild(i);
		}
	}

	/// <summary>The path Find reads back: names from the root, "[n]" where active siblings share the name.</summary>
	private static string PathOf(Transform t)
	{
		string path = null;
		for (; t != null; t = t.parent)
		{
			IEnumerable<Transform> siblings = t.parent != null ? Children(t.parent)
				: EngineHost.AllObjects().Where(go => go != null && go.transform.parent == null).Select(go => go.transform);
			List<Transform> same = siblings.Where(s => s.gameObject.activeInHierarchy && s.name == t.name).ToList();
			string part = same.Count > 1 ? t.name + "[" + same.IndexOf(t) + "]" : t.name;
			path = path == null ? part : part + "/" + path;
		}
		return path;
	}
}
