/*
 * Draws the Spider game's round counter and eight Spider_ScoreBoardItem cells. Start caches the
 * SpiderGameController from the game controller object, and Refresh relies on that cache. Each
 * cell receives three things: a bust record (null for no result, otherwise a boxed bool), a combo
 * sprite name built from the combo multiplier, and the round total. BustRecord and ComboRecord
 * take a zero-based player and a zero-based round. SumOfRound takes the player object and a
 * one-based round.
 */
using DRAVOVIA.Game.Spider;
using UnityEngine;

namespace DRAVOVIA.Game.UI.Spider
{
    public class Panel_SpiderScoreBoard :
        BaseGameScoreboard
    {
        public UILabel _Lab_RoundCount;
        public UILabel[] _Lab_Rounds;
        public Spider_ScoreBoardItem[] _Score_Item;
        private SpiderGameController mSpider_GameController;
        private void Start()
        {
            // Refresh reads this field, so it must not run before this Start has run.
            mSpider_GameController = TeldaDor.GM.GJ.GameCtl.GetComponent<SpiderGameController>();
        }
        public override void Reset()
        {
            Init();
        }

        public override void Init()
        {
            // Init mirrors the ShootForce board: it sets the counter to round 1, the headers to R1
            // onward, and empties every cell.
            mMaxRound = TeldaDor.GM.GJ.MaxRound;

            if (mMaxRound > 999)
            {
                _Lab_RoundCount.text = "1/f";
            }
            else
            {
                _Lab_RoundCount.text = "1/" + mMaxRound.ToString();
            }

            for (int i = 0; i < _Lab_Rounds.Length; i++)
            {
                _Lab_Rounds[i].text = "R" + (i + 1);
            }

            foreach (var list in _Score_Item)
            {
                list.Clean();
            }
        }

        public override void Refresh(int round, GBPlayer player)
        {
            int tempRound = round;

            //ScoreBoard
            if (mMaxRound > 999)
            {
                _Lab_RoundCount.text = "" + tempRound + "/f";
            }
            else
            {
                _Lab_RoundCount.text = tempRound + "/" + mMaxRound.ToString();
            }

            //round1~8
            if (tempRound <= 8)
            {
                for (int i = 0; i < 8; i++)
                {
                    // CurrentPlayerIndex is converted to zero-based. Records are read for all
                    // eight slots, but only the rounds already reached are drawn.
                    object obj = mSpider_GameController.BustRecord(TeldaDor.GM.GJ.CurrentPlayerIndex - 1, i);
                    int multy = mSpider_GameController.ComboRecord(TeldaDor.GM.GJ.CurrentPlayerIndex - 1, i);
                    // The combo sprite name is "x" plus the multiplier when the multiplier is
                    // above 1. A multiplier of 3 gives "x3", and 1 or less gives plain "x".
                    string comboName = "x";
                    if (multy > 1)
                    {
                        comboName += multy.ToString();
                    }

                    // Slots after the current round are not touched here, so they keep whatever
                    // Init or an earlier Refresh left in them.
                    if (i <= (tempRound - 1))
                    {
                        int sumScore = mSpider_GameController.SumOfRound(player, i + 1);
                        // The item's Refresh adds marker objects without removing old ones, so
                        // Clean must come first or the markers would stack.
                        _Score_Item[i].Clean();//SpiderScore清除
                        _Score_Item[i].Refresh(obj, sumScore, comboName);
                    }

                }
            }
            else
            {
                // This is the same sliding window as the ShootForce board. At round 10, slot 7
                // shows R10 and slot 0 shows R3, and every slot is cleaned before it is redrawn.
                for (int i = 7; i >= 0; i--)
                {
                    _Score_Item[i].Clean();
                    _Lab_Rounds[i].text = "R" + tempRound;
                    // The records are zero-based, so round tempRound is read at index tempRound -
                    // 1.
                    object obj = mSpider_GameController.BustRecord(TeldaDor.GM.GJ.CurrentPlayerIndex - 1, tempRound - 1);
                    int bonus = mSpider_GameController.ComboRecord(TeldaDor.GM.GJ.CurrentPlayerIndex - 1, tempRound - 1);
                    string comboName = "x";
                    if (bonus > 1)
                    {
                        comboName += bonus.ToString();
                    }

                    int score = mSpider_GameController.SumOfRound(player, tempRound);
                    // When the newest round has no score and no bust record, the "null" name makes
                    // the item return at once. The cell then stays empty after its Clean.
                    if (i == 7 && score == 0 && obj == null)
                    {
                        _Score_Item[i].Refresh(obj, score, "null");
                    }
                    else
                    {
                        _Score_Item[i].Refresh(obj, score, comboName);
                    }
                    tempRound--;
                }
            }
        }

    }
}
