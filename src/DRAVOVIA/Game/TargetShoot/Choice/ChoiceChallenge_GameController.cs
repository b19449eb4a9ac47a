/*
 * Sets up a target-shoot challenge and reports its results. Before the base class starts, it turns
 * the configured target count into a round limit and resolves the target area name. When the game
 * ends, it builds one result entity per player, using that player's award counts for award codes 2
 * and 3. It passes the entity first to the player and then to the network layer. In fake-test mode
 * it writes the configuration values itself so that the later reads find them.
 */
using System.Collections.Generic;
using System;
using static GBEntities;
using DRAVOVIA.Game.TargetShoot;
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Game.TargetShoot.Choice
{
    public class ChoiceChallenge_GameController : KeyTargetShoot_GameControllor
    {
        /// <summary>
        /// Sent as the game code in every result entity built in OnGameOver.
        /// </summary>
        private int gameCode = 409;//ゲームコード　keyは一覧がなく
        private string scoreType = "301";//スコアタイプはきまりがないです

        protected override void Start()
        {
            // The seeded values must be written before the GetConfigur read below, otherwise
            // TargetCount and the area key would not be set.
            if (_FakeTest)
            {
                GM.GJ.AddConfigur("TargetCount", 5, false);
                GM.GJ.AddConfigur("TargetValue", "Triple");
                GM.DBM.AreaName = _TargetArears.ToString();
                GM.GJ.AddConfigur("TargetArea", "19");
                GM.DBM.AreaKey = "6.0@";
            }

            mTarget = GM.GJ.GetConfigur<int>("TargetCount");

            // Maps target count to a round limit: 5 gives 15 rounds, 10 gives 30 and 30 gives 50.
            // Every other count, including 50 and 100, gives 1000.
            switch (mTarget)
            {
                case 5:
                    GM.GJ.MaxRound = 15;
                    break;
                case 10:
                    GM.GJ.MaxRound = 30;
                    break;
                case 30:
                    GM.GJ.MaxRound = 50;
                    break;
                case 50:
                case 100:
                default:
                    GM.GJ.MaxRound = 1000;
                    break;
            }
            // Set before base.Start so the base setup sees the resolved area name.
            _TargetArears[0] = GM.GJ.GetAreaName(GM.DBM.AreaKey);
            base.Start();
        }

        protected override void OnGameStart()
        {
            base.OnGameStart();
        }

        protected override void OnGameOver()
        {
            base.OnGameOver();

            // Player numbers are 1-based, from 1 to PlayerCount inclusive.
            for (int i = 1; i <= GM.GJ.PlayerCount; i++)
            {
                GBPlayer player = GM.GJ.GetPlayer(i);

                string str_Award = string.Empty;
                // Builds "code,count;" pairs for codes 2 and 3 only. For example, code 2 with
                // count 1 and code 3 with count 4 give "2,1;3,4;", which becomes "2,1;3,4" below.
                foreach (var awardData in GM.GJ.GameCtl.GUI.Award.GetAllAwardCounts(i))
                {
                    //ブルプルのみ
                    if (awardData.Key == 2 ||
                        awardData.Key == 3)
                    {
                        string key_value = awardData.Key.ToString() + "," + awardData.Value.ToString() + ";";
                        str_Award += key_value;
                    }
                }

                if (str_Award != string.Empty)
                {
                    // Drops only the trailing semicolon; an empty string is left as it is.
                    str_Award = str_Award.Remove(str_Award.Length - 1, 1);
                }

                // Players with no dranetecId get no result prepared and none sent.
                if(player.PlayerEntiy.dranetecId == string.Empty)
                {
                    continue;
                }

                GBResultEntity gb = new GBResultEntity(
                        0,//DBID,使わない0でＯＫ
                        player.PlayerEntiy.dranetecId, //grand ID 文字列
                        gameCode,//ゲームコード
                        GM.GJ.PlayerCount,//プレイヤー人数
                        scoreType,//スコアタイプ 不明
                        "0",//成績
                        "0",//成績
                        str_Award,//アワード
                        "0",//自己ベスト
                        "0",//自己ベスト
                        "0",//自己ベスト
                        String.Empty,//周囲
                        0,//レベル１で十分
                        100);//経験値１００以上

                // The player's own result is prepared first, because the network call that follows
                // is handed the same player.
                GM.GJ.GetPlayer(i).PrepareRusult(gb);//自分のResultデータに情報を渡す
                GM.NM.GameNet.PrepareResult(player);//クラスに送る自分のKeyに渡してもう一回送る
            }
        }
    }
}
