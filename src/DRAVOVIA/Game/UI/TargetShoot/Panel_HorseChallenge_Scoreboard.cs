/*
 * Scoreboard for the horse challenge showing the round counter and eight round rows of dart marks
 * or clear/miss stamps. Refresh fills rows 1 to 8 while the round is at most 8. After that it
 * scrolls, so the eight rows show the latest rounds with relabelled headers.
 * TargetHorse_ScoreBoardItem draws one row. It places a single stamp when an award record exists.
 * Otherwise it places a mark per dart: each target's own mark on its first hit in the row, and
 * item 6's mark for anything else.
 */
using UnityEngine;
using DRAVOVIA.Game.UI.TargetShooting;
using DRAVOVIA.Game.UI;
using System;
using TeldaDor;
using static TeldaDor.GameJudge;
using System.Collections.Generic;

namespace DRAVOVIA.Game.UI.TargetShoot
{
	public class Panel_HorseChallenge_Scoreboard : BaseGameScoreboard
	{
		//	** 引用
		public UILabel _Lab_RoundCount;
		public UILabel[] _Lab_Rounds;
		public TargetHorse_ScoreBoardItem[] _Items;
		//  ** Method
		private void Start()
		{
		}

		public override void Reset ()
		{
			Init ();
		}

		public override void Init()
		{
			mMaxRound = GM.GJ.MaxRound;
			// A MaxRound above 999 is treated as unlimited and shown as "free".
			if (mMaxRound > 999) {
				_Lab_RoundCount.text = "1/free";
			} else {
				_Lab_RoundCount.text = "1/" + mMaxRound.ToString ();
			}
			for (int i = 0; i < _Lab_Rounds.Length; i++) {
				_Lab_Rounds [i].text = "R" + (i + 1).ToString ();
			}

			foreach (var item in _Items) {
				item.Clean ();
			}
		}

		public override void Refresh (int round, GBPlayer player)
		{
			int currentRound = round;

			if (mMaxRound > 999) {
				_Lab_RoundCount.text = currentRound + "/free";
			} else {
				_Lab_RoundCount.text = currentRound + "/" + mMaxRound.ToString ();
			}

			if (currentRound <= 8) {
				for (int i = 0; i < 8; i++) {
					var result = GM.GJ.GameCtl.GUI.GetAward<TargetShootingAwardControllor> ().GetAwardRecord (i + 1, GM.GJ.GetPlayerIndex (player));
					_Items [i].Clean ();
					_Items [i].Refresh (player.GetKeys (i+1), result);
				}
			} else {
				// Example: at round 12, rows 7 down to 0 show R12 down to R5, each with its own
				// award record.
				for (int i = 7; i >= 0; i--) {
					var result = GM.GJ.GameCtl.GUI.GetAward<TargetShootingAwardControllor> ().GetAwardRecord (currentRound, GM.GJ.GetPlayerIndex (player));
					_Items [i].Clean ();
					_Lab_Rounds [i].text = "R"+currentRound;
					_Items [i].Refresh (player.GetKeys (currentRound), result);
					currentRound--;
				}
			}


		}
	}
}
namespace DRAVOVIA.Game.UI.TargetShooting {
	public class TargetHorse_ScoreBoardItem : MonoBehaviour {
		[Serializable]
		public class ScoreBoardItem
		{
			public TeldaDor.GameJudge.DartsAreaNames _TargetName;
			public GameObject _Pre_Mark;
			public Transform _Anchor;
			public bool flag;
		}
		public void Clean()
		{
			// UISprite children under each anchor and the clear or miss stamp are destroyed, and
			// every first-hit flag is reset.
			foreach (var item in _Items) {
				item.flag = false;
				var sprites = item._Anchor.GetComponentsInChildren<UISprite> ();
				foreach (var s in sprites) {
					Destroy (s.gameObject);
				}
			}
			// Every child under _Anchors[1] is removed, which is where Refresh places the clear or
			// miss stamp.
			foreach (Transform child in _Anchors [1]) {
				Destroy (child.gameObject);
			}
		}
		public GameObject Clear;
		public GameObject Miss;
		public Transform[] _Anchors;
		public ScoreBoardItem[] _Items;
		//  ** Method
		private void Start()
		{
		}
		/// <summary>
		/// Keys are read in dart order, and a null key ends the row, so marks appear only for darts
		/// already thrown. result is either null or a boxed bool: true places Clear and false
		/// places Miss.
		/// </summary>
		public void Refresh(List<string> keys, object result)
		{
			for (int i=0; i<keys.Count;i++) {
				if (keys[i] == null) {
					return;
				}
				if (result != null) {
					Clean();
					if ((bool)result) {
						object o = NGUITools.AddChild (_Anchors[1].gameObject, Clear);
					} else {
						object o = NGUITools.AddChild (_Anchors [1].gameObject, Miss);
					}

				} else {
					bool flag = false;
					// Each target gets its own mark only once per row, tracked by flag and reset
					// by Clean. Repeats and keys matching no target get item 6's mark.
					for (int j = 0; j < _Items.Length; j++) {
						if (_Items [j]._TargetName == GM.GJ.GetAreaName (keys[i])) {
							if (!_Items [j].flag) {
								NGUITools.AddChild (_Anchors [i].gameObject, _Items [j]._Pre_Mark);
								_Items [j].flag = true;
								flag = true;
							} else {
								NGUITools.AddChild (_Anchors [i].gameObject, _Items [6]._Pre_Mark);
								flag = true;
							}
							break;
						}
					}
					if (!flag) {
						NGUITools.AddChild (_Anchors [i].gameObject, _Items [6]._Pre_Mark);
					}
				}
			}
		}
	}
}
