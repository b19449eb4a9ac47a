/*
 * Holds the game's shared state in static fields: turn counters, settings, per-player scoring
 * structs, guest profiles and two tables that map a board message to a segment label and a point
 * value. A pending message sits in ble_bf with ble_flg set until ble_btn_thsq_2 consumes it and
 * returns an action code. roundrevBtn is one source of such a message. Once a round's throws are
 * stored in player_info, award_chk counts awards and set_sortNum_bt ranks players. Player_Info and
 * User_Info are structs, so every change must go through the array elements.
 */
using System.Collections.Generic;
using UnityEngine;
using TeldaDor;

public static class GBB
{
    public static bool[] sGameModeFlags = new bool[3];

    public static int round_sq = 0;

    //Player基准输出
    //0：Player1 1：Player2 2：Player3 3：Player4
    public static int player_sq = 0;
    public static int throw_sq = 0;
    public static bool reversed;
    public static int game_id = 0;
    public static int zero1_id = 0;
    public static int animal_id = 0;
    public static int player_num = 0;
    public static int round_num = 0;
    public static int match_md = 0;


    /// <summary>
    /// Sized 5 to match the five OPTION_FLG members used as indexes; adding a member means growing
    /// this array.
    /// </summary>
    public static bool[] option_flgs = new bool[5];

    /// <summary>
    /// Indexes into option_flgs.
    /// </summary>
    public enum OPTION_FLG
    {
        SEPARATE_BULL,
        DBL_IN,
        DBL_OUT,
        MASTER_IN,
        MASTER_OUT
    }

    public static int user_no = 0;

    public static Player_Info player_info1;
    public static Player_Info player_info2;
    public static Player_Info player_info3;
    public static Player_Info player_info4;

    /// <summary>
    /// The array is filled with copies of the four default structs, so player_info1 to player_info4
    /// never see later changes; reset() and all writes act on the array elements in place.
    /// </summary>
    public static Player_Info[] player_info = new Player_Info[] { player_info1, player_info2, player_info3, player_info4 };




    /// <summary>
    /// Fourteen names, matching the 14 slots of Player_Info.award_cnt and award_cnt_current;
    /// award_chk increments the award_cnt slot whose index it returns, and also slot 2 when it
    /// returns 1.
    /// </summary>
    public static string[] award_typ = new string[] { "3IN THE BLACK", "TON80", "3 IN A BED", "WHITE HORSE", "HAT TRICK", "HIGH TON", "LOW TON", "D BULL", "S BULL", "9COUNT", "8COUNT", "7COUNT", "6COUNT", "5COUNT" };

    public static User_Info user_info0;
    public static User_Info user_info1;
    public static User_Info user_info2;
    public static User_Info user_info3;

    /// <summary>
    /// Built from default copies of user_info0 to user_info3, as with player_info; guest data is
    /// written only to the array elements.
    /// </summary>
    public static User_Info[] user_info = new User_Info[] { user_info0, user_info1, user_info2, user_info3 };



    public static string user_id = string.Empty;
    public static string name = string.Empty;

    /// <summary>
    /// Pairs a ranking score with the player's index, so set_sortNum_bt can sort by score and still
    /// know whose it is.
    /// </summary>
    public struct rslt_sort_ct { public int pnt; public int numbr; }


    /// <summary>
    /// Repeats the first part of the static constructor. user_info is rebuilt from the default
    /// named fields, which drops any guest data. Each player is then reset in place and given
    /// user_id 0 to 3, and users become Guest1 to Guest4.
    /// </summary>
    public static void InitUserData()
    {
        user_info = new User_Info[] { user_info0, user_info1, user_info2, user_info3 };

        player_info[0].reset();
        player_info[1].reset();
        player_info[2].reset();
        player_info[3].reset();

        player_info[0].user_id = 0;
        player_info[1].user_id = 1;
        player_info[2].user_id = 2;
        player_info[3].user_id = 3;

        user_info[0].reset();
        user_info[1].reset();
        user_info[2].reset();
        user_info[3].reset();

        user_info[0].name = "Guest1";
        user_info[1].name = "Guest2";
        user_info[2].name = "Guest3";
        user_info[3].name = "Guest4";
    }



    /// <summary>
    /// Set to 1 by award_chk for returns 0 to 4, never cleared there, and left untouched for the
    /// two points awards.
    /// </summary>
    public static int[] award_cnt_current = new int[14];

