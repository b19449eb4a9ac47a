/*
 * One scoreboard row that marks either each dart of a round or a single clear/miss outcome. Clean
 * destroys the sprites spawned under every item anchor and everything under _Anchors[1]. Refresh
 * draws marks from the round's keys, or draws a Clear or Miss prefab when a result object is
 * given.
 */
using UnityEngine;
using System;
using static TeldaDor.GameJudge;

namespace DRAVOVIA.Game.UI.TargetShooting
{
    public class TargetShoot_ScoreBoardItem : MonoBehaviour
    {
        public GameObject Clear;
        public GameObject Miss;
        public Transform[] _Anchors;
        [Serializable]
        public class ScoreBoardItem
        {
            public DartsAreaNames _TargetName;
            public GameObject _Pre_Mark;
            public Transform _Anchor;
        }

        public ScoreBoardItem[] _Items;

        // Use this for initialization
        void Start()
        {

        }

        public void Clean()
        {

            foreach (var item in _Items)
            {
                foreach (var it in item._Anchor.GetComponentsInChildren<UISprite>())
                {
                    UnityEngine.Object.Destroy(it.gameObject);
                }
            }
            foreach (Transform child in _Anchors[1])
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }

        public void Refresh(System.Collections.Generic.List<string> keys, object result)
        {
            for (int i = 0; i < keys.Count; i++)
            {
                // A null key ends the row, so only the darts thrown so far are drawn.
                if (keys[i] == null)
                {
                    return;
                }

                if (result != null)
                {
                    Clean();
                    // A non-null result must be a boxed bool; it replaces all dart marks with one
                    // Clear or Miss prefab and stops.
                    if ((bool)result)
                    {
                        NGUITools.AddChild(_Anchors[1].gameObject, Clear);
                    }
                    else
                    {
                        NGUITools.AddChild(_Anchors[1].gameObject, Miss);
                    }
                    return;
                }
                else
                {
                    bool targetCheck = false;
                    for (int j = 0; j < _Items.Length; j++)
                    {
                        if (_Items[j]._TargetName == TeldaDor.GM.GJ.GetAreaName(keys[i]))
                        {
                            // The mark goes in slot i, the throw's position, using the prefab of
                            // the matched item j. A key matching no item uses _Items[2]'s prefab,
                            // so at least three items are needed.
                            NGUITools.AddChild(_Items[i]._Anchor.gameObject, _Items[j]._Pre_Mark);
                            targetCheck = true;
                            break;
                        }
                    }
                    if (!targetCheck)
                    {
                        NGUITools.AddChild(_Items[i]._Anchor.gameObject, _Items[2]._Pre_Mark);
                    }
                }
            }
        }
    }
}
