/*
 * Fills one row of the StandardCR result board. The row's position in its parent UIGrid, plus one,
 * selects the player whose award counts and rank are shown. Its score and two MPR values come from
 * the StandardCRGBPlayer passed in. Awards are collected by id into two 16-slot arrays and then
 * turned into one cell each under awardGrid.
 */
using TeldaDor;
using UnityEngine;
using static TeldaDor.GM;

namespace DRAVOVIA.Game.UI.StandardCR
{
    public class StandardCRResultScoreItem : BaseGameResultScoreItem
    {
        public UILabel scoreLabel;
        public UILabel pprLabel;
        public UILabel ppdLabel;

        public UIGrid awardGrid;
        public GameObject awardCellPrefab;
        public GameObject crownObject;

        string[] awardNameArray = new string[16];
        string[] awardCountArray = new string[16];

        // Use this for initialization
        void Start()
        {

        }

        public override void Init(GBPlayer player)
        {

        }

        /// <summary>
        /// Assumes the row sits under a UIGrid and that grid index 0 matches player 1. The "F"
        /// format gives fixed-point text, and a NaN rate is replaced with "0.00".
        /// </summary>
        public void SetScore(StandardCRGBPlayer player)
        {

        
            var grid = GetComponentInParent<UIGrid>();
            var index = grid.GetIndex(this.transform);
            this.scoreLabel.text = player.GetPlayerScore().ToString();
            this.pprLabel.text = player.MPR80Persent.ToString("F");
            this.ppdLabel.text = player.MPR100Persent.ToString("F");

            if (pprLabel.text == "NaN")
            {
                this.pprLabel.text = "0.00";
            }

            var count = GJ.GameCtl.GUI.Award.GetAllAwardCounts(index + 1);
            foreach (var s in count)
            {
                this.AddAward(s.Key, s.Value);
            }
            this.ShowAward();
            this.awardGrid.Reposition();
            // With a single player no crown is shown, whatever the rank.
            if(GJ.PlayerCount == 1)
            {
                crownObject.SetActive(false);
                return;
            }
            this.ShowCrown(GJ.GetPlayer(index +1).GBResult.Rank);
        }

        /// <summary>
        /// Awards 8 and 9 and zero counts are never listed. The award id is the index into
        /// awardNameType and both arrays.
        /// </summary>
        private void AddAward(int award, int count)
        {
            if (award == 9 || award == 8)
                return;
            // 如果次数为0不进行记录
            if (count == 0)
                return;
            awardNameArray[award] = awardNameType[award].ToString();
            awardCountArray[award] = count.ToString();
        }

        /// <summary>
        /// Slots never filled stay null and get no cell, so cells follow award-id order.
        /// </summary>
        private void ShowAward()
        {
            for (int i = 0; i < 16; i++)
            {
                if (awardNameArray[i] == null)
                    continue;
                var cell = NGUITools.AddChild(this.awardGrid.gameObject, this.awardCellPrefab);
                var resultAwardCell = cell.GetComponent<ResultAwardCell>();
                Log.i("award" + awardNameArray[i] + "count" + awardCountArray[i]);
                resultAwardCell.Title = awardNameArray[i];
                resultAwardCell.Score = awardCountArray[i];
            }
        }

        /// <summary>
        /// Only rank 1 shows the crown.
        /// </summary>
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

        static string[] awardNameType = new string[]{
            "-",
            "3 IN THE BLACK",
            "TON80",
            "3 IN A BED",
            "WHITE HORSE",
            "HAT TRICK",
            "HIGH TON",
            "LOW TON",
            "D BULL",
            "S BULL",
            "9COUNT",
            "8COUNT",
            "7COUNT",
            "6COUNT",
            "5COUNT"
        };
    }
}
