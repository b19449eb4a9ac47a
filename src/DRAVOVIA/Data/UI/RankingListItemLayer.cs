/*
 * Fills one ranking row from a RankingData: rank, name, score, a rating background sprite and two
 * images loaded through ImageManager, the player's head and a country flag.
 */
using DRAVOVIA.Data;

using UnityEngine;
using UnityEngine.UI;

using TeldaDor;

namespace DRAVOVIA.Data.UI {
	public class RankingListItemLayer : MonoBehaviour {
		public Text Rank;
		public Text Name;
		public Text Score;
		public Image Code;
		public Image Rating;
		public Sprite[] RatingBgs;
		public Image Head;

		public void showData (RankingData data) {
			Rank.text = data.order + string.Empty;
			Name.text = data.name;
			Score.text = data.weekVal;

			// A01_GAME and CRICKET show weekVal as received; other items parse it and show one
			// decimal, so "12.34" becomes "12.3".
			if(RankingUILayer.CurrentItemTag != RankingItemTag.A01_GAME && RankingUILayer.CurrentItemTag != RankingItemTag.CRICKET)
			{
                float val = float.Parse(data.weekVal);
                // The "##.#" format turns zero into an empty string, so zero is written as "0"
                // directly.
                if (val == 0)
                {
                    Score.text = "0";
                }
                else
                {
                    Score.text = val.ToString ("##.#");
                }
			}

			// The first stage whose range holds the rating (min inclusive, max exclusive) picks
			// the sprite at the same index in RatingBgs; with no match the sprite is left
			// unchanged.
			for (int i = 0; i < PlayDataConstants.STATS_RANK.Count; i++)
			{
				RankStageData stageData = PlayDataConstants.STATS_RANK [i];

				if(data.rating >= stageData.minRating && data.rating < stageData.maxRating)
				{
					Rating.sprite = RatingBgs [i];
					break;
				}
			}

			ImageManager.Instance.getImage (delegate (Sprite sprite) {
				// The check skips the update if the Image has been destroyed by the time the
				// callback runs.
				if (Head && sprite) {
					Head.sprite = sprite;
				}
			}, data.head, 50);

			string headUrl1 = string.Format ("/style/images/flags/{0}.png", data.countryId);
			ImageManager.Instance.getImage (delegate (Sprite sprite) {
				if (Code && sprite) {
					Code.sprite = sprite;
				}
			}, headUrl1, 50);
		}
	}
}
