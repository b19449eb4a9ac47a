/*
 * Shows the darts of the current turn as colored labels addressed from 1. Offline games always use
 * _Darts. Online games use _Darts or _Pre_Darts depending on PrefsUtil.RealTimeStatsEnable, and
 * GetDart, Clean and Refresh all make that same choice. Init shows the _Default or _Premium object
 * to match the setting.
 */
using DRAVOVIA.Game;
using DRAVOVIA.Game.UI;
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Game.UI.ZeroOne {
    public class Panel_ZeroOne_DartsBoard : BaseGameDartsboard
    {
        public GameObject[] _Darts;
        public GameObject[] _Pre_Darts;
        public GameObject _Default;
        public GameObject _Premium;
        public bool ActiveFlag;

        private void SetDart(int index, Color co, string dart)
        {
            GetDart(index).GetComponent<UILabel>().color = co;
            GetDart(index).GetComponent<UILabel>().text = dart;
        }

        /*
        * to make different dart board 
        */
        public override void Init()
        {
            // Clean runs first. Offline games then return before the board objects are switched,
            // leaving _Default and _Premium as they are.
            Clean();

            if (!GM.GJ.OnlineGame)
            {
                return;
            }
            _Default.SetActive(false);
            _Premium.SetActive(false);
            if (!PrefsUtil.RealTimeStatsEnable)
                    _Default.SetActive(true);           
            else
                    _Premium.SetActive(true);
            
        }

        /// <summary>
        /// index is one-based, so dart 1 reads element 0.
        /// </summary>
        public override GameObject GetDart(int index)
        {
            if (!GM.GJ.OnlineGame)
                return _Darts[index - 1].gameObject;

            if (!PrefsUtil.RealTimeStatsEnable)
                return _Darts[index - 1].gameObject;
            else
            return _Pre_Darts[index - 1].gameObject;
        }

        public override void Clean()
        {
            if (!GM.GJ.OnlineGame)
            {
                // Standard slots get a numbered placeholder such as -----2-----, while premium
                // slots are emptied.
                for (int i = 1; i <= _Darts.Length; i++)
                {
                    SetDart(i, Color.white, "-----" + i + "-----");
                }
                return;
            }
            
            if (!PrefsUtil.RealTimeStatsEnable)
            {
                for (int i = 1; i <= _Darts.Length; i++)

                {
                    SetDart(i, Color.white, "-----" + i + "-----");
                }
            }
            else
            {
                for (int i = 1; i <= _Pre_Darts.Length; i++)
                {
                    SetDart(i, Color.white, string.Empty);
                }
            }
        }

        public override void Refresh(int index, string key)
        {
            Color _DartColor = Color.white;
            // Bull hits are found by area name before the dart text is inspected. Other hits are
            // colored by the first matching test on the text: S or a dash is white, D is green and
            // T is red. The premium display with ActiveFlag shortens bulls to SB and DB and
            // replaces a lone dash with a full-width dash.
            string _Dart = GM.GJ.GetDart(key);
            if (GM.GJ.GetAreaName(key) == GameJudge.DartsAreaNames.Single_Bull)
            {
                _DartColor = Color.yellow;
                if (PrefsUtil.RealTimeStatsEnable && ActiveFlag)
                    _Dart = "SB";
                
            }
            else if (GM.GJ.GetAreaName(key) == GameJudge.DartsAreaNames.Double_Bull)
            {
                _DartColor = Color.blue;
                if (PrefsUtil.RealTimeStatsEnable && ActiveFlag)
                    _Dart = "DB";
            }
            else if (_Dart.Contains("S") || _Dart.Contains("-"))
            {
                if (PrefsUtil.RealTimeStatsEnable && ActiveFlag && _Dart == "-")
                                   _Dart = "ー";
                _DartColor = Color.white;
            }
            else if (_Dart.Contains("D"))
            {
                _DartColor = Color.green;
            }
            else if (_Dart.Contains("T"))
            {
                _DartColor = Color.red;
            }
            else if (_Dart == "OUT")
            {
                _DartColor = Color.red;
            }
            SetDart(index, _DartColor, _Dart);
        }
    }
}
