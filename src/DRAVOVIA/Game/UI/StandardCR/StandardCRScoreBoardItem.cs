/*
 * Draws the marks of one round's darts. Each serialized item links target area names to mark
 * prefabs by index and has an anchor where the mark sprites are placed. Clean removes those
 * sprites, and Refresh adds one mark per matching area for each key.
 */
using TeldaDor;
using System;
using System.Collections.Generic;
using UnityEngine;
using static TeldaDor.GM;

namespace DRAVOVIA.Game.UI.StandardCR
{
    public class StandardCRScoreBoardItem : MonoBehaviour
    {
        #region 战绩表

        [Serializable]
        public class ScoreBoardItem
        {
            /// <summary>
            /// _TargetName[k] and _Pre_Mark[k] belong together, so both arrays must have the same
            /// length.
            /// </summary>
            public GameJudge.DartsAreaNames[] _TargetName;

            public GameObject[] _Pre_Mark;

            public Transform _Anchor;
        }

        public ScoreBoardItem[] _Items;

        #endregion

        // Use this for initialization
        void Start()
        {

        }

        public void Clean()
        {
            foreach (var item in _Items)
            {
                foreach (var sprite in item._Anchor.GetComponentsInChildren<UISprite>())
                {
                    Destroy(sprite.gameObject);
                }
            }
        }

        /// <summary>
        /// Stops at the first null key, so later throws are skipped. The mark for key i goes under
        /// the anchor of item i, so _Items needs at least as many entries as keys.
        /// </summary>
        public void Refresh(List<string> keys , bool passed = false)
        {
            for (int i = 0; i < keys.Count; i++)
            {
                if (keys[i] == null)
                    return;

                var no = false;
                for (int j = 0; j < _Items.Length; j++)
                {
                    for (int k = 0; k < _Items[j]._TargetName.Length; k++)
                    {
                        if (_Items[j]._TargetName[k] == GJ.GetAreaName(keys[i]))
                        {
                            NGUITools.AddChild(_Items[i]._Anchor.gameObject, _Items[j]._Pre_Mark[k]);
                            no = true;
                            // The break leaves only the inner loop, so each item j can add at most
                            // one mark.
                            break;
                        }
                    }
                }
                // An unmatched area falls back to prefab 2 of item 6, which needs at least seven
                // items with three prefabs in item 6.
                if(!no)
                {
                    NGUITools.AddChild(_Items[i]._Anchor.gameObject, _Items[6]._Pre_Mark[2]);
                }
            }
        }
    }
}
