/*
 * Draws each player's cricket marks on the centre board. Init collects up to four score containers
 * from this object's children, hides the unused ones and colours the rest for the player count (VS
 * mode always uses two). Init must run before the other methods, which index
 * mPlayerContainerArray. SetScore paints one target after a dart, ResetScore repaints all seven
 * targets for a player from stored marks, and SetClose greys a target for every player. Player
 * numbers arrive 1-based and are remapped through the standard game controller in VS mode.
 */
using UnityEngine;
using System.Collections;
using TeldaDor;
using DRAVOVIA.Game;
using static TeldaDor.GM;
using DRAVOVIA.Game.StandardCR;

namespace DRAVOVIA.Game.UI.StandardCR
{
    public class StandardCRCenterScore : MonoBehaviour
    {
        /// <summary>
        /// Child containers in transform order. Slot positions are fixed, so the layout methods
        /// below pick slots by number.
        /// </summary>
        private StandardCR_ScoreContainer[] mAllScoreContainerArray;
        /// <summary>
        /// Containers of the active players, indexed by player number minus 1.
        /// </summary>
        private StandardCR_ScoreContainer[] mPlayerContainerArray;

        public StandardCRScoreJudge SJ;
        public DRAVOVIA.Game.AnimalCR.AnimalCRScoreJudge AnimalSJ;

        /// <summary>
        /// Number of active containers; SetClose uses it to bound its loop.
        /// </summary>
        private int playerNumber = 0;
        /// <summary>
        /// Target for each mark index 0–6 in ResetScore; its integer value selects the grid child
        /// to paint.
        /// </summary>
        private StandardCricket.Target[] targetStyle_val = new StandardCricket.Target[]{
            StandardCricket.Target.Twenty,
            StandardCricket.Target.NineTeen,
            StandardCricket.Target.Eighteen,
            StandardCricket.Target.SevenTeen,
            StandardCricket.Target.SixTeen,
            StandardCricket.Target.Fifteen,
            StandardCricket.Target.Bull
        };

        public void Init()
        {
            Log.w("center score init");
            mAllScoreContainerArray = new StandardCR_ScoreContainer[4];
            int i = 0;
            playerNumber = GJ.PlayerCount;
            if (GJ.IsVSMod)
            {
                playerNumber = 2;
            }

            // Every child must carry a StandardCR_ScoreContainer. InitCount hides all of its mark
            // sprites before a layout is chosen.
            foreach (Transform item in transform)
            {
                mAllScoreContainerArray[i] = item.GetComponent<StandardCR_ScoreContainer>();
                mAllScoreContainerArray[i].InitCount();
                i++;
            }
            if (GJ.IsVSMod)
            {
                InitPlayerCount_2();
            } else
            {
                // A player count outside 1 to 4 chooses no layout and leaves mPlayerContainerArray
                // unset.
                switch (GJ.PlayerCount)
                {
                    case 1:
                        InitPlayerCount_1();
                        break;
                    case 2:
                        InitPlayerCount_2();
                        break;
                    case 3:
                        InitPlayerCount_3();
                        break;
                    case 4:
                        InitPlayerCount_4();
                        break;
                }
            }
        }

        /// <summary>
        /// Waits 0.1 seconds before painting; it takes effect only when run through StartCoroutine.
        /// </summary>
        public IEnumerator RefreshScore(int playerNumber, string key, int markCount)
        {
            yield return new WaitForSeconds(0.1f);
            SetScore(playerNumber, key, markCount);
        }

        /// <summary>
        /// Paints the mark for one dart. The key is mapped to a target index by SJ when it is
        /// assigned, otherwise by AnimalSJ, and markCount picks the sprite.
        /// </summary>
        public void SetScore(int playerNumber, string key, int markCount)
        {
            if (GJ.IsVSMod)
            {
                playerNumber = GJ.GameCtl.GetComponentInChildren<StandardCRGameController>().ConvertPlayerIndex(playerNumber);
            }
            var index = playerNumber - 1;
            int targetIndex = 0;
            if (SJ == null)
            {
                targetIndex = AnimalSJ.AreaCheck(key);
            }
            else
            {
                targetIndex = SJ.AreaCheck(key, false);
            }
            // Indexes 0 to 6 are the seven cricket targets; anything higher is not drawn.
            if (targetIndex > 6)
            {
                return;
            }

            StandardCricket.ScoreStyle scoreStyle = StandardCricket.ScoreStyle.None;
            // Any value other than 0, 1 or 2 counts as a triple, so both 3 and 4 show the triple
            // sprite.
            switch (markCount)
            {
                case 0:
                    scoreStyle = StandardCricket.ScoreStyle.None;
                    break;
                case 1:
                    scoreStyle = StandardCricket.ScoreStyle.Single;
                    break;
                case 2:
                    scoreStyle = StandardCricket.ScoreStyle.Double;
                    break;
                default:
                    scoreStyle = StandardCricket.ScoreStyle.Triple;
                    break;
            }
            Log.i("index:" + index + " key:" + key + " markCount:" + markCount + " scoreStyle:" + scoreStyle);
            StandardCR_ScoreContainer cr_score = mPlayerContainerArray[index];

            switch (scoreStyle)
            {
                case StandardCricket.ScoreStyle.Single:
                    cr_score.SetSingleScore(targetIndex);
                    break;
                case StandardCricket.ScoreStyle.Double:
                    cr_score.SetDoubleScore(targetIndex);
                    break;
                case StandardCricket.ScoreStyle.Triple:
                    cr_score.SetTripleScore(targetIndex);
                    break;
                case StandardCricket.ScoreStyle.None:
                    cr_score.SetNoneScore(targetIndex);
                    break;
            }
        }

