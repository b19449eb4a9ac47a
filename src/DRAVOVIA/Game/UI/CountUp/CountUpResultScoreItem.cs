/*
 * Fills one row of the count-up result list with the total score, PPR80, a cell for each award
 * earned, and a crown for rank 1 in multiplayer games. The row's position in its parent UIGrid
 * selects whose awards and rank are shown, so row 0 shows player 1. Awards are gathered by id into
 * two 16-slot arrays and then laid out in id order.
 */
using static GBEntities;
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Game.UI.CountUp
{
	public class CountUpResultScoreItem : BaseGameResultScoreItem {

        public UILabel scoreLabel;
        public UILabel pprLabel;
        public UIGrid awardGrid;
        public GameObject awardCellPrefab;
        public GameObject crownObject;
        string[] awardNameArray = new string[16];
        string[] awardCountArray = new string[16];
        static string[] awardNameType = { 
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
                                       "5COUNT",
                                       };


        void Start()
        {
        }
        /// <summary>
        /// 順位結果にスコアとアワードを追加する
        /// </summary>
        public override void Init(GBPlayer player)
        {
            UIGrid scoreGrid = GetComponentInParent<UIGrid>();
            int playerIndex = scoreGrid.GetIndex(transform);
            //プレイヤーの得点を取得し、スコアGridのindexと同じスコアのLabelに反映する
            scoreLabel.text = player.SumOfAllRound().ToString();
            pprLabel.text = player.PPR80.ToString("F");
            Log.i(playerIndex + "番目のScore" + scoreLabel.text +" 80%" + pprLabel.text);
            // A PPR80 that is not a number prints as "NaN", so 0.00 is shown instead.
            if (pprLabel.text == "NaN")
            {
                pprLabel.text = "0.00";
            }
            foreach (var akv in GM.GJ.GameCtl.GUI.Award.GetAllAwardCounts(playerIndex + 1))
            {
                AddAward(akv.Key, akv.Value);
            }
            ShowAward();
            awardGrid.Reposition();
            // A lone player never gets a crown. With more players only rank 1 gets one, and tied
            // leaders each get one.
            if (GM.GJ.PlayerCount == 1)
            {
                crownObject.SetActive(false);
            }
            else
            {
                ShowCrown(GM.GJ.GetPlayer(playerIndex + 1).GBResult.Rank);
            }
        }
		/// <summary>
		/// Stores the award name and count in the slot for its id. Ids 8 and 9, D BULL and S BULL
		/// in the table, are skipped, as are zero counts.
		/// </summary>
		void AddAward (int award, int count)
		{
			Log.i("award" + award + "count" + count);
			if(award == 9 ||award == 8 ||count == 0)
				return;

			awardNameArray[award] = awardNameType[award].ToString();
			awardCountArray[award] = count.ToString();
		}
        /// <summary>
        /// Creates one cell per filled slot in ascending id order, so TON80 (id 2) is listed before
        /// LOW TON (id 7).
        /// </summary>
        void ShowAward()
        {
            for (int i = 0; i < 16; i++)
            {
                if (awardNameArray[i] == null)
                    continue;

                GameObject obj = NGUITools.AddChild(awardGrid.gameObject, awardCellPrefab);
                ResultAwardCell script = obj.GetComponent<ResultAwardCell>();
				Log.i("award" + awardNameArray[i] + "count" + awardCountArray[i]);
                script.Title = awardNameArray[i];
                script.Score = awardCountArray[i];
            }

        }
        void ShowCrown(int result)
        {
            if (result == 1)
                crownObject.SetActive(true);
            else
                crownObject.SetActive(false);
        }
	}
}
