/*
 * Holds one character's record: the constructor copies ID, name, description and release cost from
 * CharacterTable by index, leaving the flags and counts at false and zero.
 */
using UnityEngine;

public class CharacterData
{
	public int Index;
	public string CharacterID;
	public string Name;
	public string Description;
	public int ReleaseCost;
	public bool IsPlayable;
	public bool IsUnLock;
	public int SkillCount;
	public int ClearStageCount;

	public CharacterData(int index)
	{
		this.Index = index;
		this.CharacterID = CharacterTable.GetID(index);
		this.Name = CharacterTable.GetName(index);
		this.Description = CharacterTable.GetDescription(index);
		this.ReleaseCost = CharacterTable.GetReleaseCost(index);
	}
}
