/*
 * Shows one figure from the score data of the game code in statsValue on the attached Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreTextType : MonoBehaviour {
    public string statsValue;
    public  ScoreTag Tag;
    public bool hasRatio;

	void Start () {
	
	}
	
	void Update () {
	
	}
    public void showData()
    {
        Text txtObj = GetComponent<Text>();
        if (txtObj!=null)
        {
            // Nothing changes without a Text component or without data for that code.
            ScoreData scoreData = PlayDataNetManager.Instance.getScoreData(statsValue);
            if (scoreData != null)
            {
                if(Tag==ScoreTag.SCORE1)
                {
                    txtObj.text = string.Format("{0:0.00}", scoreData.score1);
                }
                else if (Tag == ScoreTag.SCORE2)
                {
                    txtObj.text = string.Format("{0:0.00}", scoreData.score2);
                }
                else
                {
                    string flag = string.Empty;
                    if (scoreData.score1 - scoreData.prevScore1>=0)
                    {
                        flag = "+";
                    }
                    txtObj.text = string.Format("{1}{0:0.00}", scoreData.score1 - scoreData.prevScore1,flag);
                }
                // hasRatio adds "%" after whichever value was written, giving for example
                // "12.50%".
                if(hasRatio)
                {
                    txtObj.text += "%";
                }
            }
        }
    }
}
