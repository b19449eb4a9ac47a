/*
 * Works out handicapped starting scores for zero-one games by looking up rank pairs in
 * tab-separated tables, one text asset per target score. Each table line holds the higher rank,
 * the compared rank and the resulting score; a pair with no line leaves the target score
 * unchanged. ChangeGameScore handles two players through the highPlayerRank and lowPlayerRank
 * fields, which SetPlayerRank must fill before RemainGameScore reads them. ChangeGameScoreSetting
 * compares every player with the highest-rated one, and GetTeamList compares team average ratings
 * converted to ranks; both call GetRemainGameScore, which takes the ranks as arguments.
 */
using System.Collections.Generic;
using UnityEngine;
using DRAVOVIA.Game;
using TeldaDor;

/// <summary>
/// 01自動讓分
/// </summary>
public class ZeroOneAutoHandicap : MonoBehaviour
{
    /// <summary>
    /// Rank strings fed to testinput as the higher and the lower rank.
    /// </summary>
    public string testrank1;
    public string testrank2;

    /// <summary>
    /// One table per target score; the lookup methods pick among them and fall back to Handicap701
    /// for any other target.
    /// </summary>
    public TextAsset Handicap1501;
    public TextAsset Handicap1101;
    public TextAsset Handicap901;
    public TextAsset Handicap701;
    public TextAsset Handicap501;
    public TextAsset Handicap301;

    /// <summary>
    /// Set by SetPlayerRank and read only by RemainGameScore.
    /// </summary>
    private string highPlayerRank;
    private string lowPlayerRank;
    /// <summary>
    /// Lines of the table loaded by the latest lookup; replaced on every call.
    /// </summary>
    private string[] mHandicapInfo;

    private void Start()
    {

    }

    /// <summary>
    /// 若要測試讓分結果,請於testinput()輸入你要測試的情況
    /// </summary>
    private void testinput()
    {
        // Looks up a 301 game with testrank1 as the higher rank and logs the result.
        SetPlayerRank(testrank1, testrank2);
        int a = RemainGameScore(301);

        Log.i("HandicapScore" + a);
    }

    /// <summary>
    /// 回傳兩玩家的遊戲積分
    /// </summary>
    public int[] ChangeGameScore(PlayerEntity player1, PlayerEntity player2, int targetScore)
    {
        // Both entries start at the target; only the lower-rated player's entry is replaced.
        int[] gameScore = new int[2];
        for (int i = 0; i < gameScore.Length; i++)
        {
            gameScore[i] = targetScore;
        }

        // Example: ratings 12 and 9 leave player1 on the target and give player2 the table score
        // for player1's rank against player2's. On equal ratings the else branch runs, so player1
        // gets the handicap.
        if(player1.rating > player2.rating)
        {
            SetPlayerRank(player1.rank, player2.rank);
            gameScore[1] = RemainGameScore(targetScore);
        }
        else
        {
            SetPlayerRank(player2.rank, player1.rank);
            gameScore[0] = RemainGameScore(targetScore);
        }

        return gameScore;
    }

    private void SetPlayerRank(string highPlayer, string lowPlayer)
    {
        highPlayerRank = string.Empty;
        lowPlayerRank = string.Empty;

        highPlayerRank = highPlayer;
        lowPlayerRank = lowPlayer;
    }

    /// <summary>
    /// 回傳最後遊戲積分
    /// </summary>
    /// <param name="targetScore">目標分數</param>
    /// <returns></returns>
    public int RemainGameScore(int targetScore)
    {
        // Splitting on '\r' and '\n' separately turns each CRLF break into an extra empty entry,
        // which the loop below skips.
        char[] splitLine = "\r\n".ToCharArray();
        //當目標目標分數701時,file輸入701.txt(默認值)
        mHandicapInfo = Handicap701.text.Split(splitLine);

        //若目標分數不是701,file輸入對應目標分數
        switch (targetScore)
        {
            case 301:
                mHandicapInfo = Handicap301.text.Split(splitLine);
                break;

            case 501:
                mHandicapInfo = Handicap501.text.Split(splitLine);
                break;

            case 701:
                mHandicapInfo = Handicap701.text.Split(splitLine);
                break;

            case 901:
                mHandicapInfo = Handicap901.text.Split(splitLine);
                break;

            case 1101:
                mHandicapInfo = Handicap1101.text.Split(splitLine);
                break;

            case 1501:
                mHandicapInfo = Handicap1501.text.Split(splitLine);
                break;
        }

        // Data lines need at least three tab-separated fields, the third an integer for int.Parse;
        // the first matching line wins and later duplicates are ignored.
        for (int i = 0; i < mHandicapInfo.Length; i++)
        {
            //檢查是否為註解
            if (mHandicapInfo[i].StartsWith("#") || mHandicapInfo[i].StartsWith("\t") || mHandicapInfo[i] == string.Empty)
                continue;

            //將2個玩家Rank對應分數回傳
            string[] subinfo = mHandicapInfo[i].Split("\t"[0]);
            if (subinfo[0] == highPlayerRank && subinfo[1] == lowPlayerRank)
            {
                targetScore = int.Parse(subinfo[2]);
                break;
            }
        }//for

        // If no line matched, this is still the target score passed in.
        return targetScore;
    }

