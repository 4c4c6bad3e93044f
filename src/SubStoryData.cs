/*
 * Holds one side-story entry filled from SubStoryTable by index, with both flags false;
 * KeyAchievementID and ReleaseHint are left unset.
 */
using UnityEngine;

public class SubStoryData
{
	public		int			Index			{ set; get; }
	public		string		CharacterID		{ set; get; }
	public		string		ScenarioID		{ set; get; }
	public		string		Title			{ set; get; }
	public		string		KeyAchievementID{ set; get; }
	public		string		ReleaseHint		{ set; get; }
	public		bool		IsRelased		{ set; get; }
	public		bool		IsRead			{ set; get; }



	public		SubStoryData( int index )
	{
		this.Index				= index;
		this.CharacterID		= SubStoryTable.GetCharacterID( index );
		this.ScenarioID			= SubStoryTable.GetScenarioID( index ); 
		this.Title				= SubStoryTable.GetTitle( index );
		this.IsRelased			= false;
		this.IsRead				= false;
	}



	/// <summary>
	/// Builds the ID from the selected character's index and the given index, each made one-based
	/// and zero-padded: character index 0 with index 4 gives SubScenario_01_005.
	/// </summary>
	public	static	string		GetScenarioID( int index )
	{
		return string.Format
				(	"SubScenario_{0:D2}_{1:D3}"
				,	ApplicationManager.Instance.SelectCharacterData.Index + 1
				,	index + 1
				);
	}
}