    /// <summary>
    /// ble_bf holds the pending message and ble_flg marks it pending; ble_cbf keeps the last
    /// consumed message and ble_tcnt is the counter ble_btn_thsq_2 writes.
    /// </summary>
    public static string ble_bf = string.Empty;
    public static string ble_cbf = string.Empty;
    public static bool ble_flg = false;
    public static int ble_tcnt = 0;




    /// <summary>
    /// Both tables share the same message keys and are filled once in the static constructor.
    /// </summary>
    public static Dictionary<string, string> ble_nm_dic = new Dictionary<string, string>();
    public static Dictionary<string, int> ble_pnt_dic = new Dictionary<string, int>();


    /// <summary>
    /// Runs once before GBB is first used, after the field initializers, so the arrays already
    /// exist. Dictionary.Add throws on a repeated key, so a duplicate entry here would make the
    /// type initializer fail and leave GBB unusable.
    /// </summary>
    static GBB()
    {

        user_info = new User_Info[] { user_info0, user_info1, user_info2, user_info3 };

        player_info[0].reset();
        player_info[1].reset();
        player_info[2].reset();
        player_info[3].reset();

        player_info[0].user_id = 0;
        player_info[1].user_id = 1;
        player_info[2].user_id = 2;
        player_info[3].user_id = 3;

        user_info[0].reset();
        user_info[1].reset();
        user_info[2].reset();
        user_info[3].reset();

        user_info[0].name = "Guest1";
        user_info[1].name = "Guest2";
        user_info[2].name = "Guest3";
        user_info[3].name = "Guest4";

        round_sq = 0;
        player_sq = 0;
        throw_sq = 0;
        game_id = 0;
        player_num = 0;
        round_num = 0;
        match_md = 0;
        user_id = string.Empty;
        name = "Myname";
        //BLE名称字典
        ble_nm_dic.Add("2.3@", "S1");
        ble_nm_dic.Add("2.5@", "S1");
        ble_nm_dic.Add("2.6@", "D1");
        ble_nm_dic.Add("2.4@", "T1");

        // Each number n has two single keys, one double and one triple; ble_pnt_dic scores them n,
        // 2n and 3n, e.g. "9.0@" is T2 and scores 6.
        ble_nm_dic.Add("9.1@", "S2");
        ble_nm_dic.Add("9.2@", "S2");
        ble_nm_dic.Add("8.2@", "D2");
        ble_nm_dic.Add("9.0@", "T2");

        ble_nm_dic.Add("7.1@", "S3");
        ble_nm_dic.Add("7.2@", "S3");
        ble_nm_dic.Add("8.4@", "D3");
        ble_nm_dic.Add("7.0@", "T3");

        ble_nm_dic.Add("0.1@", "S4");
        ble_nm_dic.Add("0.5@", "S4");
        ble_nm_dic.Add("0.6@", "D4");
        ble_nm_dic.Add("0.3@", "T4");

        ble_nm_dic.Add("5.1@", "S5");
        ble_nm_dic.Add("5.4@", "S5");
        ble_nm_dic.Add("4.6@", "D5");
        ble_nm_dic.Add("5.2@", "T5");

        ble_nm_dic.Add("1.0@", "S6");
        ble_nm_dic.Add("1.3@", "S6");
        ble_nm_dic.Add("4.4@", "D6");
        ble_nm_dic.Add("1.1@", "T6");

        ble_nm_dic.Add("11.1@", "S7");
        ble_nm_dic.Add("11.4@", "S7");
        ble_nm_dic.Add("8.6@", "D7");
        ble_nm_dic.Add("11.2@", "T7");

        ble_nm_dic.Add("6.2@", "S8");
        ble_nm_dic.Add("6.5@", "S8");
        ble_nm_dic.Add("6.6@", "D8");
        ble_nm_dic.Add("6.4@", "T8");

        ble_nm_dic.Add("9.3@", "S9");
        ble_nm_dic.Add("9.5@", "S9");
        ble_nm_dic.Add("9.6@", "D9");
        ble_nm_dic.Add("9.4@", "T9");

        ble_nm_dic.Add("2.0@", "S10");
        ble_nm_dic.Add("2.2@", "S10");
        ble_nm_dic.Add("4.3@", "D10");
        ble_nm_dic.Add("2.1@", "T10");

        ble_nm_dic.Add("7.3@", "S11");
        ble_nm_dic.Add("7.5@", "S11");
        ble_nm_dic.Add("7.6@", "D11");
        ble_nm_dic.Add("7.4@", "T11");

        ble_nm_dic.Add("5.0@", "S12");
        ble_nm_dic.Add("5.5@", "S12");
        ble_nm_dic.Add("5.6@", "D12");
        ble_nm_dic.Add("5.3@", "T12");

        ble_nm_dic.Add("0.0@", "S13");
        ble_nm_dic.Add("0.4@", "S13");
        ble_nm_dic.Add("4.5@", "D13");
        ble_nm_dic.Add("0.2@", "T13");

        ble_nm_dic.Add("10.3@", "S14");
        ble_nm_dic.Add("10.5@", "S14");
        ble_nm_dic.Add("10.6@", "D14");
        ble_nm_dic.Add("10.4@", "T14");

        ble_nm_dic.Add("3.0@", "S15");
        ble_nm_dic.Add("3.2@", "S15");
        ble_nm_dic.Add("4.2@", "D15");
        ble_nm_dic.Add("3.1@", "T15");

        ble_nm_dic.Add("11.0@", "S16");
        ble_nm_dic.Add("11.5@", "S16");
        ble_nm_dic.Add("11.6@", "D16");
        ble_nm_dic.Add("11.3@", "T16");

        ble_nm_dic.Add("10.1@", "S17");
        ble_nm_dic.Add("10.2@", "S17");
        ble_nm_dic.Add("8.3@", "D17");
        ble_nm_dic.Add("10.0@", "T17");

        ble_nm_dic.Add("1.2@", "S18");
        ble_nm_dic.Add("1.5@", "S18");
        ble_nm_dic.Add("1.6@", "D18");
        ble_nm_dic.Add("1.4@", "T18");

        ble_nm_dic.Add("6.1@", "S19");
        ble_nm_dic.Add("6.3@", "S19");
        ble_nm_dic.Add("8.5@", "D19");
        ble_nm_dic.Add("6.0@", "T19");

        ble_nm_dic.Add("3.3@", "S20");
        ble_nm_dic.Add("3.5@", "S20");
        ble_nm_dic.Add("3.6@", "D20");
        ble_nm_dic.Add("3.4@", "T20");

        // S-BULL has two keys and D-BULL one; all three score 50, so the two differ only in label.
        ble_nm_dic.Add("8.0@", "S-BULL");
        ble_nm_dic.Add("8.1@", "S-BULL");
        ble_nm_dic.Add("4.0@", "D-BULL");

        // The only entries without a segment; MISS is shown as "-" and both score 0.
        ble_nm_dic.Add("OUT@", "OUT");
        ble_nm_dic.Add("MISS@", "-");

        //BLEポイント計算とサウンド再生字典
        ble_pnt_dic.Add("2.3@", 1);
        ble_pnt_dic.Add("2.5@", 1);
        ble_pnt_dic.Add("2.6@", 2);
        ble_pnt_dic.Add("2.4@", 3);

        ble_pnt_dic.Add("9.1@", 2);
        ble_pnt_dic.Add("9.2@", 2);
        ble_pnt_dic.Add("8.2@", 4);
        ble_pnt_dic.Add("9.0@", 6);

        ble_pnt_dic.Add("7.1@", 3);
        ble_pnt_dic.Add("7.2@", 3);
        ble_pnt_dic.Add("8.4@", 6);
        ble_pnt_dic.Add("7.0@", 9);

        ble_pnt_dic.Add("0.1@", 4);
        ble_pnt_dic.Add("0.5@", 4);
        ble_pnt_dic.Add("0.6@", 8);
        ble_pnt_dic.Add("0.3@", 12);

        ble_pnt_dic.Add("5.1@", 5);
        ble_pnt_dic.Add("5.4@", 5);
        ble_pnt_dic.Add("4.6@", 10);
        ble_pnt_dic.Add("5.2@", 15);

        ble_pnt_dic.Add("1.0@", 6);
        ble_pnt_dic.Add("1.3@", 6);
        ble_pnt_dic.Add("4.4@", 12);
        ble_pnt_dic.Add("1.1@", 18);

        ble_pnt_dic.Add("11.1@", 7);
        ble_pnt_dic.Add("11.4@", 7);
        ble_pnt_dic.Add("8.6@", 14);
        ble_pnt_dic.Add("11.2@", 21);

        ble_pnt_dic.Add("6.2@", 8);
        ble_pnt_dic.Add("6.5@", 8);
        ble_pnt_dic.Add("6.6@", 16);
        ble_pnt_dic.Add("6.4@", 24);

        ble_pnt_dic.Add("9.3@", 9);
        ble_pnt_dic.Add("9.5@", 9);
        ble_pnt_dic.Add("9.6@", 18);
        ble_pnt_dic.Add("9.4@", 27);

        ble_pnt_dic.Add("2.0@", 10);
        ble_pnt_dic.Add("2.2@", 10);
        ble_pnt_dic.Add("4.3@", 20);
        ble_pnt_dic.Add("2.1@", 30);

        ble_pnt_dic.Add("7.3@", 11);
        ble_pnt_dic.Add("7.5@", 11);
        ble_pnt_dic.Add("7.6@", 22);
        ble_pnt_dic.Add("7.4@", 33);

        ble_pnt_dic.Add("5.0@", 12);
        ble_pnt_dic.Add("5.5@", 12);
        ble_pnt_dic.Add("5.6@", 24);
        ble_pnt_dic.Add("5.3@", 36);

        ble_pnt_dic.Add("0.0@", 13);
        ble_pnt_dic.Add("0.4@", 13);
        ble_pnt_dic.Add("4.5@", 26);
        ble_pnt_dic.Add("0.2@", 39);

        ble_pnt_dic.Add("10.3@", 14);
        ble_pnt_dic.Add("10.5@", 14);
        ble_pnt_dic.Add("10.6@", 28);
        ble_pnt_dic.Add("10.4@", 42);

        ble_pnt_dic.Add("3.0@", 15);
        ble_pnt_dic.Add("3.2@", 15);
        ble_pnt_dic.Add("4.2@", 30);
        ble_pnt_dic.Add("3.1@", 45);

        ble_pnt_dic.Add("11.0@", 16);
        ble_pnt_dic.Add("11.5@", 16);
        ble_pnt_dic.Add("11.6@", 32);
        ble_pnt_dic.Add("11.3@", 48);

        ble_pnt_dic.Add("10.1@", 17);
        ble_pnt_dic.Add("10.2@", 17);
        ble_pnt_dic.Add("8.3@", 34);
        ble_pnt_dic.Add("10.0@", 51);

        ble_pnt_dic.Add("1.2@", 18);
        ble_pnt_dic.Add("1.5@", 18);
        ble_pnt_dic.Add("1.6@", 36);
        ble_pnt_dic.Add("1.4@", 54);

        ble_pnt_dic.Add("6.1@", 19);
        ble_pnt_dic.Add("6.3@", 19);
        ble_pnt_dic.Add("8.5@", 38);
        ble_pnt_dic.Add("6.0@", 57);

        ble_pnt_dic.Add("3.3@", 20);
        ble_pnt_dic.Add("3.5@", 20);
        ble_pnt_dic.Add("3.6@", 40);
        ble_pnt_dic.Add("3.4@", 60);

        ble_pnt_dic.Add("8.0@", 50);
        ble_pnt_dic.Add("8.1@", 50);
        ble_pnt_dic.Add("4.0@", 50);

        // If the key sets of the two tables drift apart, an indexer lookup that works in one
        // throws KeyNotFoundException in the other.
        ble_pnt_dic.Add("OUT@", 0);
        ble_pnt_dic.Add("MISS@", 0);

    }

