/*
 * Fills one player's entry in a versus display from a PlayerEntity. It loads a portrait, chosen by
 * whether the image path contains default.png, sets the nickname, formats the rating with "F" and
 * names the mark sprite after the rank.
 */
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Online.Game
{
    public class OnlinePlayerVSItem : MonoBehaviour
    {

        public TeldaDor.NGUI.URLTexture _Portrait;
        public UILabel _Name;
        public UILabel _Rating;
        public UISprite _Mark;

        void Start()
        {

        }

        public void Init(PlayerEntity player)
        {

            if (player.imagePass.Contains("default.png"))
            {
                _Portrait.LoadPic(GM.DBM.DefaultPortrait);
            }
            else
            {
                _Portrait.LoadPic(player.imagePass);
            }
            _Name.text = player.nickname;
            _Rating.text = player.rating.ToString("F");
            _Mark.spriteName = player.rank;
        }

    }
}
