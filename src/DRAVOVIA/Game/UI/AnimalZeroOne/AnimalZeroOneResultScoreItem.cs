/*
 * Fills one row of the result screen with the remaining score, PPR80 and PPD100 to two decimals,
 * one cell per earned award, and a crown for rank 1. The row's player index is its position in the
 * parent UIGrid plus one. Awards pass through two 16-slot arrays indexed by award type, so the
 * cells appear in award-type order.
 */
using System.Collections.Generic;
using DRAVOVIA.Game.AnimalZeroOne;
using UnityEngine;

namespace DRAVOVIA.Game.UI.AnimalZeroOne
{
    public class AnimalZeroOneResultScoreItem : BaseGameResultScoreItem
    {
        public UILabel scoreLabel;
        public UILabel pprLabel;
        public UILabel ppdLabel;
        public UIGrid awardGrid;
        public GameObject awardCellPrefab;
        public GameObject crownObject;
        /// <summary>
        /// Slots are indexed by award type, and a null name means that award gets no cell.
        /// </summary>
        private string[] awardNameArray = new string[16];
        private string[] awardCountArray = new string[16];

        /// <summary>
        /// Each index matches its AwardType value, so entries run from 0 to 14 with 0 as a
        /// placeholder.
        /// </summary>
        private static string[] awardNameType = {
                "-", "3 IN THE BLACK", "TON80", "3 IN A BED", "WHITE HORSE", "HAT TRICK", "HIGH TON", "LOW TON",
                "D BULL", "S BULL", "9COUNT", "8COUNT", "7COUNT", "6COUNT", "5COUNT"
            };

        private AnimalZeroOne_GameController ZeroOneGtl
        {
            get
            {
                return TeldaDor.GM.GJ.GameCtl.GetComponent<AnimalZeroOne_GameController>();
            }
        }

        void Start()
        {

        }
        public override void Init(GBPlayer player)
        {
            UIGrid uiGrid = this.GetComponentInParent<UIGrid>();
            // GetIndex is zero-based, so the first row reads player 1; rows must therefore be
            // added in player order.
            int index = uiGrid.GetIndex(this.transform);

            //スコアの設定
            scoreLabel.text = ZeroOneGtl.GetRemainScore(player).ToString();
            // The "F" format gives two decimals; for example, 23.456 becomes "23.46".
            pprLabel.text = player.PPR80.ToString("F");
            ppdLabel.text = player.PPD100.ToString("F");
            Log.i(index + "番目のScore" + scoreLabel.text + " 80%" + pprLabel.text);
            // A NaN rate prints as "NaN" and is shown as 0.00 instead.
            if (pprLabel.text.Equals("NaN"))
            {
                pprLabel.text = "0.00";
            }


            //アワードの設定
            foreach (KeyValuePair<int, int> list in TeldaDor.GM.GJ.GameCtl.GUI.Award.GetAllAwardCounts(index + 1))
            {
                AddAward(list.Key, list.Value);
            }
            ShowAward();
            awardGrid.Reposition();

            //勝者には王冠を付ける
            if (TeldaDor.GM.GJ.PlayerCount.Equals(1))
            {
                crownObject.SetActive(false);
            }
            else
            {
                ShowCrown(TeldaDor.GM.GJ.GetPlayer(index + 1).GBResult.Rank);
            }
        }

        private void AddAward(int award, int count)
        {
            Log.i("award" + award + "count" + count);
            // Double and single bull (8 and 9) and zero counts, such as one left by a removed
            // award, get no cell.
            if (award == 9 || award == 8 || count == 0)
            {
                return;
            }
            // award must lie within awardNameType's range of 0 to 14.
            awardNameArray[award] = awardNameType[award].ToString();
            awardCountArray[award] = count.ToString();
        }

        private void ShowAward()
        {
            // All 16 slots are scanned in order, and only filled ones become cells.
            for (int i = 0; i < 16; i++)
            {
                if (awardNameArray[i] == null)
                {
                    continue;
                }
                GameObject go = NGUITools.AddChild(awardGrid.gameObject, awardCellPrefab);
                ResultAwardCell cell = go.GetComponent<ResultAwardCell>();
                Log.i("award" + awardNameArray[i] + "count" + awardCountArray[i]);
                cell.Title = awardNameArray[i];
                cell.Score = awardCountArray[i];
            }
        }

        private void ShowCrown(int result)
        {
            // Only rank 1 shows the crown.
            if (result.Equals(1))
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
