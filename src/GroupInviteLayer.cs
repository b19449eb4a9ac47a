/*
 * Shows one search result (id, rating and avatar) and sends an invite for that id when the button
 * is pressed. The click reads the stored data, so init must run first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GroupInviteLayer : MonoBehaviour {
	public Image Head;
	public Text DranetecId;
	public Text Rating;
	public Image RatingBg;
	public Sprite[] RatingBgs;
	public Button BtnInvite;

	private SearchDranetecIdData data;
	void Start () {
		BtnInvite.onClick.AddListener (onBtnClick);
	}

	void Update () {
		
	}

	public void init(SearchDranetecIdData data) {
		this.data = data;

		DranetecId.text = data.dranetecId;
		// Two decimals, e.g. 3.456 shows as 3.46.
		Rating.text = String.Format ("{0:0.00}", data.rating);

		// Picks the badge whose rank range holds the rating, with the lower bound inclusive and
		// the upper exclusive. RatingBgs is indexed in step with STATS_RANK; if no range matches,
		// the old sprite stays.
		for (int i = 0; i < PlayDataConstants.STATS_RANK.Count; i++) {
			RankStageData rankData = PlayDataConstants.STATS_RANK [i];
			if (data.rating >= rankData.minRating && data.rating < rankData.maxRating) {
				RatingBg.sprite = RatingBgs [i];
				break;
			}
		}

		ImageManager.Instance.getImage ((Sprite sprite) => {
			Head.sprite = sprite;
		}, data.headImage, 256);
	}

	void onBtnClick() {
		PlayDataNetManager.Instance.requestInviteDranetecId(data.dranetecId);
	}

	public void onBtnCloseClick(){
		gameObject.SetActive (false);
	}
}
