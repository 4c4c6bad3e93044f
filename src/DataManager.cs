using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

/// <summary>
/// Keeps the player's UserData in a JSON file under Application.persistentDataPath.
/// </summary>
public static class DataManager
{
	private const string FileName = "UserData.json";

	/// <summary>
	/// References are kept, so CurrentCharacter stays the same object as its entry in
	/// CharacterDataList after a load.
	/// </summary>
	private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
	{
		ContractResolver = new SaveContractResolver(),
		PreserveReferencesHandling = PreserveReferencesHandling.Objects,
		ObjectCreationHandling = ObjectCreationHandling.Replace,
	};

	public static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, FileName); }
	}

	public static void SaveData()
	{
		UserData userData = ApplicationManager.Instance.UserData;

		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(FilePath, JsonConvert.SerializeObject(userData, Formatting.Indented, settings));
	}

	/// <summary>
	/// The saved data, or null when nothing has been saved yet.
	/// </summary>
	public static UserData Load()
	{
		if (!File.Exists(FilePath))
		{
			return null;
		}
		return JsonConvert.DeserializeObject<UserData>(File.ReadAllText(FilePath), settings);
	}

	private class SaveContractResolver : DefaultContractResolver
	{
		/// <summary>
		/// Engine structs (Vector2) are saved as their fields, as Unity does.
		/// </summary>
		protected override List<MemberInfo> GetSerializableMembers(Type objectType)
		{
			if (objectType.IsValueType && objectType.Namespace == "UnityEngine")
			{
				return objectType.GetFields(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>().ToList();
			}
			return base.GetSerializableMembers(objectType);
		}

		/// <summary>
		/// The data classes fill themselves from the master tables in their constructors; a load
		/// takes every value from the file instead, so the objects are made without running them.
		/// </summary>
		protected override JsonObjectContract CreateObjectContract(Type objectType)
		{
			JsonObjectContract contract = base.CreateObjectContract(objectType);
			if (!objectType.IsValueType)
			{
				contract.DefaultCreator = () => FormatterServices.GetUninitializedObject(objectType);
			}
			return contract;
		}
	}
}
