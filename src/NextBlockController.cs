/*
 * Each frame, reads the next block ID from the OperationBlockManager singleton, activates the
 * preview object at that index and deactivates the one previously shown.
 */
using UnityEngine;

public class NextBlockController : MonoBehaviour {
	private int showBlockID;
	private bool hasShownFirst;
	[SerializeField]
	private GameObject[] nextBlocks = new GameObject[9];
	void Update () {
		// An ID of -1 leaves the display unchanged.
		if (SingletonMonoBehaviour<OperationBlockManager>.Instance.NextBlockID != -1) {
			// Forced once because showBlockID starts at 0, so a first ID of 0 would otherwise
			// never be activated.
			if (!hasShownFirst) {
				int firstBlockID = SingletonMonoBehaviour<OperationBlockManager>.Instance.NextBlockID;
				nextBlocks [this.showBlockID].SetActive(false);
				nextBlocks [firstBlockID].SetActive (true);
				this.showBlockID = firstBlockID;
				hasShownFirst = true;
			}
			// Later swaps happen only when the ID changes.
			if (SingletonMonoBehaviour<OperationBlockManager>.Instance.NextBlockID != showBlockID) {
				int nextBlockID = SingletonMonoBehaviour<OperationBlockManager>.Instance.NextBlockID;
				nextBlocks [this.showBlockID].SetActive(false);
				nextBlocks [nextBlockID].SetActive (true);
				this.showBlockID = nextBlockID;
			}
		}
	}
}
