/*
 * Treats the Country, Group and Global buttons as tabs: the selected one is made non-interactable
 * and the others interactable. Start restores the category already held in
 * RankingUILayer.CurrentCategoryTag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using TeldaDor;

namespace DRAVOVIA.Data.UI {
	public class RankingTypeUILayer : MonoBehaviour {
		public Button BtnCountry;
		public Button BtnGroup;
		public Button BtnGlobal;

		// Use this for initialization
		void Start () {
			BtnCountry.onClick.AddListener (onBtnCountryClick);
			BtnGroup.onClick.AddListener (onBtnGroupClick);
			BtnGlobal.onClick.AddListener (onBtnGlobalClick);

			onSortClick (RankingUILayer.CurrentCategoryTag);
		}

		private void onBtnCountryClick () {
			onSortClick (RankingCategoryTag.COUNTRY);
		}
		private void onBtnGroupClick () {
			onSortClick (RankingCategoryTag.GROUP);
		}
		private void onBtnGlobalClick () {
			onSortClick (RankingCategoryTag.GLOBAL);
		}

		/// <summary>
		/// Only records the category and updates the buttons; no ranking is requested here, so the
		/// new category takes effect when a RankingButtonType is next clicked.
		/// </summary>
		public void onSortClick (RankingCategoryTag tag) {
			switch (tag) {
			case RankingCategoryTag.COUNTRY:
				BtnCountry.interactable = false;
				BtnGroup.interactable = true;
				BtnGlobal.interactable = true;
				break;

			case RankingCategoryTag.GROUP:
				BtnCountry.interactable = true;
				BtnGroup.interactable = false;
				BtnGlobal.interactable = true;
				break;

			case RankingCategoryTag.GLOBAL:
				BtnCountry.interactable = true;
				BtnGroup.interactable = true;
				BtnGlobal.interactable = false;
				break;

			// An unknown tag leaves the buttons as they were, but it is still stored below.
			default:
				break;

			}
			RankingUILayer.CurrentCategoryTag = tag;
		}

	}
}
