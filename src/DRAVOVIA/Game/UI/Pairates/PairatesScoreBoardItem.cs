/*
 * Draws the marks for one round's throws. Each anchor slot gets the mark prefab chosen by the
 * board area of that throw's key. Clean destroys every sprite under the anchors, ready for a
 * redraw.
 */
using UnityEngine;
using System.Collections.Generic;

using TeldaDor;

namespace DRAVOVIA.Game.UI.Pairates {
	public class PairatesScoreBoardItem : MonoBehaviour
	{
		[System.Serializable]
		public class ScoreBoardItem
		{
			public TeldaDor.GameJudge.DartsAreaNames[] _TargetName;
			public GameObject[] _Pre_Mark;
			public Transform[] _Anchor;
		}

		public ScoreBoardItem _Item;


		// Use this for initialization
		void Start ()
		{
		}

		public void Clean ()
		{
			foreach (var anchor in _Item._Anchor) {
				foreach (var sprite in anchor.GetComponentsInChildren<UISprite>()) {
					Destroy (sprite.gameObject);
				}
			}
		}

		public void Refresh (List<string> keys, bool passed=false)
		{
			for (int i = 0; i < keys.Count; ++i) {
				// An unrecorded throw is null in the player's key grid. Drawing stops at the first
				// null, so the later slots stay empty.
				if (keys [i] == null) {
					return;
				}
				bool isOK = false;
				// _TargetName and _Pre_Mark are parallel arrays, and the first matching area picks
				// the prefab. The key count must not exceed the length of _Anchor.
				for (int j = 0; j < _Item._TargetName.Length; j++) {
					if (_Item._TargetName [j] == GM.GJ.GetAreaName (keys [i])) {
						NGUITools.AddChild (_Item._Anchor [i].gameObject, _Item._Pre_Mark [j]);
						isOK = true;
						break;
					}
				}
				if (isOK)
					continue;
				// A key whose area is not in _TargetName falls back to the prefab at index 2.
				NGUITools.AddChild (_Item._Anchor [i].gameObject, _Item._Pre_Mark [2]);//missmark

			}
		}
	}


}
