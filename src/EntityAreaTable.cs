using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rows of the area table, loaded from Resources/AreaTable.asset.
/// </summary>
public class EntityAreaTable : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[Serializable]
	public class Param
	{
		public string AreaID;
		public string[] Items;
	}
}
