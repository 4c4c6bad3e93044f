/*
 * Holds one stage's record: IndexAll keeps the index passed in, while Index, StageID, Title and
 * TutorialID come from StageTable for it. Rank, score, flags and counts stay at their defaults.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageData
{
	public int				IndexAll					{ set; get; }
	public int				Index						{ set; get; }
	public string			StageID						{ set; get; }
	public string			Title						{ set; get; }
	public int				ClearRank					{ set; get; }
	public List<string>		ClearCharacterList			{ set; get; }

	public bool				IsPlayable					{ set; get; }
	public bool				IsPlayed					{ set; get; }
	public bool				IsClear						{ set; get; }

	public int				TutorialID					{ set; get; }

	public List<int>		CollectCoinList				{ set; get; }
	public List<int>		CollectLifeUpList			{ set; get; }

	public int		    	HighScore					{ set; get; }

	public bool				IsCollectSecretItem			{ set; get; }

	public int				GameOverCount				{ set; get; }

	public bool				IsGetClearRank5				{ set; get; }

	public bool				IsSkip						{ set; get; }

	public StageData(int index)
	{
		this.IndexAll = index;
		// Index is whatever StageTable.GetIndex maps IndexAll to, so the two may differ.
		this.Index = StageTable.GetIndex(index);
		this.StageID = StageTable.GetID(index);
		this.Title = StageTable.GetTitle(index);
		// The three lists start empty rather than null, so callers can add to them at once.
		this.ClearCharacterList = new List<string>();
		this.CollectCoinList = new List<int>();
        this.CollectLifeUpList = new List<int>();
        this.TutorialID = StageTable.GetTutorialID(index);
	}
}
