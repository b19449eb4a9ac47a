/*
 * Per-player scoring record with running totals and per-round arrays for up to 200 rounds of three
 * darts. It is a struct, so it must be changed through an array element or variable rather than a
 * copy, and its arrays stay null until reset() runs.
 */
using UnityEngine;

public struct Player_Info
{
    public int user_id;
    public int total_pnts;//Total 得点
    public int pmpr_addp;   //反則点加算得点
    public int mk_cnt;  //ブル以外(S,D,T含めて)のマーク数
    public int pmk_cnt; //ブル以外(S,D,Tは抜き)のマーク数
    public int pmpr_rnds; //PMPR算出用ラウンド数
    public float ppr_pnts;
    public float MPR100Parsent;

    public float PPD100Parsent;
    public int predict_scr;
    public string[] throw_rslt; //スロー結果
    public int[] round_pnts;    //ラウンド得点合計
    public string[] round_rslt; //スロー結果(ラウンド分の文字列)
    public int[,] round_mark;   //マーク数(0～3)
    public int[,] round_area;   //ヒットエリア（0～21) S,D のIndex
    public int[,] round_areamark;   //ラウンド毎にヒットエリアにマークor反則点加算したma数
    public int[] award_cnt; //アワード賞
    public int[] mark_cnt;  //マーク数
    public int result_order;    //結果順位
    public int life_cnt;
    public int dmin_sw; //BULL SW

    /// <summary>
    /// Allocates fresh arrays, including 14 award counters to match GBB.award_typ, and sets
    /// result_order to 1; MPR100Parsent, PPD100Parsent and dmin_sw keep their values.
    /// </summary>
    public void reset()
    {
        throw_rslt = new string[3];
        throw_rslt[0] = "-----1-----";
        throw_rslt[1] = "-----2-----";
        throw_rslt[2] = "-----3-----";

        user_id = 0;
        total_pnts = 0;
        pmpr_addp = 0;
        mk_cnt = 0;
        pmk_cnt = 0;
        pmpr_rnds = 0;
        ppr_pnts = 0;
        predict_scr = 0;
        result_order = 1;
        life_cnt = 0;
        round_pnts = new int[200];
        round_rslt = new string[200];
        round_mark = new int[200, 3];
        round_area = new int[200, 3];
        round_areamark = new int[200, 3];
        mark_cnt = new int[7];
        for (int i = 0; i < 7; i++)
        {
            mark_cnt[i] = 0;
        }
        award_cnt = new int[14];
        for (int i = 0; i < 14; i++)
        {
            award_cnt[i] = 0;
        }
    }

    /// <summary>
    /// Restores only the three placeholder throw labels; throw_rslt must already exist, so reset()
    /// has to run first.
    /// </summary>
    public void throw_rst()
    {
        throw_rslt[0] = "-----1-----";
        throw_rslt[1] = "-----2-----";
        throw_rslt[2] = "-----3-----";
    }

}
