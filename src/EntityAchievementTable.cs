using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rows of the achievement table, loaded from Resources/AchievementTable.asset.
/// </summary>
public class EntityAchievementTable : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[Serializable]
	public class Param
	{
		public string ID;
		public string Title;
	}
}
