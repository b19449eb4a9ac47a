/*
 * Writes the same text to every label in labelArray; for two specific titles it also switches all
 * labels to a bundled bold CJK font. Nothing switches the font back when other text is set later.
 */
using UnityEngine;

using TeldaDor;

public class GameSelectLabel : MonoBehaviour {

	public UILabel[] labelArray;
	/// <summary>
	/// Sets the text.
	/// </summary>
	/// <param name="text">Text.</param>
	public void SetText( string text ) {
		foreach (var l in labelArray) {
			l.text = text;
		}
		if (text == "オニレン" || text == "アニマル対戦") {
			Font font = Resources.Load<Font>("Fonts/NotoSansCJKjp-Bold02");
			foreach (var l in labelArray) {
				l.trueTypeFont = font;
			}
		}
	}

	public void SetDepth( int depth ) {
		foreach (var l in labelArray) {
			l.depth = depth;
		}		
	}


}
