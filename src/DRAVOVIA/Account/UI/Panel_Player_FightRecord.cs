/*
 * Shows head-to-head results between the current player and another player in two game groups.
 * Awake caches the record rows under each grid. OpenWith resets those rows, writes both names,
 * registers a callback and requests the records for keys "101" and "102". When the reply arrives,
 * the callback fills the win and loss labels and the rows of each group.
 */
using LitJson;using TeldaDor;using static TeldaDor.NetManager;using System;using System.Collections;using System.Collections.Generic;using UnityEngine;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Player_FightRecord : AirPanel {
        private PlayerEntity mRivalPlayer;
		public Transform _01Grid, _CrGrid;
		public UILabel[] _01Result,_CRResult ,_SelfPlayerName , _RivalPlayerName  ;
		private  FightRecordItem[] _01RecorItems ,_CRRecorItems;

		#region Override
		private void Awake()
		{
			// Inactive children are included, so hidden rows are cached too and can be reused.
			_01RecorItems = _01Grid.GetComponentsInChildren<FightRecordItem>(true);
			_CRRecorItems = _CrGrid.GetComponentsInChildren<FightRecordItem>(true);
		}

		public override  void OpenWith(object info)
		{
			// Null info only runs the base open and keeps the previous rows and labels.
			base.OpenWith(info); 
			if (info !=null) {
				mRivalPlayer = (PlayerEntity)info;
				
				foreach (var item in _01RecorItems)
				{
					item.Reset();
				}
				
				foreach (var item in _CRRecorItems)
				{
					item.Reset();
				}
				
				foreach (UILabel labelItem in _SelfPlayerName)
                {
                    labelItem.text = GM.DBM.CurrentPlayer.nickname;
                }
                foreach (UILabel labelItem in _RivalPlayerName)
                {
                    labelItem.text = mRivalPlayer.nickname;
                }

                // Registered before the request; the handler unregisters itself first, so each
                // later OpenWith registers a fresh one for its own reply.
                GM.NM.OnlineNet.Reg_GetFightRecord((Del_RequestBack)((data) =>
                {
                    GM.NM.OnlineNet.UnReg_GetFightRecord(null);
                    // For each group, index 0 holds the wins and index 1 the losses.
                    _01Result[0].text = data["101"]["win"].ToString();
                    _01Result[1].text = data["101"]["lost"].ToString();

                    _CRResult[0].text = data["102"]["win"].ToString();
                    _CRResult[1].text = data["102"]["lost"].ToString();

                    FightRecordEntity[] a01 = JsonMapper.ToObject<FightRecordEntity[]>(data["101"]["record"].ToJson());
                    FightRecordEntity[] acr = JsonMapper.ToObject<FightRecordEntity[]>(data["102"]["record"].ToJson());

                    // One item per record; records beyond the number of prefabs in the grid
                    // are not shown.
                    for (int i = 0; i < Math.Min(a01.Length, _01RecorItems.Length); i++)
					{
						_01RecorItems[i].Init(a01[i]);
					}
					
					for (int i = 0; i < Math.Min(acr.Length, _CRRecorItems.Length); i++)
					{
						_CRRecorItems[i].Init(acr[i]);
					}
                }), false);

                GM.NM.OnlineNet.GetFightRecord(mRivalPlayer.dranetecId, "101,102");
			}
		}
		#endregion

        /// <summary>
        /// LitJson maps each record of the reply onto this type, matching property names to the
        /// JSON keys.
        /// </summary>
        public class FightRecordEntity
        {
            public string time
            {
                get;
                set;
            }
            public string selfScore
            {
                get;
                set;
            }
            public string rivalScore
            {
                get;
                set;
            }
            public int isWin
            {
                get;
                set;
            }
        }
    }
}
