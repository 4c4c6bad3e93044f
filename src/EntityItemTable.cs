using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rows of the item table, loaded from Resources/ItemTable.asset.
/// </summary>
public class EntityItemTable : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[Serializable]
	public class Param
	{
		public string ID;
		public int Price;
		public int Life;
	}
}
