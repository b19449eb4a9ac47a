/*
 * Slides a panel of three per-dart result labels in from the right on initialisation and out again
 * on request, placing it at x 515 in ZeroOne and StandardCricket scenes and x 430 otherwise.
 * SetResultScore looks up the area's display name, picks a colour and hands both to the child
 * RoundResultGrid.
 */
using UnityEngine;
using TeldaDor;

public class RoundResultContainer : MonoSingleton<RoundResultContainer>
{
    private RoundResultGrid mRoundResultGrid;

    public override void OnInitialize()
    {
        transform.localPosition = new Vector3(430, 0, 0);
        if (GM.DBM.gameInfo.sceneName == CommonConstants.SceneName.ZeroOne ||
            GM.DBM.gameInfo.sceneName == CommonConstants.SceneName.StandardCricket)
            transform.localPosition = new Vector3(515, 0, 0);

        mRoundResultGrid = GetComponentInChildren<RoundResultGrid>();

        // MoveFrom starts at local x 700 and eases to the position set above, so that position has
        // to be set first.
        iTween.MoveFrom(gameObject, iTween.Hash("x", 700, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));		

    }

    public void SetResultScoreText(int shotNumber, string text, Color color)
    {
        mRoundResultGrid.SetResultScoreText(shotNumber, text, color);
    }

    public void SetResultScore(int shotNumber, string areaKey)
    {
        // Bull checks come first so bulls get yellow or blue; after that S is tested before D and
        // T, so a name holding both S and D turns white.
        string areaName = GBB.ble_nm_dic[areaKey];
        Color color;
        if (BoardAreaNameDictionary.GetBoardAreaName(areaKey) == BoardAreaName.Single_Bull)
            color = Color.yellow;
        else if (BoardAreaNameDictionary.GetBoardAreaName(areaKey) == BoardAreaName.Double_Bull)
            color = Color.blue;
        else if (areaName.Contains("S"))
            color = Color.white;
        else if (areaName.Contains("D"))
            color = Color.green;
        else if (areaName.Contains("T"))
            color = Color.red;
        else if (areaName == "OUT")
            color = Color.red;
        else
            color = Color.white;
        mRoundResultGrid.SetResultScoreText(shotNumber, areaName, color);

    }

    public void ClearAllTest()
    {
        mRoundResultGrid.ClearAllTest();
    }

    public void PlayFrameOutAnimation()
    {
        iTween.MoveTo(gameObject, iTween.Hash("x", 700, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
    }
}
