/*
 * Fills one result entry from a GBPlayer in Init. Ranks 1 to 4 pick the rank sprite name and any
 * other rank hides it, and the nickname goes to the name label. The portrait loads from the
 * player's image path. Without an image path it uses the first default texture, which for a
 * non-guest player is first replaced by the animal's win texture (rank 1) or lose texture, chosen
 * by the animal_id setting.
 */
using UnityEngine;
using TeldaDor.NGUI;
using TeldaDor;

namespace DRAVOVIA.Game.UI.Animal
{
    public class AnimalGameResultItem : MonoBehaviour
    {
        public URLTexture _Portrait;
        public Texture2D[] _DefaultPortraits;
        public UILabel _Name;
        public UISprite _Rank;

        #region Unity function

        // Use this for initialization
        void Start()
        {
        }
        #endregion

        public void Init(GBPlayer player, bool self = false)
        {
            var animalId = GM.GJ.GetConfigur<int>("animal_id");

            Texture2D defaultPsrite = Resources.Load<Texture2D>("Sprite/AnimalButtleResult/animal_" + animalId + "_lose");
            if (player.Rank == 1)
            {
                defaultPsrite = Resources.Load<Texture2D>("Sprite/AnimalButtleResult/animal_" + animalId + "_win");
            }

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

            _Name.text = player.PlayerEntiy.nickname;
            // Writing into the array changes this component's defaults for every later Init call
            // as well.
            if (player.PlayerEntiy.imagePass.Equals(string.Empty) && !player.PlayerEntiy.nickname.Contains(GM.DBM.CheckLanguageData("GUESTPLAYER"))) 
            {
                _DefaultPortraits[0] = defaultPsrite;
                _DefaultPortraits[1] = defaultPsrite;
            }

            


            if (!string.IsNullOrEmpty(player.PlayerEntiy.imagePass))
            {
                _Portrait.LoadPic(player.PlayerEntiy.imagePass);
            }
            else
            {
                var playerIndex = 0;
                _Portrait.LoadPic(_DefaultPortraits[playerIndex]);
            }
        }
    }
}
