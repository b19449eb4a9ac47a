/*
 * Fills one player's row on a zero-one result board. Init takes the row's sibling index in the
 * parent grid and uses index+1 as the player number to show remaining score, PPR and PPD. It
 * copies that player's award counts into two 16-slot arrays, spawns a cell under the award grid
 * for each filled slot, and repositions the grid. The crown is shown only to the rank 1 player,
 * and only when there is more than one player.
 */
using UnityEngine;
using System.Collections.Generic;
using TeldaDor;

namespace DRAVOVIA.Game.UI.ZeroOne {
    public class ZeroOneResultScoreItem : BaseGameResultScoreItem {

        public UILabel scoreLabel;
        public UILabel pprLabel;
        public UILabel ppdLabel;

        //award
        public UIGrid awardGrid;
        public GameObject awardCellPrefab;

        //crown
        public GameObject crownObject;

        /// <summary>
        /// Indexed by award number, with entries 0 through 14, so AddAward needs an award number
        /// below 15.
        /// </summary>
        static string[] awardNameType = new string[] {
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
        "5COUNT"};

        /// <summary>
        /// A null slot means no cell for that award. Each slot is filled once per Init, and slots
        /// are never cleared, so Init is meant to run once per item.
        /// </summary>
        private string[] awardNameArray = new string[16];
        private string[] awardCountArray = new string[16];

        private DRAVOVIA.Game.ZeroOne.ZeroOne_GameController ZeroOneGtl {
            get {
                return GM.GJ.GameCtl.GetComponent<DRAVOVIA.Game.ZeroOne.ZeroOne_GameController>();
            }
        }
        // Use this for initialization
        void Start() {

        }

        public override void Init(GBPlayer player) {

            UIGrid per_player = GetComponentInParent<UIGrid>();
            int index = per_player.GetIndex(transform);

			//UI initialize for normal
            scoreLabel.text = GM.GJ.GetRemainScore(player, index + 1).ToString();
            pprLabel.text = player.PPR80.ToString("F");
            ppdLabel.text = player.PPD100.ToString("F");
            // ToString("F") of a NaN rating yields "NaN", which is shown as 0.00 instead. Only PPR
            // gets this replacement.
            if ( pprLabel.text == "NaN" ) 
            {
                pprLabel.text = "0.00";
            }

            foreach (KeyValuePair<int, int> pair in GM.GJ.GameCtl.GUI.Award.GetAllAwardCounts(index + 1)) {
                AddAward(pair.Key, pair.Value);
            }

            ShowAward();
            awardGrid.Reposition();
            //Crown
            if (GM.GJ.PlayerCount == 1) {
                crownObject.SetActive(false);
                return;
            }

            ShowCrown(GM.GJ.GetPlayer(index + 1).GBResult.Rank);
        }

        #region "Award"
        private void AddAward(int award, int count) {
            // Award numbers 9 and 8 are dropped; in awardNameType they are "S BULL" and "D BULL".
            // Awards with a zero count are dropped too.
            if (award == 9 || award == 8) return;
            if (count == 0) return;

            awardNameArray[award] = awardNameType[award].ToString();
            awardCountArray[award] = count.ToString();
        }
        private void ShowAward() {
            // Cells are added in award number order, for example HAT TRICK (5) before LOW TON (7),
            // and the grid is repositioned afterwards in Init.
            for (int i = 0; i < 16; i++) {
                if (awardNameArray[i] != null) {
                    GameObject obj = NGUITools.AddChild(awardGrid.gameObject, awardCellPrefab);
                    ResultAwardCell cell = obj.GetComponent<ResultAwardCell>();
                    cell.Title = awardNameArray[i];
                    cell.Score = awardCountArray[i];
                }
            }
        }
        #endregion

        #region  "Crown"

        private void ShowCrown(int result) {
            if (result == 1 ){
                crownObject.SetActive(true);
                return;
            }
            crownObject.SetActive(false);
            return;
        }
        #endregion
    }
}
