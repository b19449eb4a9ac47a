/*
 * Blanks the attached UILabel to a single space when the object starts.
 */
using UnityEngine;

public class ArrangeLabel : MonoBehaviour {

	void Start () {
		GetComponent<UILabel>().text = " ";
	}
}
