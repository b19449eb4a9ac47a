/*
 * Shows three counters for the current player: throws on item 0's target area, throws on item 1's
 * target area, and all other throws. It also plays a hit effect at the item whose area was hit.
 */
using UnityEngine;
using TeldaDor;
using static TeldaDor.GameJudge;

namespace DRAVOVIA.Game.UI.Challenge {
	public class Panel_BullChallenge_Dartsboard : BaseGameDartsboard {

		public TargetShootDartsBoardItem[] _Items;

		void Start ()
		{
		}

		/// <summary>
		/// Index is 1-based, so index 1 addresses _Items[0].
		/// </summary>
		void SetDart (int index, Color color, string dart)
		{
			_Items [index - 1]._Lab_Count.color = color;
			_Items [index - 1]._Lab_Count.text = dart;
		}

		public override void Init ()
		{
			Clean ();
		}

		public override GameObject GetDart (int index)
		{
			return _Items [index - 1]._Lab_Count.gameObject;
		}

		public override void Clean ()
		{
			for (int i = 1; i <= _Items.Length; i++) {
				SetDart (i, Color.white, "0");
			}
		}

		/// <summary>
		/// A null key skips the effect but still redraws the counts. Any area that matches neither
		/// item 0 nor item 1 plays item 2's effect.
		/// </summary>
		public override void Refresh (int index, string key)
		{
			if (key != null) {
				if (GM.GJ.GetAreaName (key) == _Items [0]._Target_Key) {
					NGUITools.AddChild (_Items [0]._Effect_Anchor.gameObject, _Items [0]._Pre_Effect);
				} else if (GM.GJ.GetAreaName (key) == _Items [1]._Target_Key) {
					NGUITools.AddChild (_Items [1]._Effect_Anchor.gameObject, _Items [1]._Pre_Effect);
				} else {
					NGUITools.AddChild (_Items [2]._Effect_Anchor.gameObject, _Items [2]._Pre_Effect);
				}
			}

			Color color = Color.white;

			int throwCount = GM.GJ.CurrentPlayer.GetThrowCount ();
			int firstCount = GM.GJ.CurrentPlayer.GetKeyCount (_Items [0]._Target_Key);
			int secondCount = GM.GJ.CurrentPlayer.GetKeyCount (_Items [1]._Target_Key);
			// Item 2 shows the remainder: 9 throws with 2 hits on the first target and 3 on the
			// second shows 4.
			int otherCount = throwCount - firstCount - secondCount;

			SetDart (1, color, firstCount.ToString ());
			SetDart (2, color, secondCount.ToString ());
			SetDart (3, color, otherCount.ToString ());
		}

		[System.Serializable]
		public class TargetShootDartsBoardItem {
			public DartsAreaNames _Target_Key;
			public UILabel _Lab_Count;
			public GameObject _Pre_Effect;
			public Transform _Effect_Anchor;
		}
	}
}
