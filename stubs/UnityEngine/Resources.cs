// Stand-in of the Unity engine: Resources (registered assets and prefabs, then data files beside UnityEngine.dll), ScriptableObject, TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, Func<GameObject>> s_Prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		internal static void Reset()
		{
			s_Registered.Clear();
			s_Prefabs.Clear();
			s_Cache.Clear();
		}

		internal static void Forget(Object asset)
		{
			foreach (string key in s_Cache.Where(p => ReferenceEquals(p.Value, asset)).Select(p => p.Key).ToList()) s_Cache.Remove(key);
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		/// <summary>The asset at path if it is of that type (a component type finds the component on a prefab's root).</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Find(path);
			if (asset == null) return null;
			if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
			if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
			return null;
		}

		static Object Find(string path)
		{
			if (s_Registered.TryGetValue(path, out Object asset)) return asset;
			if (s_Cache.TryGetValue(path, out asset) && asset != null) return asset;
			asset = s_Prefabs.TryGetValue(path, out Func<GameObject> build) ? Engine.BuildPrefab(build) : LoadFile(path);
			if ((object)asset != null) s_Cache[path] = asset;
			return asset;
		}

		/// <summary>Resources/&lt;path&gt;.asset (JSON of a ScriptableObject naming its "class"), else .json / .txt as a TextAsset.</summary>
		static Object LoadFile(string path)
		{
			string file = Path.Combine(Path.GetDirectoryName(new Uri(typeof(Object).Assembly.CodeBase).LocalPath), "Resources", path);
			string name = Path.GetFileName(path);
			if (File.Exists(file + ".asset"))
			{
				string json = File.ReadAllText(file + ".asset");
				string cls = (string)JObject.Parse(json)["class"];
				Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(cls ?? "")).FirstOrDefault(t => t != null);
				if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type))
				{
					Debug.LogError("Resources: " + path + ".asset names no ScriptableObject class ('" + cls + "')");
					return null;
				}
				var asset = (ScriptableObject)Activator.CreateInstance(type, true);
				JsonUtility.FromJsonOverwrite(json, asset);
				asset.name = name;
				ScriptableObject.Awaken(asset);
				return asset;
			}
			// Only .json and .txt files become a TextAsset in this stub; Unity also loads other
			// text and binary extensions, such as .xml, .csv or .bytes, as TextAssets.
			foreach (string ext in new[] { ".json", ".txt" })
				if (File.Exists(file + ext)) return new TextAsset(File.ReadAllText(file + ext)) { name = name };
			return null;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			if ((object)assetToUnload == null) return;
			if (assetToUnload is GameObject || assetToUnload is Component)
			{
				Debug.LogError("Resources.UnloadAsset: not for a GameObject or component");
				return;
			}
			Forget(assetToUnload);
		}

		/// <summary>
		/// This stub frees nothing and returns a fresh AsyncOperation; Unity's call unloads the
		/// assets that nothing references any more.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			Awaken(so);
			return so;
		}

		/// <summary>Awake then OnEnable, as Unity calls them on a created or loaded ScriptableObject.</summary>
		internal static void Awaken(ScriptableObject so)
		{
			foreach (string message in new[] { "Awake", "OnEnable" })
			{
				System.Reflection.MethodInfo mi = null;
				for (Type t = so.GetType(); mi == null && t != typeof(ScriptableObject); t = t.BaseType)
					mi = t.GetMethod(message, System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				try { mi?.Invoke(so, null); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}

	public class TextAsset : Object
	{
		readonly string m_Text;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Text = text; }
		public string text { get { return m_Text; } }
		public override string ToString() { return m_Text; }
	}
}
