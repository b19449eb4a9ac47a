/*
 * Fills one row of the Treasure Hunt result screen with a player's score, additional score and
 * deduction. With more than one player, it also shows a crown when that player's rank is 1.
 */
using DRAVOVIA.Game.UI;
using UnityEngine;
namespace DRAVOVIA.Game.UI.Treasure
{
    public class TreSureHuntResultScoreitem : BaseGameResultScoreItem
    {
        public UILabel ScoreLabel;
        public UILabel AdditionalLabel;
        public UILabel Deductionlabel;
        public UILabel BonusScoreLabel;
        public UILabel DoubleOut;
        public UILabel TripleOut;
        public GameObject crownObject;

        /// <summary>
        /// Looked up again on each access, not cached.
        /// </summary>
        private DRAVOVIA.Game.Treasure.TreasureHuntGameController TresureGtl
        {
            get
            {
                return TeldaDor.GM.GJ.GameCtl.GetComponent<DRAVOVIA.Game.Treasure.TreasureHuntGameController>();
            }
             
        }
        private void Start()
        {
           
        }

        public override void Init(GBPlayer player)
        {

        }
        /// <summary>
        /// 設定分數
        /// </summary>
        /// <param name="player"></param>
        public void SetScore(TreasureHuntGBplayer player)
        {
            // The row's position in its grid picks the player: index 0 reads player 1's rank.
            UIGrid g = this.GetComponentInParent<UIGrid>();
            int i = g.GetIndex(this.transform);
            this.ScoreLabel.text = player.Score.ToString();
            this.AdditionalLabel.text = player.AdditionalScore.ToString();
            this.Deductionlabel.text = player.DeductionScore.ToString();

            // A solo game never shows the crown.
            if (TeldaDor.GM.GJ.PlayerCount == 1)
            {
                this.crownObject.SetActive(false);
                return;
            }
            this.ShowCrown(TeldaDor.GM.GJ.GetPlayer(i + 1).GBResult.Rank);
        }

        private void ShowCrown(int result)
        {
            if (result == 1)
            {
                this.crownObject.SetActive(true);
            }
            else
            {
                this.crownObject.SetActive(false);
            }
        }
    }
}
