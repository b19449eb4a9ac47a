/*
 * Fills one result row with a Spider player's figures. Init ignores its player argument and uses
 * the row's position in the parent UIGrid as a 0-based player index, reads that SpiderGBPlayer's
 * stats into the labels, and shows the crown only when there are several players and that player's
 * rank is 1.
 */
using static TeldaDor.GM;
using UnityEngine;
using DRAVOVIA.Game.Spider;

namespace DRAVOVIA.Game.UI.Spider
{
    public class SpiderResultScoreItem : BaseGameResultScoreItem
    {
        public UILabel ScoreLabel;
        public UILabel DestroyLabel;
        public UILabel BonusLabel;
        public UILabel BonusScoreLabel;
        public UILabel DoubleOut;
        public UILabel TripleOut;
        public GameObject crownObject;

        private SpiderGameController SpiderGtl
        {
            get
            {
                return GJ.GameCtl.GetComponent<SpiderGameController>();
            }
        }

        private void Start()
        {
        }
        public override void Init(GBPlayer player)
        {
            UIGrid grid = this.GetComponentInParent<UIGrid>();
            int index = grid.GetIndex(this.transform);//表示される順位が返ってくる。表示コマ位置
            // This index is 0-based for the Spider player and is shifted by one for GJ.GetPlayer
            // further down.
            SpiderGBPlayer sdPlayer = SpiderGtl.GetSpiderGBplayer(index);
            ScoreLabel.text = sdPlayer.Score.ToString();
            DestroyLabel.text = sdPlayer.DestroyCount.ToString();
            BonusLabel.text = sdPlayer.BonusRound.ToString();
            BonusScoreLabel.text = sdPlayer.BonusScore.ToString();
            DoubleOut.text = sdPlayer.DoubleCount.ToString();
            TripleOut.text = sdPlayer.TripleCount.ToString();
            // With one player the rank is 0, so the crown is hidden before the rank is checked.
            if (GJ.PlayerCount == 1)
            {
                crownObject.SetActive(false);
                return;
            }
            ShowCrown(GJ.GetPlayer(index + 1).GBResult.Rank);
        }
        private void ShowCrown(int result)
        {
            if (result == 1)
            {
                crownObject.SetActive(true);
            }
            else
            {
                crownObject.SetActive(false);
            }
        }
    }
}
