using TeldaDor;
using TeldaDor.NGUI;
using UnityEngine;

namespace DRAVOVIA.Game.UI
{
    /// <summary>
    /// One player's tile on an in-game player board: name, portrait, an info text (the score)
    /// and whether it is this player's turn. mIndex is the player's 1-based seat.
    /// </summary>
    public class GamePlayerItem : MonoBehaviour
    {
        public UILabel _Name;
        public UILabel _Info;
        public URLTexture _Portrait;
        public Texture2D[] _DefaultPortraits;
        /// <summary>
        /// Shown while it is this player's turn.
        /// </summary>
        public GameObject _ActiveMark;

        protected int mIndex;
        protected bool mSelf;

        public virtual void Init(int index, PlayerEntity info, bool self = false)
        {
            mIndex = index;
            mSelf = self;
            _Name.text = info.nickname;
            if (!string.IsNullOrEmpty(info.imagePass))
            {
                _Portrait.LoadPic(info.imagePass);
            }
            else if (_DefaultPortraits != null && !GM.GJ.GameCtl._FakeTest)
            {
                // Animal games pick the default portrait by seat, other games by entry number.
                int portrait = GM.GJ.AnimalGame ? index : info.entryPlayerId;
                if (portrait >= 0 && portrait < _DefaultPortraits.Length)
                {
                    _Portrait.LoadPic(_DefaultPortraits[portrait]);
                }
            }
        }

        public virtual void SetInfo(string info)
        {
            _Info.text = info;
        }

        public virtual void TurnPlayerState(bool active)
        {
            if (_ActiveMark != null)
            {
                _ActiveMark.SetActive(active);
            }
        }
    }
}
