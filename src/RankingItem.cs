/*
 * Fills one ranking row, either from a RankingData entry or with the current player's own icon and
 * best count.
 */
using UnityEngine;
using TeldaDor.NGUI;
using TeldaDor;

public class RankingItem : MonoBehaviour
{
    public UISprite _bg;
    public Color[] _bgColor;
    public UITexture _Crown;
    public Color[] _CrownColor;

    public URLTexture _icon;
    public UILabel _Rank,_PlayerName,_PlayerCount;

	public void Refresh (RankingData data)
    {
        UIGrid grid = this.gameObject.GetComponentInParent<UIGrid>();
        int index = grid.GetIndex(this.transform);

        // The colour slot is order - 1 for the first three grid positions and 3 for any later one,
        // e.g. order 2 at index 1 uses slot 1, while at index 5 it uses slot 3; both colour arrays
        // need an entry for every slot used.
        int order = data.order - 1;
        if (3 <= index)
            order = 3;
        _bg.color = _bgColor[order];
        _Crown.color = _CrownColor[order];
        _Rank.text = data.order.ToString();
        _icon.LoadPic(data.head, false, -1);
        _PlayerName.text = data.name;
        _PlayerCount.text = data.weekVal;


    }

    public void YourCountRefresh(float maxScore)
    {
        _icon.LoadPic(GM.DBM.CurrentPlayer.imagePass, false, -1);

        // The count is maxScore's text followed by the language-data string for "Count"; rank and
        // name are left as they were.
        string count = maxScore.ToString() + GM.DBM.CheckLanguageData("Count");
        _PlayerCount.text = count;
    }
}
