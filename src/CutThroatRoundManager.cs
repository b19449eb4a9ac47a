/*
 * Keeps each player's per-round dart marks for cut-throat cricket and redraws the round score grid
 * from them. UpdateScore receives one mark per dart and buffers it in roundMark. On the third dart
 * it appends the three marks to the player's three per-dart lists in totalRoundScore.
 * CheckTotalResultUntilNow does the same for a turn cut short, padding with Miss. ChangePlayer
 * blanks the grid and refills it from the next player's history, ResetRound undoes the current
 * round, and ChangeRoundEvent advances the count. OnInitialize must run first, because it creates
 * totalRoundScore.
 */
using static TeldaDor.GM;
using System.Collections.Generic;
using UnityEngine;



public class CutThroatRoundManager : MonoSingleton<CutThroatRoundManager>
{
    //つかうやつpublicに変更
    public StandardCricketRoundScoreContainer roundScoreContainer;
    /// <summary>
    /// Indexed [player, dart slot 0-2], with one entry per finished round in each list, so index
    /// r-1 holds round r; for example, totalRoundScore[1,0][1] is player 1's first-dart mark of
    /// round 2.
    /// </summary>
    private List<StandardCricket.ScoreStyle>[,] totalRoundScore;
    //一つのラウンドのマークを管理する
    private List<StandardCricket.ScoreStyle> roundMark = new List<StandardCricket.ScoreStyle>();

    //playerの総得点を格納
    private int shotRoundScore;
    //投矢数を格納
    private int threwDartsCount;

    /// <summary>
    /// Subtracted from shotRoundScore by ResetRound, and zeroed on player change and reset.
    /// </summary>
    private int GotScore;


    #region プロパティ

    /// <summary>
    /// 現在のラウンド数
    /// </summary>
    public int CurrentRoundCount { get; private set; }

    #endregion


    #region メソッド

    /// <summary>
    /// Subscribed only while enabled; OnDisable removes the same handler, so a disabled manager
    /// stops advancing rounds.
    /// </summary>
    private void OnEnable()
    {
        //ラウンドチェンジイベントを通知
        DartsManager.changeRoundEvent += ChangeRoundEvent;
    }

    private void OnDisable()
    {
        DartsManager.changeRoundEvent -= ChangeRoundEvent;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void OnInitialize()
    {
        // ResetRoundScore allocates the array with every cell null, so the loop below must fill
        // each cell before any list is used.
        ResetRoundScore();
        CountAnime = false;


        roundMark = new List<StandardCricket.ScoreStyle>();
        // One empty list per player (0 to player_num-1) and dart slot.
        for (int i = 0; i < GBB.player_num; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                totalRoundScore[i, j] = new List<StandardCricket.ScoreStyle>();
            }
        }
        // Rounds are 1-based; with 10 rounds, SetRoundNum then shows "1/10".
        CurrentRoundCount = 1;
        SetRoundNum();

    }

    public void SetRoundNum()
    {
        UIManager.instance.SetRoundCountText(CurrentRoundCount.ToString() + "/" + GBB.round_num.ToString());

    }

    /// <summary>
    /// ラウンドのスコアを更新
    /// </summary>
    /// <param name="score"></param>
    public void UpdateScore(string areaKey, StandardCricket.ScoreStyle Style)
    {
        int currentRoundCount = CurrentRoundCount;

        threwDartsCount = CutThroatSceneManager.instance.ThrewDartsCount;  
        int currentPlayerNumber = CutThroatSceneManager.instance.CurrentPlayerNumber;

        // The grid has eight round columns, so from round 9 onward the current dart is drawn in
        // column 8; round 11, for example, writes to column 8.
        if (CurrentRoundCount >8)
        {
             currentRoundCount = 8;
        }


        // ラウンドの合計スコア
        roundScoreContainer.NewSetRoundScore(currentRoundCount, threwDartsCount, Style);
        Log.i("投矢数" + threwDartsCount+ " areaKey Round->"+ areaKey + " Style->"+ Style);
        // Shows the hit area in the per-dart slot numbered by threwDartsCount, coloured by
        // GBB.sel_s_color.
        UIManager.instance.SetResultScoreText(threwDartsCount, areaKey, GBB.sel_s_color(areaKey));



        //1ラウンドのマーク
        roundMark.Add(Style);

        //3投目だった場合ラウンドの結果を格納
        if (threwDartsCount >= 3)
        {
            // Copies roundMark[0..2] into the three slot lists, so all three lists grow by exactly
            // one entry per finished round.
            for (int i = 0; i < 3; i++)
            {
                totalRoundScore[currentPlayerNumber, i].Add(roundMark[i]);
            }

            //マークアニメーションを再生
            Log.i("マークアニメーション再生判定マーク数" + CutThroatTargetManager.instance.RoundMarkCount);
            // Plays only when the score manager's countAwardFlag is set and no award has played;
            // CountAnime is then true, which stops CheckTotalResultUntilNow from replaying it and
            // makes GameOver wait.
            if (CutThroatScoreManager.instance.countAwardFlag && !StandardCRRoundReverseManager.instance.IsPlayedAward)
            {
                CountAnime = true;
                Log.i(roundMark[0] + "1投目" + roundMark[1] + "2投目" + roundMark[2] + "3投目");
                CutThroatUIManager.GetInstance.PlayStandardCricketAnimation(currentPlayerNumber, roundMark[0], roundMark[1], roundMark[2]);
            }


            //最後のラウンド＆Playerが最終プレイヤー
            if (CurrentRoundCount == GBB.round_num && currentPlayerNumber + 1 == CutThroatUIManager.GetInstance.ActivePlayer_Num)
            {
                // After the last active player's third dart in the last round, the game is flagged
                // as set and the round is advanced here, which pushes the count past round_num so
                // ChangeRoundEvent calls GameEnd.
                CutThroatScoreManager.instance.GameSetFlag = true;
                ChangeRoundEvent();
            }
        }
    }

