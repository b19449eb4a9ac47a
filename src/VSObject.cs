/*
 * Places the object at local (0, -220) on Awake; the two-argument Vector3 sets z to 0.
 */
using UnityEngine;
using TeldaDor;

public class VSObject : MonoBehaviour {

	void Awake() {
		transform.localPosition = new Vector3(0, -220);
	}
}
