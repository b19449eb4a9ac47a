/*
 * Two enums on an otherwise empty MonoBehaviour, for bull score styles and bull target values,
 * each numbered from zero.
 */
using UnityEngine;

public class TargetShooting : MonoBehaviour {
	public enum BullScoreStyle {
		SBull = 0,
		DBull = 1,
		Miss = 2,
		None = 3,
	}

	public enum BullTargetValue {
		Bull5 = 0,
		Bull10 = 1,
		Bull30 = 2,
		Bull50 = 3,
		Bull100 = 4,
	}
}