    /// <summary>
    /// ラウンドをチェンジ
    /// </summary>
    private void ChangeRoundEvent()
    {
        // With round_num 10, leaving round 10 makes the count 11, which ends the game without
        // updating the round text.
        CurrentRoundCount++;
        // カウントが最終ラウンドを過ぎていた場合ゲーム終了
        if (CurrentRoundCount > GBB.round_num)
        {
            CutThroatUIManager.GetInstance.GameEnd();
            return;
        }

        //ラウンド数の表示を更新
        SetRoundNum();
    }

    /// <summary>
    /// プレイヤー交代時にラウンドコンテナに各プレイヤーの結果を反映させる
    /// </summary>
    /// <param name="currentPlayerNumber"></param>
    public void ChangePlayer(int currentPlayerNumber)
    {
        GotScore = 0;
        roundMark.Clear();
        CountAnime = false;
        //プレイヤー変更時のカウントを初期化
        CutThroatTargetManager.instance.RoundMarkCount = 0;

        // Blanks all 8 round columns × 3 dart rows so the previous player's marks do not remain.
        for (int i = 0; i < 8; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                roundScoreContainer.NewSetRoundScore(i + 1, j + 1, StandardCricket.ScoreStyle.None);
            }
        }

        //9ラウンドに行ってない場合
        if (CurrentRoundCount < 9)
        {
            //1~8までのラウンド結果表示
            for (int j = 0; j < 3; j++)
            {
                List<StandardCricket.ScoreStyle>[] style = new List<StandardCricket.ScoreStyle>[3];
                style[j] = totalRoundScore[currentPlayerNumber, j];
                int y = j + 1;
                for (int i = 0; i < style[j].Count; i++)
                {
                    List<StandardCricket.ScoreStyle> value = style[j];
                    int x = i + 1;
                    // Column x is round x and row y is dart y, so the player's history is laid out
                    // round by round.
                    roundScoreContainer.NewSetRoundScore(x, y, value[i]);
                }
            }
            shotRoundScore = 0;
            return;
        }


        Log.i("9ラウンド以降");
        //9ラウンドの場合
        for (int j = 0; j < 3; j++)
        {


            List<StandardCricket.ScoreStyle>[] style = new List<StandardCricket.ScoreStyle>[3];
            style[j] = totalRoundScore[currentPlayerNumber, j];
            int y = j + 1;

            //直近7ラウンドの結果を取得
            int startpoint = style[j].Count - 7;
            // Past round 8 only the last 7 entries fit in columns 1-7; for example, with 9 entries
            // startpoint is 2, so rounds 3-9 go to columns 1-7.
            int x = 1;//マス番号

            for (int i = startpoint; i < style[j].Count; i++)
            {
                List<StandardCricket.ScoreStyle> value = style[j];
                //指定したインデックスに値をセット
                roundScoreContainer.NewSetRoundScore(x, y, value[i]);

                x++;
            }

            //最終ラウンドの結果表示
            roundScoreContainer.NewSetRoundScore(CurrentRoundCount, y, StandardCricket.ScoreStyle.None);
        }

