/*
 * Wired to its Button on Start, a click stores this component's item tag as the ranking screen's
 * current item and requests that item's ranking for the current category.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using TeldaDor;

namespace DRAVOVIA.Data.UI {
	public class RankingButtonType : MonoBehaviour {

		public RankingItemTag Itemtag;

		// Use this for initialization
		void Start () {
			Button btn = GetComponent<Button> ();
			btn.onClick.AddListener (onBtnClick);
		}

		private void onBtnClick () {
			RankingUILayer.CurrentItemTag = Itemtag;
			PlayDataNetManager.Instance.requestRankingData (RankingUILayer.CurrentCategoryTag, Itemtag);
		}

	}
}
