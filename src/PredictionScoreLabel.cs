using UnityEngine;

public class PredictionScoreLabel : MonoBehaviour {

	public UILabel scoreLabel;
	// Use this for initialization
	void Start () {
	
	}

    public string text {
		set { scoreLabel.text = value; }
	}
}