    /// <summary>
    /// 多人遊玩的讓分方式
    /// 選出rating最高的玩家,與各玩家的Rank比較後進行讓分
    /// 訪客以rating最低的玩家Rank進行比較
    /// </summary>
    /// <param name="players">player list</param>
    /// <param name="targetScore">目標分數</param>
    public int[] ChangeGameScoreSetting(List<GBPlayer> players, int targetScore)
    {
        // Every player starts at the target; the second loop below overwrites each entry.
        int[] gameScore = new int[players.Count];
        for (int i = 0; i < gameScore.Length; i++)
        {
            gameScore[i] = targetScore;
        }
        List<string[]> rank = new List<string[]>();

        // Max and min start from players[0], so an empty list throws; if every player is a guest,
        // players[0]'s rating and rank stay as the minimum.
        double maxSumofRound = players[0].PlayerEntiy.rating;
        string maxRank = players[0].PlayerEntiy.rank;
        double minSumofRound = players[0].PlayerEntiy.rating;
        string minRank = players[0].PlayerEntiy.rank;
        bool minFound = false;

        for (int i = 0; i < players.Count; i++)
        {
            // The strict comparison keeps the first of several players tied at the highest rating.
            if (maxSumofRound < players[i].PlayerEntiy.rating)
            {
                maxSumofRound = players[i].PlayerEntiy.rating;
                maxRank = players[i].PlayerEntiy.rank;
            }


            // Guests, marked by an empty dranetecId, are excluded when picking the lowest-rated
            // player.
            if ((!minFound || minSumofRound > players[i].PlayerEntiy.rating) && !players[i].PlayerEntiy.dranetecId.Equals(string.Empty))    //granid不為"",表示該玩家不為訪客
            {
                minFound = true;
                minSumofRound = players[i].PlayerEntiy.rating;
                minRank = players[i].PlayerEntiy.rank;
            }
        }

        Log.i("maxRating" + maxSumofRound);
        Log.i("maxRank" + maxRank);
        Log.i("minRating" + minSumofRound);
        Log.i("minRank" + minRank);

        // The top player is looked up too, against its own rank, so its score changes only if the
        // table pairs that rank with itself.
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].PlayerEntiy.dranetecId.Equals(string.Empty))
            {
                // Guests are scored as if they held the lowest non-guest rank.
                gameScore[i] = GetRemainGameScore(targetScore, maxRank, minRank);
            }
            else
            {
                gameScore[i] = GetRemainGameScore(targetScore, maxRank, players[i].PlayerEntiy.rank);
            }
            
        }
        return gameScore;
    }

    /// <summary>
    /// 依照傳入的playerlist,以平均rating較高的隊伍進行讓分
    /// </summary>
    /// <param name="players">player list</param>
    /// <param name="targetScore">目標分數</param>
    /// <returns></returns>
    public int[] GetTeamList(List<GBPlayer> players, int targetScore)
    {

        //先找出最低分數的ball player
        double minplayerRating = players[0].PlayerEntiy.rating;
        string minplayerRank = players[0].PlayerEntiy.rank;
        bool minplayerFound = false;

        // Finds the lowest rating among non-guests; if every player is a guest it stays at
        // players[0]'s rating, and an empty list throws on players[0] above.
        for (int i = 0; i < players.Count; i++)
        {
            if ((!minplayerFound || minplayerRating > players[i].PlayerEntiy.rating) && !players[i].PlayerEntiy.dranetecId.Equals(string.Empty))
            {
                minplayerFound = true;
                minplayerRating = players[i].PlayerEntiy.rating;
                minplayerRank = players[i].PlayerEntiy.rank;
            }
        }

        foreach (GBPlayer player in players)
        {
            //訪客的rating改為minplayer
            if (player.PlayerEntiy.dranetecId.Equals(string.Empty))
            {
                Log.i("minplayerRating:" + minplayerRating);
                // Overwrites each guest's rating in the passed list with the lowest non-guest
                // rating before team averages are taken.
                player.PlayerEntiy.rating = minplayerRating;
            }
            Log.i("player rating:" + player.PlayerEntiy.rating);
        }

        int[] gameScore = new int[2];
        for (int i = 0; i < gameScore.Length; i++)
        {
            gameScore[i] = targetScore;
        }

        // Team members come from GM.GJ rather than from the players argument.
        List<GBPlayer> TeamAList = GM.GJ.GetTeam(GBPlayer.TeamTagEnum.A);
        List<GBPlayer> TeamBList = GM.GJ.GetTeam(GBPlayer.TeamTagEnum.B);

        double ateamSum = 0;
        string ateamRank = "C";

        double bteamSum = 0;
        string bteamRank = "C";

        //加總 - A
        foreach (GBPlayer player in TeamAList)
        {
            ateamSum = ateamSum + player.PlayerEntiy.rating;
        }
        // Example: ratings 12 and 15 average 13.5, which ConvertRank turns into "AA". An empty
        // team divides 0 by 0, giving NaN, which ConvertRank maps to "C".
        ateamSum = ateamSum / TeamAList.Count;
        ateamRank = ConvertRank(ateamSum);


        //加總 - B
        foreach (GBPlayer player in TeamBList)
        {
            bteamSum = bteamSum + player.PlayerEntiy.rating;
        }
        bteamSum = bteamSum / TeamBList.Count;
        bteamRank = ConvertRank(bteamSum);

        //先判斷大小
        double bigSumofround = 0;
        string bigRank = "C";

        Log.i("ateam:" + ateamSum);
        Log.i("bteam:" + bteamSum);

        // On equal averages team B is taken as the stronger side.
        if (ateamSum > bteamSum)
        {
            bigSumofround = ateamSum;
            bigRank = ateamRank;
        }
        else
        {
            bigSumofround = bteamSum;
            bigRank = bteamRank;
        }

        Log.i("maxRating" + bigSumofround);
        Log.i("maxRank" + bigRank);

        // Each team is looked up against the stronger team's rank, so the stronger team's own
        // lookup pairs its rank with itself.
        gameScore[0] = GetRemainGameScore(targetScore, bigRank, ateamRank);
        gameScore[1] = GetRemainGameScore(targetScore, bigRank, bteamRank);

        return gameScore;
    }

    /// <summary>
    /// Same table lookup as RemainGameScore, but the rank pair comes from the arguments instead of
    /// the fields, so no SetPlayerRank call is needed first.
    /// </summary>
    public int GetRemainGameScore(int targetScore, string maxRank, string comparisonRank)
    {
        char[] splitLine = "\r\n".ToCharArray();
        //當目標目標分數701時,file輸入701.txt(默認值) 
        mHandicapInfo = Handicap701.text.Split(splitLine);

        //若目標分數不是701,file輸入對應目標分數
        switch (targetScore)
        {
            case 301:
                mHandicapInfo = Handicap301.text.Split(splitLine);
                break;

            case 501:
                mHandicapInfo = Handicap501.text.Split(splitLine);
                break;

            case 701:
                mHandicapInfo = Handicap701.text.Split(splitLine);
                break;

            case 901:
                mHandicapInfo = Handicap901.text.Split(splitLine);
                break;

            case 1101:
                mHandicapInfo = Handicap1101.text.Split(splitLine);
                break;

            case 1501:
                mHandicapInfo = Handicap1501.text.Split(splitLine);
                break;
        }

        for (int i = 0; i < mHandicapInfo.Length; i++)
        {
            //檢查是否為註解
            if (mHandicapInfo[i].StartsWith("#") || mHandicapInfo[i].StartsWith("\t") || mHandicapInfo[i] == string.Empty)
                continue;

            //將2個玩家Rank對應分數回傳
            string[] subinfo = mHandicapInfo[i].Split("\t"[0]);
            if (subinfo[0] == maxRank && subinfo[1] == comparisonRank)
            {
                targetScore = int.Parse(subinfo[2]);
                break;
            }
        }//for

        return targetScore;
    }

    /// <summary>
    /// Maps a rating to a rank in steps of two from 4 upward, for example 9.9 gives "BB" and 18
    /// gives "SSS"; values below 4, at or above 100, or NaN fall through to "C".
    /// </summary>
    private string ConvertRank(double rating)
    {
        string rank = "C";
        if (rating >= 18 && rating < 100)
        {
            rank = "SSS";
        }
        else if (rating >= 16 && rating < 18)
        {
            rank = "SS";
        }
        else if (rating >= 14 && rating < 16)
        {
            rank = "S";
        }
        else if (rating >= 12 && rating < 14)
        {
            rank = "AA";
        }
        else if (rating >= 10 && rating < 12)
        {
            rank = "A";
        }
        else if (rating >= 8 && rating < 10)
        {
            rank = "BB";
        }
        else if (rating >= 6 && rating < 8)
        {
            rank = "B";
        }
        else if (rating >= 4 && rating < 6)
        {
            rank = "CC";
        }
        return rank;
    }
}
