using System.Collections.Generic;
using UnityEngine;

public static class GetAllChildren
{
	/// <summary>
	/// Every descendant of obj (not obj itself), depth first.
	/// </summary>
	public static List<GameObject> GetAll(GameObject obj)
	{
		List<GameObject> all = new List<GameObject>();
		foreach (Transform child in obj.transform)
		{
			all.Add(child.gameObject);
			all.AddRange(GetAll(child.gameObject));
		}
		return all;
	}
}
