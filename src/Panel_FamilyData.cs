/*
 * Shows the game statistics of one family member. Refresh registers a one-shot handler and
 * requests data by that member's dranetecId. The reply's six stat fields are copied into the
 * cached Families entry, and then they are written to the labels together with the cached rating
 * and rank.
 */
using LitJson;
using TeldaDor;
using System;
using UnityEngine;
public class Panel_FamilyData : AirPanel {
    public UILabel _Rating,_Rank,_ZeroOneGame,_StandardCR,_CountUp,_CRCountUp,_HalfIt,_ShootForce;
    public ScoreDataList ScoreData { get; set; }
    public override void Open()
    {
        base.Open();
    }
    public void Refresh(int index)
    {
        // The callback captures index, so the reply updates the same Families entry that was
        // requested.
        GM.NM.PlayerNet.Reg_GetFamilyData(delegate (JsonData data)
        {
            GM.NM.PlayerNet.UnReg_GetFamilyData(null);
            #region Analysis
            // Each value is turned into text with ToString, because the entity and the labels hold
            // these stats as strings.
            GM.DBM.UserEntity.Families[index].a101 = data["a101"].ToString();
            GM.DBM.UserEntity.Families[index].a102 = data["a102"].ToString();
            GM.DBM.UserEntity.Families[index].a201 = data["a201"].ToString();
            GM.DBM.UserEntity.Families[index].a202 = data["a202"].ToString();
            GM.DBM.UserEntity.Families[index].a203 = data["a203"].ToString();
            GM.DBM.UserEntity.Families[index].a209 = data["a209"].ToString();
            PlayerEntity player=GM.DBM.UserEntity.Families[index];
            // Formatted with two decimals, so a rating of 7.5 shows as "7.50". Rating and rank
            // come from the cached entity, not from this reply.
            _Rating.text = player.rating.ToString("F2");
            _Rank.text = player.rank;
            _Rank.color = ConvertRank2Color(player.rank);
            _ZeroOneGame.text = player.a101;
            _StandardCR.text = player.a102;
            _CountUp.text = player.a201;
            _CRCountUp.text = player.a202;
            _HalfIt.text = player.a203;
            _ShootForce.text = player.a209;         
            #endregion
        }, false);
        GM.NM.PlayerNet.GetFamilyData(GM.DBM.UserEntity.Families[index].dranetecId);
    }
    /// <summary>
    /// "A" is checked first. "SSS" gets yellow only on an exact match, because it contains none of
    /// the tested letters. Any other rank, such as "SS", gets grey at 180/255 ≈ 0.71 with alpha
    /// 200/255 ≈ 0.78.
    /// </summary>
    private Color ConvertRank2Color(string rank)
    {
        if (rank.Contains("A"))
            return Color.red;
        else if (rank.Contains("B"))
            return Color.green;
        else if (rank.Contains("C"))
            return Color.blue;
        else if (rank == "SSS")
            return Color.yellow;
        else
            return new Color(180 / 255f, 180 / 255f, 180 / 255f, 200 / 255f);
    }
}