        /// <summary>
        /// Repaints all seven targets for one player from player.GetMark for the player's current
        /// round. A closeMark entry of 2 overrides the mark with the grey closed sprite; for
        /// example, a target with 1 mark whose closeMark is 2 shows as closed.
        /// </summary>
        public void ResetScore(int playerNumber, StandardCRGBPlayer player, int[] closeMark)
        {
            if (GJ.IsVSMod)
            {
                playerNumber = GJ.GameCtl.GetComponentInChildren<StandardCRGameController>().ConvertPlayerIndex(playerNumber);
            }
            int index = playerNumber - 1;
            // The switch reassigns scoreStyle on every pass, so no value carries over between
            // targets.
            StandardCricket.ScoreStyle scoreStyle = StandardCricket.ScoreStyle.None;
            for (int i = 0; i < 7; i++)
            {
                StandardCricket.Target target = targetStyle_val[i];
                StandardCR_ScoreContainer score_Container = mPlayerContainerArray[index];

                switch (player.GetMark(player.Round, i))
                {
                    case 0:
                        scoreStyle = StandardCricket.ScoreStyle.None;
                        break;
                    case 1:
                        scoreStyle = StandardCricket.ScoreStyle.Single;
                        break;
                    case 2:
                        scoreStyle = StandardCricket.ScoreStyle.Double;
                        break;
                    default:
                        scoreStyle = StandardCricket.ScoreStyle.Triple;
                        break;
                }
                if (closeMark[i] == 2)
                {
                    scoreStyle = StandardCricket.ScoreStyle.Close;
                }

                switch (scoreStyle)
                {
                    case StandardCricket.ScoreStyle.Single:
                        score_Container.SetSingleScore((int)target);
                        break;
                    case StandardCricket.ScoreStyle.Double:
                        score_Container.SetDoubleScore((int)target);
                        break;
                    case StandardCricket.ScoreStyle.Triple:
                        score_Container.SetTripleScore((int)target);
                        break;
                    case StandardCricket.ScoreStyle.Close:
                        score_Container.SetCloseScore((int)target);
                        break;
                    case StandardCricket.ScoreStyle.None:
                        score_Container.SetNoneScore((int)target);
                        break;
                }
            }
        }

        /// <summary>
        /// areaPosition is a grid child index; every active container is greyed at that position.
        /// </summary>
        public void SetClose(int areaPosition)
        {
            for (int i=0;i<playerNumber;i++)
            {
                StandardCR_ScoreContainer score_Container = mPlayerContainerArray[i];
                score_Container.SetCloseScore(areaPosition);
            }
        }

        /// <summary>
        /// A single player uses slot 1. Slots 0 and 3 are hidden, and slot 2 stays visible with a
        /// dimmed background.
        /// </summary>
        private void InitPlayerCount_1()
        { 
            mPlayerContainerArray = new StandardCR_ScoreContainer[1];
            mPlayerContainerArray[0] = mAllScoreContainerArray[1];
            mAllScoreContainerArray[0].gameObject.SetActive(false);
            mAllScoreContainerArray[3].gameObject.SetActive(false);
            mAllScoreContainerArray[2].SetGrayScale();
            mPlayerContainerArray[0].Init(StandardCricket.PlayerColor.Red);
        }

        /// <summary>
        /// Two players, which includes every VS game, use the middle slots 1 and 2.
        /// </summary>
        private void InitPlayerCount_2()
        {
            mPlayerContainerArray = new StandardCR_ScoreContainer[2];
            mPlayerContainerArray[0] = mAllScoreContainerArray[1];
            mPlayerContainerArray[1] = mAllScoreContainerArray[2];
            mAllScoreContainerArray[0].gameObject.SetActive(false);
            mAllScoreContainerArray[3].gameObject.SetActive(false); 
            mPlayerContainerArray[0].Init(StandardCricket.PlayerColor.Red);
            mPlayerContainerArray[1].Init(StandardCricket.PlayerColor.Green);
        }

        private void InitPlayerCount_3()
        {
            mPlayerContainerArray = new StandardCR_ScoreContainer[3];
            mPlayerContainerArray[0] = mAllScoreContainerArray[0];
            mPlayerContainerArray[1] = mAllScoreContainerArray[1];
            mPlayerContainerArray[2] = mAllScoreContainerArray[2];
            mAllScoreContainerArray[3].gameObject.SetActive(false);
            mPlayerContainerArray[0].Init(StandardCricket.PlayerColor.Red);
            mPlayerContainerArray[1].Init(StandardCricket.PlayerColor.Green);
            mPlayerContainerArray[2].Init(StandardCricket.PlayerColor.Bule);
        }

        /// <summary>
        /// Uses the all-slots array itself, so both fields refer to the same array.
        /// </summary>
        private void InitPlayerCount_4()
        {
            mPlayerContainerArray = mAllScoreContainerArray;
            mPlayerContainerArray[0].Init(StandardCricket.PlayerColor.Red);
            mPlayerContainerArray[1].Init(StandardCricket.PlayerColor.Green);
            mPlayerContainerArray[2].Init(StandardCricket.PlayerColor.Bule);
            mPlayerContainerArray[3].Init(StandardCricket.PlayerColor.Yellow);
        }
    }
}
