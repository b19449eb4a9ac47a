/*
 * Shows the current bonus multiplier and the latest score in the centre. ShowBonus shows
 * bonus[gThrow] at once and, after a board hit, switches to the next throw's bonus 1 s later.
 * ShowGetScore shows a score that turns back into a white "0" after 1 s, and each new call
 * restarts that timer.
 */
using UnityEngine;

/** 木馬紅心中央分數顯示 */
public class MultipleCRCenterScore : MonoBehaviour {
	
	public UILabel _BonusLabel;

    public UILabel _ScoreLabel;

	private int mNextBonus;


	// Use this for initialization
	void Start () {
	}

	public void ShowBonus (int[] bonus, int gThrow, bool hitboard) {
		_BonusLabel.text = "×" + bonus[gThrow];
		int nextThrow = gThrow + 1;
		// The clamp means bonus needs only three entries: throws 0 and 1 look ahead to entries 1
		// and 2, and throw 2 keeps bonus[2].
		if( nextThrow > 2 ) {
			nextThrow = 2;
		}
		mNextBonus = bonus[nextThrow];
		// Without a board hit, any pending switch is cancelled and the label keeps the current
		// bonus.
		if( !hitboard ) {
			// 打到木馬秀下一個bonus的invoke刪掉
			if( IsInvoking("ShowNextBonus") ) {
				CancelInvoke("ShowNextBonus");
			}
		} else {
			if( IsInvoking("ShowNextBonus") ) {
				CancelInvoke("ShowNextBonus");
			}
			Invoke("ShowNextBonus", 1.0f);
		}
	}

	private void ShowNextBonus () {
        _BonusLabel.text = "×" + mNextBonus;
	}

	public void ShowGetScore (string score, Color color) {
		_ScoreLabel.text = score;
		_ScoreLabel.color = color;

		if (IsInvoking("ResetScore")) {
			CancelInvoke("ResetScore");
		}
		Invoke("ResetScore", 1f);
	}

	public void ResetScore () {
		_ScoreLabel.text = "0";
		_ScoreLabel.color = Color.white;
	}
}
