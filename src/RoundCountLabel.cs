/*
 * Forwards round text to the UILabel on the same object, looked up each time the text is set.
 */
using UnityEngine;

public class RoundCountLabel : MonoBehaviour {

	public RoundCountLabel () {
	}

    public string RoundCountText {
		set { GetComponent<UILabel>().text = value; }
		}
	
}
