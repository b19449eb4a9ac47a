/*
 * A list row for one player: it shows the portrait, name and rating, keeps a check mark, and
 * switches between dimmed and full colours.
 */
using TeldaDor;
using TeldaDor.NGUI;


using UnityEngine;

namespace DRAVOVIA.P2F.UI {
    public class P2FItem : MonoBehaviour {

        /*==================Fields:==================*/
        public URLTexture _Portrait;
        public UILabel _Name;
        public UILabel _Ratting;
        public GameObject _Checker;
        public UISprite _CheckerBg;
        public UISprite _PortoraitBg;

        private PlayerEntity mPlayerEntity;

        /*==================Methods:==================*/

        public void Init(PlayerEntity player) {
            mPlayerEntity = player;
            _Portrait.LoadPic(player.imagePass);
            _Name.text = player.nickname;
            _Ratting.text = player.rating.ToString();
            _Checker.SetActive(false);
            Active();
        }

        /// <summary>
        /// Sets the mark and returns the row's player, so callers can toggle a row and collect its
        /// player in one call.
        /// </summary>
        public PlayerEntity Check(bool c) {
            _Checker.SetActive(c);
            return mPlayerEntity;
        }

        /// <summary>
        /// The check state is read from the mark's active flag and kept in no separate field.
        /// </summary>
        public bool Checked {
            get {
                return _Checker.activeSelf;
            }
        }

        /// <summary>
        /// Greys the texts; the background tints change only when _CheckerBg is assigned.
        /// </summary>
        public void Offset() {
            _Ratting.color = new Color(0.627451f, 0.627451f, 0.627451f, 1f);
            _Name.color = new Color(0.627451f, 0.627451f, 0.627451f, 1f);
            if (_CheckerBg != null) {
            _CheckerBg.color = new Color(0, 0, 0, 0.1176471f);
            _PortoraitBg.color = new Color(0, 0, 0, 0.1176471f);
            }
        }

        /// <summary>
        /// Restores full colours; Init calls this, so every new row starts undimmed.
        /// </summary>
        public void Active() {
            _Ratting.color = new Color(1, 1, 1f, 1f);
            _Name.color = new Color(1, 1, 1f, 1f);
            if (_CheckerBg != null) {
                _CheckerBg.color = new Color(1.0f, 1.0f, 1.0f, 1f);
                _PortoraitBg.color = new Color(0f, 0f, 0f, 0.3137255f);
            }
        }
    }
}
