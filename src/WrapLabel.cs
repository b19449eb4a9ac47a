/*
 * Sets the same text on every label in labelArray at once.
 */
using UnityEngine;
using TeldaDor;

public class WrapLabel : MonoBehaviour {

	public UILabel[] labelArray;
	
	public void SetText( string text ) {
		foreach (var l in labelArray) {
			l.text = text;
		}
	}
}
