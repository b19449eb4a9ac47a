/*
 * Shows a weekly ranking panel for one score type. OpenRanking reads the type from the clicked
 * object's name. Open clears the old rows, requests the ranking and sets the title. When the
 * server answers, the registered handler turns each raw row into a RankingData, adds one grid item
 * per row in list order and fills in the player's own entry.
 */
using TeldaDor;
using TeldaDor.NGUI;
using UnityEngine;

public class ArrangeRankingPanel : AirPanel
{
    public UILabel _Title;
    public RankingItem _YourRank;
    public GameObject _RankingItem;
    public UIGrid _RankingGrid;
    int mScoretype;
    System.Collections.Generic.List<RankingData> mRankingList = new System.Collections.Generic.List<RankingData>();

    public void OpenRanking(GameObject scoretype)
    {
        // The object's name must be integer text, such as "503", or int.Parse throws.
        mScoretype = int.Parse(scoretype.name);
        ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.SoftHardDecision);
        Open();
    }
    public void PlayRankingBtnSE()
    {
        ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.TopBtnTap);
    }
    public override void Open()
    {
        base.Open();
        foreach( Transform child in _RankingGrid.transform )
        {
            GameObject.Destroy(child.gameObject);
        }
        Refresh();

        bool isArrange = true;//是否为排列(否则为计算)
        // Types 503 and 504 take the calculation title and every other type takes the arrange
        // title. Both titles are followed by the weekly ranking text on a second line.
        if( mScoretype == 503 || mScoretype == 504 )
        {
            isArrange = false;
        }
        string weeklyRanking = GM.DBM.CheckLanguageData("WeeklyRanking");

        if( isArrange )
        {
            _Title.text = GM.DBM.CheckLanguageData("ArrangeCalculation_Title") + "\n" +
                weeklyRanking;
        }else
        {
            _Title.text = GM.DBM.CheckLanguageData("TotalCalculation_Title") + "\n" +
                weeklyRanking;
        }
    }
    public void Refresh()
    {
        mRankingList = new System.Collections.Generic.List<RankingData>();
        // This handler runs when the ranking reply arrives and calls UnReg_GetArrangeRanking as
        // its first step. It is registered before GetArrangeRanking sends the request.
        GM.NM.GameNet.Reg_GetArrangeRanking( (data)=>{
            GM.NM.GameNet.UnReg_GetArrangeRanking( null );
            RankNetData rankNetData = LitJson.JsonMapper.ToObject<RankNetData>( data.ToJson() );
            float myRankValue = rankNetData.myRankValue;

            adddata( rankNetData.ranks );

            System.Collections.Generic.List<RankingData> list = this.mRankingList;
            for( int i = 0; i < list.Count; i++ )
            {
                GameObject o = NGUITools.AddChild( this._RankingGrid.gameObject, this._RankingItem );
                o.GetComponent<RankingItem>().Refresh( list[i] );
            }
            this._RankingGrid.Reposition();
            this._YourRank.YourCountRefresh( myRankValue );

        }, true );
        int type = mScoretype;
        GM.NM.GameNet.GetArrangeRanking( type, false );
    }
    public void adddata( System.Collections.Generic.List<System.Collections.Generic.List<object>> datas)
    {
        this.mRankingList.Clear();
        foreach( var data in datas)
        {
            RankingData rankingData = new RankingData();
            // Each row is positional. Fields 0 (order), 1 (name), 3 (country), 4 (code) and 5
            // (head) are cast directly, so they must already have those types. Fields 2 and 6 are
            // read through their text.
            rankingData.order = (int)data[ 0 ];
            rankingData.name = (string)data[ 1 ];

            float fCalculationWeekVal = 0;
            // TryParse leaves 0 on bad text, so a week value of "12.50" shows as "12.5" and one
            // that can't be parsed shows as "0".
            float.TryParse( data[ 2 ].ToString(), out fCalculationWeekVal );
            rankingData.weekVal = string.Format( "{0}", fCalculationWeekVal );

            rankingData.countryId = (int)data[ 3 ];
            rankingData.code = (string)data[ 4 ];
            rankingData.head = (string)data[ 5 ];
            
            float fRating = 0;
            float.TryParse( data[ 6 ].ToString(), out fRating );
            rankingData.rating = fRating;
            this.mRankingList.Add( rankingData );
        }
    }

}
