/*
 * Holds one story entry: scenario ID, title and subtitle come from StoryTable by index, and both
 * flags start false.
 */
using	UnityEngine;

/// <summary>
/// データ
/// </summary>
public class StoryData
{
	public int		Index		{ set; get; }
	public string	ScenarioID	{ set; get; }
	public string	Title		{ set; get; }
	public string	SubTitle	{ set; get; }
	public bool		IsRead		{ set; get; }
	public bool		IsRelased	{ set; get; }


	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="index">インデックス</param>
	public		StoryData( int index )
	{
		this.Index			= index;
		this.ScenarioID		= StoryTable.GetScenarioID( index );
		this.Title			= StoryTable.GetTitle( index );
		this.SubTitle		= StoryTable.GetSubTitle( index );

		// The text "Null" from the table becomes an empty subtitle; an actual null passes through
		// unchanged.
		if( this.SubTitle == "Null" )
		{	this.SubTitle	= string.Empty;	
		}

		this.IsRead			= false;
		this.IsRelased		= false;
	}
}
