/*
 * Looks up handicap values for pairs of ranks in a tab-separated text asset, keyed by the rank of
 * the higher-rated side and the rank of another side. GetPlayerNumber stores a rank pair that
 * RemainGameScore later reads, while GetPlayerList and GetTeamList pass each entry's rank to
 * GetRemainGameScore against the highest-rated rank. Each lookup re-splits the whole asset and
 * returns four strings, left null when no row matches. SetGuestPlayerRating writes a member's
 * rating onto non-member entries of the shared player list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Game;

///<summary>
///1-2段ではいけるが2-3段ではいけないなど段級によって差があるので対策用クラス
///</summary>
public class CRAutoHandicap : MonoBehaviour
{
    /// <summary>
    /// Replaced by a fresh split of the asset text on every lookup, so it holds only the last
    /// parse.
    /// </summary>
    string[] mHandicapInfo;
    /// <summary>
    /// Set only by SetPlayerRank and read only by RemainGameScore.
    /// </summary>
    private string highPlayerRank;
    private string lowPlayerRank;
    public string testrank1;
    public string testrank2;

    public TextAsset HandicapCR;
    /// <summary>
    /// Becomes true in GetTeamList only when a later team's rating is strictly above team 0's.
    /// Nothing here sets it back to false.
    /// </summary>
    bool mFirstAutohandicapTeam = false;

    void Start()
    {
    }
    void testinput()
    {
        SetPlayerRank(testrank1, testrank2);
    }
    /// <summary>
    /// オートハンデがON OFF 要件より ローカルの場合はONを想定
    /// </summary>
    public bool IsAutoHandicapJudge(PlayerEntity player1, PlayerEntity player2, bool setting = false)
    {
        // Offline games return the caller's setting unchanged, while online games ignore it.
        if (!TeldaDor.GM.GJ.OnlineGame) return setting;//ローカル判定

        //ローカルでなく プレイヤーが設定している場合は ONを返す
        if (player1.IsAutoHandicapInGame || player2.IsAutoHandicapInGame) return true;

        return false;
    }




    /// <summary>
    /// Returns the number of the side treated as lower. Player 1 is the high side only when
    /// strictly higher, so ratings of 1500 and 1500 store player 2's rank as high and return 1.
    /// </summary>
    public int GetPlayerNumber(PlayerEntity player1, PlayerEntity player2)
    {
        int playernumber = 2;
        if (player1.rating > player2.rating)
        {
            SetPlayerRank(player1.rank, player2.rank);
        }
        else
        {
            SetPlayerRank(player2.rank, player1.rank);
            playernumber = 1;
        }
        return playernumber;
    }

    void SetPlayerRank(string highPlayer, string lowPlayer)
    {
        highPlayerRank = string.Empty;
        lowPlayerRank = string.Empty;
        highPlayerRank = highPlayer;
        lowPlayerRank = lowPlayer;
    }

    /// <summary>
    /// Reads the pair stored by SetPlayerRank, so GetPlayerNumber must run first. With no pair
    /// stored, no row matches and all four entries stay null.
    /// </summary>
    public string[] RemainGameScore()
    {
        char[] spliter2 = { '\r', '\n' };
        // Splitting on '\r' and '\n' separately turns each CRLF into an extra empty entry, which
        // the check below skips.
        mHandicapInfo = HandicapCR.text.Split(spliter2);

        var remainScore = new string[4];
        string[] player;

        for (int i = 0; i < mHandicapInfo.Length; i++)
        {
            if (mHandicapInfo[i].StartsWith("#") ||
            mHandicapInfo[i].StartsWith("\t") ||
            mHandicapInfo[i] == string.Empty)
                continue;

            // The expected columns are high rank, compared rank, then four values. A matching row
            // needs at least six columns, or the index reads below throw.
            player = mHandicapInfo[i].Split("\t".ToCharArray()[0]);

            if (player[0] == highPlayerRank && player[1] == lowPlayerRank)
            {
                remainScore[0] = player[2];
                remainScore[1] = player[3];
                remainScore[2] = player[4];
                remainScore[3] = player[5];
                // Only the first matching row is used.
                break;
            }
        }
        return remainScore;
    }

    public List<string[]> GetPlayerList(List<GBPlayer> players)
    {
        List<string[]> remainGameList = new List<string[]>();
        // Max and min are seeded from players[0], so an empty list throws here.
        double maxRating = players[0].PlayerEntiy.rating;
        string maxRank = players[0].PlayerEntiy.rank;

        // Starting at double.MaxValue lets the first member set the minimum.
        double minRating = double.MaxValue;
        string minRank = players[0].PlayerEntiy.rank;

        //ハンデを決める材料となるプレイヤーを取り出している
        //リストの中で最も段位の高いプレイヤーを検索している
        for (int i = 0; i < players.Count; i++)
        {
            Log.i("Rating(" + i + ");" + players[i].PlayerEntiy.rating);
            if (maxRating < players[i].PlayerEntiy.rating)
            {
                maxRating = players[i].PlayerEntiy.rating;
                maxRank = players[i].PlayerEntiy.rank;
            }
            // Only members (non-empty dranetecId) can lower the minimum. The rank falls back to
            // players[0] only when no member is in the list.
            if ((minRating > players[i].PlayerEntiy.rating) && (!players[i].PlayerEntiy.dranetecId.Equals(string.Empty)))
            {
                minRating = players[i].PlayerEntiy.rating;
                minRank = players[i].PlayerEntiy.rank;
            }


        }
        Log.i("maxRating" + maxRating);
        Log.i("maxRank" + maxRank);
        Log.i("minRating" + minRating);
        Log.i("minRank" + minRank);

        // Members are looked up with their own rank. Non-members use the lowest member rank
        // instead, so ranks A (max), B (member) and a guest give rows A/A, A/B and A/B.
        for (int i = 0; i < players.Count; i++)
        {
            if (!players[i].PlayerEntiy.dranetecId.Equals(string.Empty))
            {
                remainGameList.Add(GetRemainGameScore(maxRank, players[i].PlayerEntiy.rank));
            }
            else
            {
                remainGameList.Add(GetRemainGameScore(maxRank, minRank));
            }
        }
        return remainGameList;
    }

    public List<string[]> GetTeamList(StandardCRGBPlayer[] mStandardCRGBTeam)
    {
        List<string[]> remainGameList = new List<string[]>();
        // Because the comparison is strict, a tie keeps the earlier team as the top team.
        double maxRating = mStandardCRGBTeam[0].TeamRating;
        string maxRank = mStandardCRGBTeam[0].TeamRank;


        //ハンデを決める材料となるプレイヤーを取り出している
        //リストの中で最も段位の高いプレイヤーを検索している
        for (int i = 0; i < mStandardCRGBTeam.Length; i++)
        {
            Log.i("Rating(" + i + ");" + mStandardCRGBTeam[i].TeamRating);
            if (maxRating < mStandardCRGBTeam[i].TeamRating)
            {
                maxRating = mStandardCRGBTeam[i].TeamRating;
                maxRank = mStandardCRGBTeam[i].TeamRank;
                mFirstAutohandicapTeam = true;
            }
        }
        Log.i("maxRating" + maxRating);
        Log.i("maxRank" + maxRank);

        for (int i = 0; i < mStandardCRGBTeam.Length; i++)
        {
            // Includes the top team itself, which is looked up against its own rank.
            remainGameList.Add(GetRemainGameScore(maxRank, mStandardCRGBTeam[i].TeamRank));
        }

        return remainGameList;
    }

    public bool GetFirstAutohandicapTeamFlag()
    {
        return mFirstAutohandicapTeam;
    }

    /// <summary>
    /// Parses the asset the same way RemainGameScore does, but uses the ranks passed in rather than
    /// the stored pair.
    /// </summary>
    public string[] GetRemainGameScore(string maxRank, string comparisonRank)
    {
        Log.w("maxRank " + maxRank + " comparisonRank " + comparisonRank);
        char[] spliter2 = { '\r', '\n' };
        mHandicapInfo = HandicapCR.text.Split(spliter2);
        var remainScore = new string[4];
        string[] player;

        for (int i = 0; i < mHandicapInfo.Length; i++)
        {
            if (mHandicapInfo[i].StartsWith("#") ||
            mHandicapInfo[i].StartsWith("\t") ||
            mHandicapInfo[i] == string.Empty)
                continue;

            player = mHandicapInfo[i].Split("\t".ToCharArray()[0]);

            if (player[0] == maxRank && player[1] == comparisonRank)
            {
                remainScore[0] = player[2];
                remainScore[1] = player[3];
                remainScore[2] = player[4];
                remainScore[3] = player[5];
                break;
            }
        }
        return remainScore;

    }
    /// <summary>
    /// 非会員のプレイヤーがいる場合に NPに高段位者の段位をつける
    /// </summary>
    public void SetGuestPlayerRating()
    {
        // Takes the lowest rating held by a member; the first entry's rating is kept only when no member exists.
        double maxRating = GM.GJ.PlayersList[0].PlayerEntiy.rating;
        string maxRank = GM.GJ.PlayersList[0].PlayerEntiy.rank;
        bool memberFound = false;
        for (int i = 0; i < GM.GJ.PlayersList.Count; i++)
        {
            // memberFound makes the first member replace the seed from entry 0 even if that seed's
            // rating is lower. Later members replace it only when their rating is lower.
            if ((!memberFound || maxRating > GM.GJ.PlayersList[i].PlayerEntiy.rating) && (!GM.GJ.PlayersList[i].PlayerEntiy.dranetecId.Equals(string.Empty)))
            {
                maxRating = GM.GJ.PlayersList[i].PlayerEntiy.rating;
                maxRank = GM.GJ.PlayersList[i].PlayerEntiy.rank;
                memberFound = true;
            }
        }

        foreach (var item in GM.GJ.PlayersList)
        {
            // Only the rating is overwritten. A non-member's rank stays as it was.
            if (item.PlayerEntiy.dranetecId.Equals(string.Empty)) item.PlayerEntiy.rating = maxRating;
        }

    }

}