    /// <summary>
    /// Consumes the pending message, if any, and turns it into an action code from 0 to 5.
    /// Consuming copies ble_bf to ble_cbf and clears ble_bf and ble_flg, so each message is acted
    /// on once.
    /// </summary>
    public static int ble_btn_thsq_2()
    {
        if (ble_tcnt > 0)
        {
            ble_tcnt--;
        }
        ble_tcnt = 0;

        if (ble_flg)
        {
            ble_cbf = ble_bf;
            ble_flg = false;
            ble_bf = string.Empty;

            if (ble_tcnt == 0)
            {
                // Order matters: "BTN@" with throw_sq 3 gives code 1 and counter 60; with any
                // other throw_sq it gives code 3 and counter 120.
                if (ble_cbf == "BTN@" && throw_sq == 3)
                {
                    ble_tcnt = 60;
                    return 1;
                }
                else if (ble_cbf == "BTN@")
                {
                    ble_tcnt = 120;
                    return 3;
                }
                else if (ble_cbf == "OUT@")
                {
                    ble_tcnt = 60;
                    return 4;
                }
                else if (ble_cbf == "RRV@")
                {
                    ble_tcnt = 60;
                    return 5;
                }
                else if (ble_cbf != "BTN@" && throw_sq < 3)
                {
                    ble_tcnt = 60;
                    return 2;
                }
                else
                {
                    ble_tcnt = 0;
                    return 0;
                }

            }
            else
            {
                return 0;
            }
        }
        else
        {
            return 0;
        }

    }