        shotRoundScore = 0;
    }

    #region 協議終了ラウンド巻き戻し時の処理

    /// <summary>
    /// ラウンド巻き戻し
    /// </summary>
    public void ResetRound()
    {
        CountAnime = false;
        int currentPlayerNumber = CutThroatSceneManager.instance.CurrentPlayerNumber;

        //3投投げていた場合プレイヤーの結果格納から最後のラウンドを削除
        if(threwDartsCount >= 3)
        {
            // Only when the round was already stored (threwDartsCount as last set by UpdateScore)
            // is the last entry of each slot removed; slot 0's count serves all three because they
            // grow together.
            int count = totalRoundScore[currentPlayerNumber, 0].Count;
            for (int i = 0; i < 3; i++)
            {
                totalRoundScore[currentPlayerNumber, i].RemoveAt(count - 1);
            }
        }

        //総得点を減算
        shotRoundScore -= GotScore;

       
        // Mirrors UpdateScore's clamp: after round 8 the current round is drawn in column 8.
        if (CurrentRoundCount > 8)
        {
            //9ラウンド以降
            for (int i = 0; i < 3; i++)
            {
                roundScoreContainer.NewSetRoundScore(8, i + 1, StandardCricket.ScoreStyle.None);
            }
            
        }
        else
        {
            //9R未満
            for (int i = 0; i < 3; i++)
            {
                roundScoreContainer.NewSetRoundScore(CurrentRoundCount, i + 1, StandardCricket.ScoreStyle.None);
            }
        
        }

        RoundResultContainer.instance.ClearAllTest();

        roundMark.Clear();
        GotScore = 0;

    }

    #endregion

    /// <summary>
    /// 開始時にスコア記録用の配列を初期化する
    /// </summary>
    private void ResetRoundScore()
    {
        //二次元配列(プレイヤー人数×３)
        totalRoundScore = new List<StandardCricket.ScoreStyle>[GBB.player_num, 3];
    }

    /// <summary>
    /// プレイヤーチェンジ時に３本に満たないマークを格納
    /// </summary>
    /// <param name="currentPlayerNumber"></param>
    /// <param name="threwDartsCount"></param>
    public void CheckTotalResultUntilNow(int currentPlayerNumber, int threwDartsCount)
    {
        Log.i("投矢数" + threwDartsCount);
        // Pads the turn to three entries so every slot list still gains one per round; for
        // example, after one dart slot 0 gets roundMark[0] and slots 1-2 get Miss. A count of 3
        // matches no case, since UpdateScore has already stored that round.
        switch (threwDartsCount)
        {
            case 0:
                for (int i = 0; i < 3; i++)
                {
                    totalRoundScore[currentPlayerNumber, i].Add(StandardCricket.ScoreStyle.Miss);
                }
                break;
            case 1:
                totalRoundScore[currentPlayerNumber, 0].Add(roundMark[0]);

                for (int i = 1; i < 3; i++)
                {
                    totalRoundScore[currentPlayerNumber, i].Add(StandardCricket.ScoreStyle.Miss);
                }
                break;
            case 2:
                for (int i = 0; i < 2; i++)
                {
                    totalRoundScore[currentPlayerNumber, i].Add(roundMark[i]);
                }

                totalRoundScore[currentPlayerNumber, 2].Add(StandardCricket.ScoreStyle.Miss);
                break;

        }
        // CountAnime limits this to one play per turn.
        if (CutThroatScoreManager.instance.countAwardFlag && !CountAnime)
        {
            CountAnime = true;
            PlayCountAnimation();
        }
    }

    public bool CountAnime { get; set; }

    public void PlayCountAnimation()
    {
        //ゲームエンド時は除外
        if (!UIManager.instance.GameEndFlag)
        {
            // Reads the current round's entry at index CurrentRoundCount-1, which the padding
            // above has just appended; it is skipped once the game has ended.
            CutThroatUIManager.GetInstance.PlayStandardCricketAnimation(CutThroatSceneManager.instance.CurrentPlayerNumber, totalRoundScore[CutThroatSceneManager.instance.CurrentPlayerNumber, 0][CurrentRoundCount - 1], totalRoundScore[CutThroatSceneManager.instance.CurrentPlayerNumber, 1][CurrentRoundCount - 1], totalRoundScore[CutThroatSceneManager.instance.CurrentPlayerNumber, 2][CurrentRoundCount - 1]);
        }

        // The award count runs even after game end, using the target manager's mark count for this
        // turn.
        CutThroatScoreManager.instance.CountAward(CutThroatSceneManager.instance.CurrentPlayerNumber, CutThroatTargetManager.instance.RoundMarkCount);

    }



    #endregion

}
