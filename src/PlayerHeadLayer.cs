/*
 * Shows the current player's nickname, a head background chosen by rating, and the avatar loaded
 * from imagePass.
 */
using DRAVOVIA.Data;

using TeldaDor;

using UnityEngine;
using UnityEngine.UI;

public class PlayerHeadLayer : MonoBehaviour {
	public Text Nickname;
	public Image Head;
	public Image HeadBg;
	public Sprite[] HeadBgs;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	public void showData () {
		PlayerEntity curPlayer = GM.DBM.CurrentPlayer;

		// Needs GM.DBM.CurrentPlayer to be set; the first stage containing the rating, min
		// inclusive and max exclusive, picks the background.
		for (int i = 0; i < PlayDataConstants.STATS_RANK.Count; i++) 
		{
			RankStageData stageData = PlayDataConstants.STATS_RANK [i];

			if(curPlayer.rating >= stageData.minRating && curPlayer.rating < stageData.maxRating)
			{
				HeadBg.sprite = HeadBgs [i];
				break;
			}
		}

		Nickname.text = curPlayer.nickname;
        Log.i(curPlayer.imagePass);
		ImageManager.Instance.getImage (delegate (Sprite sprite) {
			if (Head && sprite) {
				Head.sprite = sprite;
			}
		}, curPlayer.imagePass, 256);
	}
}
