using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rows of the stage table, loaded from Resources/StageTable.asset.
/// </summary>
public class EntityStageTable : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[Serializable]
	public class Param
	{
		public string ID;
		public int Index;
		public string Title;
		public int TutorialID;
	}
}
