/*
 * Draws one round cell of the Spider scoreboard. A cell shows either a Miss or Clear marker with a
 * combo sprite, or a coloured score number. Clean resets the combo sprite and the label and
 * destroys every sprite under the anchors. Refresh adds a marker instance without removing older
 * ones, so callers clean a cell before redrawing it.
 */
using DRAVOVIA.Game.Spider;
using UnityEngine;

namespace DRAVOVIA.Game.UI.Spider
{
    public class Spider_ScoreBoardItem :

        MonoBehaviour
    {
        public GameObject Clear;
        public GameObject Miss;
        /// <summary>
        /// Refresh uses anchor 0 for Miss markers and anchor 1 for Clear markers.
        /// </summary>
        public Transform[] _Anchors;
        public UILabel _ScoreLabel;
        public UISprite Combo;
        void Start()
        {

        }

        public void Clean()
        {
            Combo.spriteName = string.Empty;
            _ScoreLabel.text = string.Empty;
            foreach (var item in _Anchors)
            {
                // GetComponentsInChildren also searches deeper levels, so any sprite nested under
                // a marker is found and destroyed.
                var sprite = item.GetComponentsInChildren<UISprite>();
                foreach (var item2 in sprite)
                {
                    Destroy(item2.gameObject);
                }
            }
        }

        public void Refresh(object result, int score, string comboname)
        {
            // The panel passes "null" as a marker meaning "draw nothing"; the cell is left exactly
            // as it was.
            if (comboname == "null")
            {
                return;
            }
            if (result != null)
            {
                Combo.spriteName = comboname;
                _ScoreLabel.text = string.Empty;
                // A non-null result must be a boxed bool. True adds the Miss prefab under anchor
                // 0, and false adds the Clear prefab under anchor 1.
                if ((bool)result == true)
                {
                    NGUITools.AddChild(_Anchors[0].gameObject, Miss);
                }
                else
                {
                    NGUITools.AddChild(_Anchors[1].gameObject, Clear);
                }
            }
            else
            {
                // A zero score with no result leaves the label blank rather than printing 0.
                if (score == 0)
                {
                    _ScoreLabel.text = string.Empty;
                }
                else
                {
                    _ScoreLabel.text = score.ToString();
                    _ScoreLabel.color = ColorCheck(score);
                }
            }
        }

        /// <summary>
        /// Picks the score colour: above 150 is red, exactly 150 is blue, 101 to 149 is yellow, and
        /// 100 or less is white. For example, 120 is yellow and 151 is red.
        /// </summary>
        private Color32 ColorCheck(int score)
        {
            if (score > 150)
            {
                return Color.red;
            }
            else if (score == 150)
            {
                return Color.blue;
            }
            else if (score > 100)
            {
                return Color.yellow;
            }
            else
            {
                return Color.white;
            }
        }
    }
}
