/*
 * Keeps each player's per-dart marks round by round and drives the round counter and the 8-row,
 * 3-column round display. UpdateScore draws each dart as it lands and, on the third dart, commits
 * the turn's three marks into per-player history. CheckTotalResultUntilNow commits a shorter turn
 * padded with Miss, so a short turn also leaves one entry in each of the three dart lists.
 * ChangePlayer redraws the grid from the next player's history and ResetRound withdraws the
 * current turn. ChangeRoundEvent runs from DartsManager's event, or directly after the final turn,
 * and either advances the round or ends the game.
 */
using System.Collections.Generic;
using UnityEngine;

public class HiddenCRRoundManager : MonoSingleton<HiddenCRRoundManager>
{
    public StandardCricketRoundScoreContainer roundScoreContainer;
    /// <summary>
    /// History indexed by player and dart position 0 to 2; each list gains one mark per committed
    /// turn, so entry r belongs to round r+1 for that dart.
    /// </summary>
    private List<StandardCricket.ScoreStyle>[,] totalRoundScore;
    /// <summary>
    /// Marks of the current turn in throw order; it is recreated on every player change and reset.
    /// </summary>
    private List<StandardCricket.ScoreStyle> roundMark = new List<StandardCricket.ScoreStyle>();
    private int shotRoundScore;
    public bool CountAnime { get; set; }
    public int CurrentRoundCount { get; private set; }

    private int threwDartsCount;
    private int GotScore;
    #region MonoBehaviour methos

    private void OnEnable()
    {
        DartsManager.changeRoundEvent += this.ChangeRoundEvent;
    }

    private void OnDisable()
    {
        DartsManager.changeRoundEvent -= this.ChangeRoundEvent;
    }

    #endregion