    /// <summary>
    /// Tests the current player's three throw results against the award rules in a fixed order and
    /// counts only the first match, returning its index or -1. Earlier rules shadow later ones:
    /// three D-BULL return 0 before the all-bull rule, and three T20 return 1 before the
    /// matching-double-or-triple rule.
    /// </summary>
    public static int award_chk()
    {
        if (player_info[player_sq].throw_rslt[0].Contains("D-BULL") && player_info[player_sq].throw_rslt[1].Contains("D-BULL") && player_info[player_sq].throw_rslt[2].Contains("D-BULL"))
        {
            player_info[player_sq].award_cnt[0]++;
            award_cnt_current[0] = 1;
            return 0;
        }

        if (player_info[player_sq].throw_rslt[0].Contains("T20") && player_info[player_sq].throw_rslt[1].Contains("T20") && player_info[player_sq].throw_rslt[2].Contains("T20"))
        {
            player_info[player_sq].award_cnt[1]++;
            player_info[player_sq].award_cnt[2]++;
            award_cnt_current[1] = 1;
            award_cnt_current[2] = 1;
            return 1;//TON80
        }

        // Reads the first character of each result, so none may be empty; the "-----n-----"
        // placeholders start with "-" and fail. Example: T19, T19, T19 returns 2.
        if ((player_info[player_sq].throw_rslt[0].Substring(0, 1) == "D" || player_info[player_sq].throw_rslt[0].Substring(0, 1) == "T") && (player_info[player_sq].throw_rslt[1].Substring(0, 1) == "D" || player_info[player_sq].throw_rslt[1].Substring(0, 1) == "T") && (player_info[player_sq].throw_rslt[2].Substring(0, 1) == "D" || player_info[player_sq].throw_rslt[2].Substring(0, 1) == "T"))
        {
            if (player_info[player_sq].throw_rslt[0] == player_info[player_sq].throw_rslt[1] && player_info[player_sq].throw_rslt[1] == player_info[player_sq].throw_rslt[2])
            {
                player_info[player_sq].award_cnt[2]++;
                award_cnt_current[2] = 1;
                return 2;//HAT TRICK
            }
        }
        // Every dart scored 3 marks and all three results differ. This applies in every round when
        // game_id is 2, but only when round_sq is 7 for game_id 4. round_sq must stay below the
        // 200 rounds that reset allocates.
        if (game_id == 2 && player_info[player_sq].round_mark[round_sq, 0] == 3 && player_info[player_sq].round_mark[round_sq, 1] == 3 && player_info[player_sq].round_mark[round_sq, 2] == 3 && player_info[player_sq].throw_rslt[0] != player_info[player_sq].throw_rslt[1] && player_info[player_sq].throw_rslt[1] != player_info[player_sq].throw_rslt[2] && player_info[player_sq].throw_rslt[0] != player_info[player_sq].throw_rslt[2])
        {
            player_info[player_sq].award_cnt[3] += 1;
            award_cnt_current[3] = 1;
            return 3;//WH Close
        }
        else if (game_id == 4 && round_sq == 7 && player_info[player_sq].round_mark[round_sq, 0] == 3 && player_info[player_sq].round_mark[round_sq, 1] == 3 && player_info[player_sq].round_mark[round_sq, 2] == 3 && player_info[player_sq].throw_rslt[0] != player_info[player_sq].throw_rslt[1] && player_info[player_sq].throw_rslt[1] != player_info[player_sq].throw_rslt[2] && player_info[player_sq].throw_rslt[0] != player_info[player_sq].throw_rslt[2])
        {
            player_info[player_sq].award_cnt[3] += 1;
            award_cnt_current[3] = 1;
            return 3;//3INABED
        }
        // Any mix of S-BULL and D-BULL on all three darts.
        if (player_info[player_sq].throw_rslt[0].Contains("BULL") && player_info[player_sq].throw_rslt[1].Contains("BULL") && player_info[player_sq].throw_rslt[2].Contains("BULL"))
        {
            player_info[player_sq].award_cnt[4]++;
            award_cnt_current[4] = 1;
            return 4;//D/S BULL
        }
        // Only for game_id 1, 3, 5 and 6, with exclusive bounds: 160 returns 5 and 120 returns 6,
        // while exactly 100, 150 or 180 match neither.
        if (game_id == 1 || game_id == 3 || game_id == 5 || game_id == 6)
        {
            if (player_info[player_sq].round_pnts[round_sq] > 150 && player_info[player_sq].round_pnts[round_sq] < 180)
            {
                player_info[player_sq].award_cnt[5]++;
                return 5;//HIGH TON  
            }
        }
        if (game_id == 1 || game_id == 3 || game_id == 5 || game_id == 6)
        {
            if (player_info[player_sq].round_pnts[round_sq] > 100 && player_info[player_sq].round_pnts[round_sq] < 150)
            {
                player_info[player_sq].award_cnt[6]++;
                return 6;//LOW TON
            }
        }


        return -1;
    }



