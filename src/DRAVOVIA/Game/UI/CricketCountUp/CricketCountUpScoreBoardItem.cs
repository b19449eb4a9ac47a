/*
 * One row of per-dart marks. Each entry of _Items lists the board area names it matches, a mark
 * prefab for each of those names, and the anchor where marks are added. Refresh places a mark for
 * each key and Clean removes them.
 */
using System.Collections.Generic;
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Game.UI.CricketCountUp
{
	public class CricketCountUpScoreBoardItem : MonoBehaviour
	{
		/// <summary>
		/// 規則項目物件陣列.
		/// </summary>
		public ScoreBoardItem[] _Items;

		[System.Serializable]
		public class ScoreBoardItem
		{
			public GameJudge.DartsAreaNames[] _TargetName;
			public GameObject[] _Pre_Mark;
			public Transform _Anchor;
		}

		void Start()
		{

		}

		/// <summary>
		/// Clean this instance.
		/// </summary>
		public void Clean()
		{
			foreach (var item in _Items)
			{
				// Destroys every UISprite under each anchor, which removes the marks Refresh
				// added.
				foreach (var sprite in item._Anchor.GetComponentsInChildren<UISprite>())
				{
					Destroy(sprite.gameObject);
				}
			}
		}

		/// <summary>
		/// Refresh the specified keys and passed.
		/// </summary>
		/// <param name="keys">Keys.</param>
		/// <param name="passed">If set to <c>true</c> passed.</param>
		public void Refresh(List<string> keys, bool passed = false)
		{
			// Key i goes to the anchor of slot i, so keys must come in throw order and number no
			// more than the slots. A null key ends the whole method, leaving later slots empty.
			for (int i = 0; i < keys.Count; i++)
			{
				if (keys[i] == null)
				{
					return;
				}
				bool flag = false;
				for (int j = 0; j < this._Items.Length; j++)
				{
					for (int k = 0; k < this._Items[j]._TargetName.Length; k++)
					{
						if (this._Items[j]._TargetName[k] == GM.GJ.GetAreaName(keys[i]))
						{
							// The break leaves only the name loop, so every item whose names
							// include the area adds a mark.
							NGUITools.AddChild(this._Items[i]._Anchor.gameObject, this._Items[j]._Pre_Mark[k]);
							flag = true;
							break;
						}
					}
				}
				if (!flag)
				{
					// A key that matches no item gets the fallback prefab _Items[6]._Pre_Mark[2].
					NGUITools.AddChild(this._Items[i]._Anchor.gameObject, this._Items[6]._Pre_Mark[2]);
				}
			}
		}

	}
}
