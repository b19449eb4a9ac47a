/*
 * Fills one result-screen row. The row's position in its parent UIGrid picks which controller
 * player record is shown, and that record supplies the clear points, heart count and total points
 * for the labels. Hearts are shown by turning on that many existing child sprites, each set to the
 * sprite for that player number. The crown appears only in games with more than one player, and
 * only for rank 1.
 */
using DRAVOVIA.Game;
using DRAVOVIA.Game.BeyondTop;
using DRAVOVIA.Game.UI;
using static TeldaDor.GM;
using System.Collections.Generic;
using UnityEngine;

public class BeyondTopResultScoreItem : BaseGameResultScoreItem {

    public UILabel clearPointLabel;
    public UILabel clearPointLabel2;
    public UILabel heartCountLabel;
    public UILabel totalPointLabel;
    public UILabel totalPointLabel2;

    public UIGrid heartGrid;
    public GameObject crownObject;

    private BeyondTopGameController mBeyondTopGtl;

    private BeyondTopGameController _BeyondTopGtl {
        get {
            if ( mBeyondTopGtl == null ) {
                mBeyondTopGtl = GJ.GameCtl.GetComponent<BeyondTopGameController>();
            }
            return mBeyondTopGtl;
        }
    }

    void Start() {
    }

    /// <summary>
    /// The player argument is used only for its rank, while the numbers come from the row position,
    /// so row order in the grid must match player numbers counted from 1.
    /// </summary>
    public override void Init( GBPlayer player ) {
        UIGrid _parentGrid = GetComponentInParent<UIGrid>();
        int _itemIdx = _parentGrid.GetIndex( transform );

        BeyondTopGBplayer _BeyondTopGBplayer = _BeyondTopGtl.GetBeyondTopGBplayer( _itemIdx+1 );  // 0始まりの場合は +1して
        clearPointLabel.text = clearPointLabel2.text = _BeyondTopGBplayer.Point + "p";
        heartCountLabel.text = "×" + _BeyondTopGBplayer.HeartCount;
        totalPointLabel.text = totalPointLabel2.text = _BeyondTopGBplayer.TotalPoint + "p";

        int _playerId = _itemIdx + 1;  // 0始まりの場合は +1して
        CreateHeartGrid( _playerId , _BeyondTopGBplayer.HeartCount );

        if ( GJ.PlayerCount > 1 ) {
            ShowCrown( player.GBResult.Rank );
        } else {
            crownObject.SetActive( false );
        }
    }

    /// <summary>
    /// All children are hidden first, so hearts left from an earlier call disappear. heartCount
    /// must not exceed the child count. Example: heartCount 2 for player 3 turns on children 0 and
    /// 1, both with sprite "heart_3".
    /// </summary>
    private void CreateHeartGrid( int playerId , int heartCount ) {
        List<Transform> _childList = heartGrid.GetChildList();
        foreach ( Transform _child in _childList ) {
            _child.gameObject.SetActive( false );
        }
        for ( int i = 0 ; i < heartCount ; i++ ) {
            GameObject _heart = _childList[ i ].gameObject;
            _heart.SetActive( true );
            UISprite _mark = _heart.GetComponent<UISprite>();
            _mark.spriteName = "heart_" + playerId;
        }
    }


    private void ShowCrown( int result ) {
        if ( result == 1 ) {
            crownObject.SetActive( true );
        } else {
            crownObject.SetActive( false );
        }
    }

}