    /// <summary>
    /// ResetRoundScore must run first because it allocates the array whose cells are then filled
    /// with empty lists; the round counter starts at 1.
    /// </summary>
    public override void OnInitialize()
    {
        this.ResetRoundScore();
        CountAnime = false;
        roundMark = new List<StandardCricket.ScoreStyle>();
        for (int i = 0; i < GBB.player_num; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                totalRoundScore[i, j] = new List<StandardCricket.ScoreStyle>();
            }
        }
        this.CurrentRoundCount = 1;
        this.SetRoundNum();
    }

    public void SetRoundNum()
    {
        // Shows the current round over the total, e.g. "3/15" for round 3 of 15.
        UIManager.instance.SetRoundCountText(CurrentRoundCount.ToString() + "/" + GBB.round_num.ToString());
    }

    public void UpdateScore(string areaKey, StandardCricket.ScoreStyle Style)
    {
        int round = CurrentRoundCount;
        threwDartsCount = HiddenCRSceneManager.instance.ThrewDartsCount;
        int playerNum = HiddenCRSceneManager.instance.CurrentPlayerNumber;
        // The display has eight rows, so from round 9 onward each dart is drawn on row 8.
        if (CurrentRoundCount > 8)
        {
            round = 8;
        }
        roundScoreContainer.NewSetRoundScore(round, threwDartsCount, Style);
        Log.i("投矢数" + threwDartsCount + " areaKey Round->" + areaKey + " Style->" + Style);
        UIManager.instance.SetResultScoreText(threwDartsCount, areaKey, GBB.sel_s_color(areaKey));

        roundMark.Add(Style);

        // Only the third dart commits the turn; turns that end earlier are committed by
        // CheckTotalResultUntilNow.
        if (threwDartsCount < 3)
        {
            return;
        }

        for (int i = 0; i < 3; i++)
        {
            totalRoundScore[playerNum, i].Add(roundMark[i]);
        }
        Log.i("マークアニメーション再生判定マーク数" + HiddenCRTargetManager.instance.RoundMarkCount);
        // The count animation plays here only when the count condition was met this turn and the
        // reverse manager reports no played award; setting CountAnime stops
        // CheckTotalResultUntilNow from playing it a second time.
        if (HiddenCRScoreManager.instance.countAwardFlag && !StandardCRRoundReverseManager.instance.IsPlayedAward)
        {
            CountAnime = true;
            Log.i(roundMark[0].ToString() + "1投目" + roundMark[1] + "2投目" + roundMark[2] + "3投目");
            HiddenCRUIManager.GetInstance.PlayStandardCricketAnimation(playerNum, roundMark[0], roundMark[1], roundMark[2]);
        }

        // After the last player's final-round turn the round is advanced here, which pushes the
        // counter past GBB.round_num and calls GameEnd.
        if(CurrentRoundCount == GBB.round_num && playerNum + 1 == GBB.player_num) {
            this.ChangeRoundEvent();
        }
    }

    private void ChangeRoundEvent()
    {
        // Example: with 10 rounds, going from 10 to 11 ends the game instead of updating the round
        // text.
        CurrentRoundCount++;
        if (CurrentRoundCount > GBB.round_num)
        {
            HiddenCRUIManager.GetInstance.GameEnd();
        }
        else
        {
            this.SetRoundNum();
        }
    }

    /// <summary>
    /// Resets per-turn state, clears all 24 cells, then redraws them from the incoming player's
    /// history.
    /// </summary>
    public void ChangePlayer(int currentPlayerNumber)
    {
        GotScore = 0;
        roundMark = new List<StandardCricket.ScoreStyle>();
        CountAnime = false;
        HiddenCRTargetManager.instance.RoundMarkCount = 0;
        for (int round = 0; round < 8; round++)
        {
            for (int threw = 0; threw < 3; threw++)
            {
                roundScoreContainer.NewSetRoundScore(round + 1, threw + 1, StandardCricket.ScoreStyle.None);
            }
        }
        // Up to round 8 each history entry gets its own row, entry 0 on row 1.
        if (CurrentRoundCount < 9)
        {
            for (int threw = 0; threw < 3; threw++)
            {
                var window = totalRoundScore[currentPlayerNumber, threw];
                int threwCount = threw + 1;
                for (int round = 0; round < window.Count; round++)
                {
                    var score = window[round];
                    int roundCount = round + 1;
                    roundScoreContainer.NewSetRoundScore(roundCount, threwCount, score);
                }
            }
        }
        else
        {
            Log.i("9ラウンド以降");
            // From round 9 the last seven entries of each dart list fill rows 1 to 7; e.g. at
            // round 10 with nine entries, indices 2 to 8 go to rows 1 to 7, then the row numbered
            // CurrentRoundCount is cleared for the coming throws.
            for (int threw = 0; threw < 3; threw++)
            {
                var window = totalRoundScore[currentPlayerNumber, threw];
                int threwCount = threw + 1;
                int j = 1;
                for (int round = window.Count - 7; round < window.Count; round++)
                {
                    var score = window[round];
                    roundScoreContainer.NewSetRoundScore(j, threwCount, score);
                    Log.i("RoundCount" + round + "投矢数" + threwCount + "マーク" + score);
                    j++;
                }
                Log.i(CurrentRoundCount + "Round目" + threwCount + "投目");
                roundScoreContainer.NewSetRoundScore(CurrentRoundCount, threwCount, StandardCricket.ScoreStyle.None);
            }
        }
        this.shotRoundScore = 0;
    }

    public void ResetRound()
    {
        CountAnime = false;
        int playerNum = HiddenCRSceneManager.instance.CurrentPlayerNumber;
        // A three-dart turn was already committed by UpdateScore, so its last entry is removed
        // from each of the three lists; shorter turns were never committed.
        if (threwDartsCount >= 3)
        {
            int totalRound = totalRoundScore[playerNum, 0].Count;
            for (int threw = 0; threw < 3; threw++)
            {
                this.totalRoundScore[playerNum, threw].RemoveAt(totalRound - 1);
            }
        }
        this.shotRoundScore -= GotScore;
        // Clears the row the turn was drawn on, with the same cap at row 8 that UpdateScore uses.
        if (CurrentRoundCount > 8)
        {
            for (int threw = 0; threw < 3; threw++)
            {
                roundScoreContainer.NewSetRoundScore(8, threw + 1, StandardCricket.ScoreStyle.None);
            }
        }
        else
        {
            for (int threw = 0; threw < 3; threw++)
            {
                roundScoreContainer.NewSetRoundScore(CurrentRoundCount, threw + 1, StandardCricket.ScoreStyle.None);
            }
        }
        RoundResultContainer.instance.ClearAllTest();
        roundMark = new List<StandardCricket.ScoreStyle>();
        GotScore = 0;
    }

    private void ResetRoundScore()
    {
        this.totalRoundScore = new List<StandardCricket.ScoreStyle>[GBB.player_num, 3];
    }

    /// <summary>
    /// Pads a turn that ended before three darts: 0 darts adds Miss to all three lists, 1 dart
    /// keeps the first mark, 2 darts keep two; any other count adds nothing.
    /// </summary>
    public void CheckTotalResultUntilNow(int currentPlayerNumber, int threwDartsCount)
    {
        Log.i("投矢数" + threwDartsCount);
        switch (threwDartsCount)
        {
            case 0:
                for (int threw = 0; threw < 3; threw++)
                {
                    totalRoundScore[currentPlayerNumber, threw].Add(StandardCricket.ScoreStyle.Miss);
                }
                break;
            case 1:
                totalRoundScore[currentPlayerNumber, 0].Add(roundMark[0]);
                for (int threw = 1; threw < 3; threw++)
                {
                    totalRoundScore[currentPlayerNumber, threw].Add(StandardCricket.ScoreStyle.Miss);
                }
                break;
            case 2:
                for (int threw = 0; threw < 2; threw++)
                {
                    totalRoundScore[currentPlayerNumber, threw].Add(roundMark[threw]);
                }
                totalRoundScore[currentPlayerNumber, 2].Add(StandardCricket.ScoreStyle.Miss);
                break;
        }

        // Plays the count animation if the condition was met this turn and it has not played yet.
        if (HiddenCRScoreManager.instance.countAwardFlag && !CountAnime)
        {
            CountAnime = true;
            PlayCountAnimation();
        }
    }

    public void PlayCountAnimation()
    {
        // Reads index CurrentRoundCount - 1, so it relies on the player's history holding one
        // entry per round up to the current one; after game end the animation is skipped but
        // CountAward still runs with the target manager's mark count.
        if (!UIManager.instance.GameEndFlag)
        {
            HiddenCRUIManager.GetInstance.PlayStandardCricketAnimation(
                HiddenCRSceneManager.instance.CurrentPlayerNumber, 
                totalRoundScore[HiddenCRSceneManager.instance.CurrentPlayerNumber, 0][CurrentRoundCount - 1], 
                totalRoundScore[HiddenCRSceneManager.instance.CurrentPlayerNumber, 1][CurrentRoundCount - 1], 
                totalRoundScore[HiddenCRSceneManager.instance.CurrentPlayerNumber, 2][CurrentRoundCount - 1]);
        }
        HiddenCRScoreManager.instance.CountAward(HiddenCRSceneManager.instance.CurrentPlayerNumber, HiddenCRTargetManager.instance.RoundMarkCount);
    }
}
