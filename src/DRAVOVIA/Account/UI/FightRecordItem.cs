/*
 * Fills one fight-history row from a record: the time parsed, converted to local time and shown as
 * yyyy-MM-dd HH:mm, the score as "self - rival", and one of two win markers.
 */
using System;
using DRAVOVIA.Main.UI;
using LitJson;
using TeldaDor;
using static TeldaDor.NetManager;
using TeldaDor.NGUI;
using UnityEngine.SceneManagement;
using UnityEngine;

namespace DRAVOVIA.Account.UI
{
    public class FightRecordItem : MonoBehaviour
    {
        public UILabel _Time;
        public UILabel _Score;

        public GameObject _SelfWin;
        public GameObject _RivalWin;

        public void Reset()
        {
            _Time.text = string.Empty;
            _Score.text =string.Empty;

            _SelfWin.SetActive(false);
            _RivalWin.SetActive(false);
        }

        public void Init(Panel_Player_FightRecord.FightRecordEntity record)
        {
            var time = Convert.ToDateTime(record.time);
            _Time.text = time.ToLocalTime().ToString("yyyy-MM-dd HH:mm");
            _Score.text = record.selfScore + " - " + record.rivalScore;

            // Init only turns a marker on and never hides the other, so call Reset before reusing
            // a row. An isWin of 1 is a self win; any other value counts as a rival win.
            if (record.isWin == 1)
            {
                _SelfWin.SetActive(true);
            }
            else
            {
                _RivalWin.SetActive(true);
            }
        }
    }
}
