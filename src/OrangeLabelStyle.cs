/*
 * On Awake, styles the attached UILabel with a bundled bold font, orange-yellow text and a dark
 * brown outline.
 */
using UnityEngine;

public class OrangeLabelStyle : MonoBehaviour {

	public OrangeLabelStyle(){
	}
	void Awake() {
		Font font = Resources.Load<Font>("Fonts/FOT-RodinPro-EB");
		UILabel label = GetComponent<UILabel>();
		label.trueTypeFont = font;
		label.color = new Color( 0.9f, 0.8f, 0 );
		label.effectStyle = UILabel.Effect.Outline;
		label.effectColor = new Color( 0.5f, 0.2f, 0 );
	}
}
