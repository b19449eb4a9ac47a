/*
 * Highlights one of the round labels: SelectTarget first resets every label to the default color,
 * then colors the label for the given 1-based round.
 */
using UnityEngine;

/** 木馬紅心能操作的controller */
public class MultipleCRDartsBoard : MonoBehaviour {

	/** 八個輪次顯示的 */
	public UILabel[] _Targets;
	/** 木馬紅心的字體預設顏色 */
	public Color _DefaltColor;
	/** 木馬紅心的字體選中時的顏色 */
	public Color _SelectColor;
	
	// Use this for initialization
	void Start () {

	}

	public void ResetDisplay() {
		foreach( UILabel target in _Targets ) {
			target.color = _DefaltColor;
		}
	}

	public void SelectTarget(int round){
		ResetDisplay();
		// Round 1 maps to _Targets[0], so round must lie between 1 and _Targets.Length.
		_Targets[round-1].color = _SelectColor;
	}

}
