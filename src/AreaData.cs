/*
 * Holds one area's progress: the constructor takes the area ID from AreaTable for the index and
 * starts it not released, not cleared, with zero score and zero stage clears.
 */
using UnityEngine;

public class AreaData
{
	public int    Index               { set; get; }
	public string AreaID              { set; get; }
	public bool   IsRelased           { set; get; }
	public bool   IsCleared           { set; get; }
	public int    Score               { set; get; }
	public bool   IsMaxLifeUp         { set; get; }
	public int    StageClearCount     { set; get; }

	public AreaData(int index)
	{
		this.Index              = index;
		this.AreaID             = AreaTable.GetID(index);
		this.IsRelased          = false;
		this.IsCleared          = false;
		this.Score              = 0;
		this.IsMaxLifeUp        = false;
		this.StageClearCount    = 0;
	}
}