    /// <summary>
    /// Stores the account's id and nickname and saves the id under "g_dranetec_id"; always returns
    /// an empty string.
    /// </summary>
    public static string parse_UserJson(PlayerEntity player)
    {
        user_id = player.dranetecId;
        name = player.nickname;

        UnityEngine.PlayerPrefs.SetString("g_dranetec_id", user_id);
        UnityEngine.PlayerPrefs.Save();
        return string.Empty;
    }
    public static void Reset_Guests()
    {

        for (int i = 0; i < 4; i++)
        {
            user_info[i].reset();            
        }
    }
    /// <summary>
    /// Clears all four slots, then slot i takes guest[i], so slots beyond guest.Length stay empty
    /// and a fifth guest would index past user_info and throw. Each id is saved under a key such as
    /// "g_fr0_GID".
    /// </summary>
    public static void parse_Guests(PlayerEntity.Guest[] guest)
    {
        Reset_Guests();

        for (int i = 0; i < guest.Length; i++)
        {
            user_info[i].user_id = guest[i].dranetecId;
            user_info[i].name = guest[i].nickname;
            user_info[i].img = guest[i].imagePass;

            UnityEngine.PlayerPrefs.SetString("g_fr" + i.ToString() + "_GID", user_info[i].user_id);
            UnityEngine.PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Ranks the first player_num players by pmpr_addp + 3 × life_cnt, highest first, and writes
    /// the rank (1 = best) into result_order.
    /// </summary>
    public static void set_sortNum_bt()
    {
        List<rslt_sort_ct> rslt_sort = new List<rslt_sort_ct>();

        //一時格納
        for (int i = 0; i < player_num; i++)
        {
            rslt_sort_ct pnt;
            pnt.numbr = i;
            // E.g. pmpr_addp 10 with life_cnt 2 scores 16, and pmpr_addp 20 with life_cnt 0 scores
            // 20, so the second player gets rank 1.
            pnt.pnt = player_info[i].pmpr_addp + (player_info[i].life_cnt * 3);
            rslt_sort.Add(pnt);
        }
        if (player_num > 1)
        {
            //降順
            rslt_sort.Sort((a, b) => b.pnt - a.pnt);
        }
        for (int i = 0; i < player_num; i++)
        {
            int numbr = rslt_sort[i].numbr;
            player_info[numbr].result_order = i + 1;
        }

    }

    /// <summary>
    /// Uses substring tests, so order matters: "D-BULL" contains "D" and must be caught before the
    /// general double test.
    /// </summary>
    public static Color sel_s_color(string trslt)
    {
        if (trslt.Contains("S-BULL")) { return Color.yellow; }
        if (trslt.Contains("D-BULL")) { return Color.blue; }
        if (trslt.Contains("D")) { return Color.green; }
        if (trslt.Contains("T")) { return Color.red; }

        return Color.white;
    }
    /// <summary>
    /// "HALF" gives magenta. Otherwise a score above 150 is red, exactly 150 is blue, 101 to 149 is
    /// yellow, and anything else is white.
    /// </summary>
    public static Color sel_i_color(string rscr)
    {
        if (rscr == "HALF") { Color colA = new Color(1, 0, 1); return colA; }
        int rnd_pnt;
        try
        {
            rnd_pnt = System.Int32.Parse(rscr);
        }
        catch
        {
            // Text that doesn't parse falls back to 10, which ends up white.
            rnd_pnt = 10;
        }

        if (rnd_pnt > 150) { return Color.red; }
        if (rnd_pnt == 150) { return Color.blue; }
        if (rnd_pnt > 100) { return Color.yellow; }

        return Color.white;
    }

    /// <summary>
    /// Parks "RRV@" only when nothing is pending; otherwise the request is dropped. ble_btn_thsq_2
    /// turns it into code 5.
    /// </summary>
    public static void roundrevBtn()
    {
        if (!ble_flg)
        {
            ble_bf = "RRV@";
            ble_flg = true;
        }
    }


}
