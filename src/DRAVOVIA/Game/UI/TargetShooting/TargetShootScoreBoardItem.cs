/*
 * Draws one round's throw marks. Each _Items entry is both a throw slot, through its anchor, and a
 * mark kind, through its target area and prefab. Throw i gets, at anchor i, the mark of the first
 * entry whose area matches that throw, or entry 2's mark when none matches.
 */
using UnityEngine;
using System.Collections.Generic;
using TeldaDor;
using static TeldaDor.GameJudge;

namespace DRAVOVIA.Game.UI.TargetShooting {
	public class TargetShootScoreBoardItem : MonoBehaviour {

		public ScoreBoardItem[] _Items;

		void Start ()
		{
		}

		/// <summary>
		/// Removes every UISprite under each anchor, which clears the marks that Refresh added.
		/// </summary>
		public void Clean ()
		{
			foreach (ScoreBoardItem item in _Items) {
				foreach (UISprite sprite in item._Anchor.GetComponentsInChildren<UISprite> ()) {
					Destroy (sprite.gameObject);
				}
			}
		}

		public void Refresh (List<string> keys, bool passed = false)
		{
			for (int i = 0; i < keys.Count; i++) {
				// A null key stops drawing unless passed is true, in which case entry 2's mark is
				// placed for it.
				if (keys [i] == null) {
					if (passed) {
						NGUITools.AddChild (_Items [i]._Anchor.gameObject, _Items [2]._Pre_Mark);
					} else {
						return;
					}
				}

				bool found = false;
				for (int j = 0; j < _Items.Length; j++) {
					if (_Items [j]._TargetName == GM.GJ.GetAreaName (keys [i])) {
						NGUITools.AddChild (_Items [i]._Anchor.gameObject, _Items [j]._Pre_Mark);
						found = true;
						break;
					}
				}

				if (!found) {
					NGUITools.AddChild (_Items [i]._Anchor.gameObject, _Items [2]._Pre_Mark);
				}
			}
		}

		[System.Serializable]
		public class ScoreBoardItem {
			public DartsAreaNames _TargetName;
			public GameObject _Pre_Mark;
			public Transform _Anchor;
		}
	}
}
