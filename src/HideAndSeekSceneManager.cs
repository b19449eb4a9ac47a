/*
 * Starts the hide-and-seek scene and routes events to the judge: dart hits, player changes and
 * round reverses each call a judge method. The judge's finish event leads to ranking and then
 * loading the result scene. Subscriptions are made in OnEnable and removed in OnDisable, so a
 * disabled scene receives no events.
 */
using System.Collections;
using System.Collections.Generic;
using TeldaDor;
using UnityEngine;

public class HideAndSeekSceneManager : MonoBehaviour
{
    public HideAndSeekUIManager uiManager;
    private HideAndSeekJudge mJudge;
    private void OnEnable() {
        TeldaDor.GM.GJ.hitDartsEvent += HitDartsEvent;
        DartsManager.changePlayerEvent += ChangePlayerEvent;
        DartsManager.roundReverseEvent += RoundReverseEvent;
        HideAndSeekJudge.finishedGameEvent += FinishedGameEvent;
    }

    private void OnDisable() {
        TeldaDor.GM.GJ.hitDartsEvent -= HitDartsEvent;
        DartsManager.changePlayerEvent -= ChangePlayerEvent;
        DartsManager.roundReverseEvent -= RoundReverseEvent;
        HideAndSeekJudge.finishedGameEvent -= FinishedGameEvent;
    }

    /// <summary>
    /// Runs as a coroutine, so the judge is ready at once while the BGM starts 3 seconds after the
    /// start sound.
    /// </summary>
    IEnumerator Start()
    {
        this.mJudge = GetComponentInChildren<HideAndSeekJudge>();
        this.mJudge.Init();
        UIManager.instance.GameStart();
        GM.Sound.PlaySE(SE.Channel.GAME_START, true);
        GM.LEDController.GameStart();
        yield return new WaitForSeconds(3);
        GM.Sound.PlayBGM(BGM.Channel.HideAndSeek);
    }

    private void HitDartsEvent(string areaKey) {
        this.mJudge.HitDarts(areaKey);
    }

    private void ChangePlayerEvent() {
        this.mJudge.ChangePlayer();
    }

    private void RoundReverseEvent() {
        this.mJudge.RoundReverse();
    }

    private void FinishedGameEvent(HideAndSeekScore[] scoreArray) {
        GM.Sound.StopBGM();
        ResultManager.instance.HideAndSeekScoreArray = scoreArray;
        // 個人戦場合
        if (GBB.player_num == 1) {
            UIManager.instance.GameOver();
            GM.PM.LoadScene(Conster.SceneName.Result, false);
            return;
        }
        // HideAndSeekのスコアをポストする
        PostHidAndSeekResult(scoreArray);

        // 結果処理
        for (int i = 0; i < 4; i++) {
            // result_order starts at 1 for four entries and rises by one for each player with a
            // strictly higher total, so ties share a rank: totals 300, 200, 200 give 1, 2, 2.
            GBB.player_info[i].result_order = 1;
        }
        for (int i = 0; i < GBB.player_num; i++) {
            for (int j = 0; j < GBB.player_num; j++) {
                if (scoreArray[i].TotalScore < scoreArray[j].TotalScore) {
                    GBB.player_info[i].result_order++;
                }
            }
        }
        UIManager.instance.GameOver();
        GM.PM.LoadScene(Conster.SceneName.Result, false);
    }

    public void PostHidAndSeekResult(HideAndSeekScore[] HideAndSeekScoreArray)
    {
        Log.i("length" + HideAndSeekScoreArray.Length);
        // Player numbers are the index plus one. Players with an empty id are skipped, and each of
        // the others gets one PrepareResult call with fixed values.
        for (int k = 0; k < HideAndSeekScoreArray.Length; k++)
        {        
            string grandid = GM.GJ.GetPlayer((k+1)).PlayerEntiy.dranetecId;
            if(grandid == string.Empty )
            {
                continue;
            }              
            GM.NM.GameNet.PrepareResult(0,grandid,503,GBB.player_num,"401",string.Empty,string.Empty,string.Empty,"0","0","0",string.Empty);
        }         

    }
}
