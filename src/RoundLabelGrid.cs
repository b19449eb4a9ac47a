/*
 * Labels the grid's child labels with round numbers, R1 onward at start. From round 9 on, the last
 * child shows the current round and the earlier rounds run before it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoundLabelGrid : MonoBehaviour {

	private UIGrid mGrid;

	void Awake () {
		mGrid = GetComponent<UIGrid>();

		
		List<Transform> list = mGrid.GetChildList ();

			int count = 1;
			foreach (var item in list) {
				item.GetComponent<UILabel> ().text = "R" + count;
				item.GetComponent<UILabel>().width = 154;
				count++;
			}

	}

	public void UpdateRoundCount(int roundCount)
	{
		// Below round 9 the starting labels already fit. Round 10 with eight children gives R3 to
		// R10. Above round 99, those labels narrow to a width of 60.
		if (roundCount < 9) {
			return;
		}
		
		List<Transform> list = mGrid.GetChildList ();
		list.Reverse ();
		foreach (var item in list) {
			
			item.GetComponent<UILabel> ().text = "R" + roundCount;

			if (roundCount > 99) {
				item.GetComponent<UILabel> ().width = 60;	
			}
			roundCount--;
		}
	}

}
