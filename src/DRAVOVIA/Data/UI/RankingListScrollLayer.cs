/*
 * Shows the ranking fetched for the current category and item as a paged list of ten rows per
 * page, instantiating one RankingListItemLayer per entry.
 */
using DRAVOVIA.Data;

using UnityEngine;
using TeldaDor;
using System.Collections.Generic;

namespace DRAVOVIA.Data.UI {
	public class RankingListScrollLayer : BaseListUILayer {
		List<RankingData> datas;

		void Start () {
			init ();
		}

		/// <summary>
		/// Must run after that ranking has arrived, because AddRange throws on the null
		/// getRankingData returns before then.
		/// </summary>
		public void initDatas () {
			datas = new List<RankingData> ();
			datas.AddRange (PlayDataNetManager.Instance.getRankingData (RankingUILayer.CurrentCategoryTag, RankingUILayer.CurrentItemTag));

			// The page count rounds up: 25 entries give 3 pages, 20 give 2, and 0 give 0.
			if (datas.Count % 10 == 0) {
				pageCount = datas.Count / 10;
			} else {
				pageCount = datas.Count / 10 + 1;
			}

			createInitPage ();
		}

		public override void createPaegItem (int page, GameObject groupItem) {
			// Pages are 1-based: page 3 of 25 entries covers indices 20 to 24.
			int b = (page - 1) * 10;

			for (int i = b; i < b + 10; i++) {
				if (i >= datas.Count) {
					break;
				}

				GameObject groupPre = GameObject.Instantiate (TepmlateItem);
				groupPre.transform.SetParent (groupItem.transform, false);
				groupPre.name = "item" + i;

				RankingListItemLayer itemLayer = groupPre.GetComponent<RankingListItemLayer> ();
				itemLayer.showData (datas [i]);
			}
		}
	}
}
