/*
 * Fills one player's row on the game result screen. Outside VS mode, ranks 1 to 4 get a medal
 * sprite, and any other rank hides it. The portrait loads from the player's image path when one is
 * given. Otherwise, for nicknames without "fake player", a default portrait is chosen from the
 * nickname's last digit.
 */
using System;
using TeldaDor;
using static TeldaDor.GM;
using TeldaDor.NGUI;
using UnityEngine;

namespace DRAVOVIA.Game.UI
{
    public class GameResultPlayerItem : MonoBehaviour
    {
        public URLTexture _Portrait;
        public Texture2D[] _DefaultPortraits;
        public UILabel _Name;
        public UISprite _Rank;

        void Start()
        {
        }

        public void Init(GBPlayer player)
        {
            // In VS mode the rank sprite is left as it is.
            if (!GJ.IsVSMod)
            {
                switch (player.Rank)
                {
                    case 1:
                        _Rank.spriteName = "win";
                        break;
                    case 2:
                        _Rank.spriteName = "second";
                        break;
                    case 3:
                        _Rank.spriteName = "third";
                        break;
                    case 4:
                        _Rank.spriteName = "fourth";
                        break;
                    default:
                        _Rank.gameObject.SetActive(false);
                        break;
                }
            }

            _Name.text = player.PlayerEntiy.nickname;
            if (!String.IsNullOrEmpty(player.PlayerEntiy.imagePass))
            {
                _Portrait.LoadPic(player.PlayerEntiy.imagePass, false, -1);
            }
            else
            {
                if (!player.PlayerEntiy.nickname.Contains("fake player"))
                {
                    // In animal games this stays 0, so no default portrait is loaded.
                    int originalIndex = 0;
                    if (!GJ.AnimalGame)
                    {
                        // The last character of the nickname numbers the default portrait; any
                        // other nickname loads none.
                        string tIndex = player.PlayerEntiy.nickname.Substring(Mathf.Max(player.PlayerEntiy.nickname.Length - 1, 0));
                        // Example: "Guest3" gives 3 and loads _DefaultPortraits[2]; "Guest0", a
                        // letter, or a digit above the array length gives 0.
                        if (!int.TryParse(tIndex, out originalIndex) || originalIndex > _DefaultPortraits.Length) originalIndex = 0;
                    }

                    if (originalIndex > 0)
                    {
                        _Portrait.LoadPic(_DefaultPortraits[originalIndex - 1]);
                    }
                }
            }
        }
    }
}
