using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rows of the main story table, loaded from Resources/StoryTable.asset.
/// </summary>
public class EntityStoryTable : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[Serializable]
	public class Param
	{
		public string ScenarioID;
		public string Title;
		public string SubTitle;
	}
}
