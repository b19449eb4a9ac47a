/*
 * Fills one group-list row from a GroupData with its name, two-decimal rating, rank badge, avatar
 * and country flag; both images load asynchronously.
 */
using UnityEngine;
using UnityEngine.UI;

public class GroupListItemLayer : MonoBehaviour {
	public Text Name;
	public Text Score;
	public Image Code;
	public Image Head;
	public Image Rating;
	public Sprite[] RatingBgs;
	void Start () {
	
	}

	void Update () {
		
	}

	public void showData(GroupData data) {
		Name.text = data.name;
		Score.text = string.Format ("{0:0.00}", data.rating);
		
		Log.i ("rating:" + data.rating);
		for (int i = 0; i < PlayDataConstants.STATS_RANK.Count; i++) {
			RankStageData rankData = PlayDataConstants.STATS_RANK [i];
			if (data.rating >= rankData.minRating && data.rating < rankData.maxRating) {
				Rating.sprite = RatingBgs [i];
				break;
			}
		}

		ImageManager.Instance.getImage ((sprite) => {
			// The callback may run after the row is destroyed, or with no sprite. Unity's null
			// check skips the assignment in either case.
			if(Head && sprite) {
				Head.sprite = sprite;
			}
		}, data.head, 50);

		// e.g. country id 5 gives /style/images/flags/5.png.
		string url = string.Format ("/style/images/flags/{0}.png", data.countryId);

		ImageManager.Instance.getImage ((sprite) => {
			if(Code && sprite) {
				Code.sprite = sprite;
			}
		}, url,50);
	}
}
