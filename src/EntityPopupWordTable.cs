using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rows of the popup word table, loaded from Resources/PopupWordTable.asset.
/// </summary>
public class EntityPopupWordTable : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[Serializable]
	public class Param
	{
		public string Code;
		public string Word;
	}
}
