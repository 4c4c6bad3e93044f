using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rows of the sub story table, loaded from Resources/SubStoryTable.asset.
/// </summary>
public class EntitySubStoryTable : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[Serializable]
	public class Param
	{
		public string ScenarioID;
		public string CharacterID;
		public string Title;
	}
}
