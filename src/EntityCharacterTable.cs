using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rows of the character table, loaded from Resources/CharacterTable.asset.
/// </summary>
public class EntityCharacterTable : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[Serializable]
	public class Param
	{
		public string ID;
		public string[] Name;
		public string[] Description;
		public int ReleaseCost;
	}
}
