/*
 * Player-row item that adds a heart grid to the base player item. Init passes the row index to the
 * grid, SetInfo reads that player's heart count from the controller and shows it on the grid, and
 * TurnPlayerState shows the grid when the player is active or grays it out otherwise.
 */
using DRAVOVIA.Game;
using DRAVOVIA.Game.BeyondTop;
using DRAVOVIA.Game.UI;
using static TeldaDor.GM;
using UnityEngine;

public class BeyondTopPlayerItem : GamePlayerItem {

    public PlayerHeartGrid heartGrid;

    private BeyondTopGameController mBeyondTopGtl;

    /// <summary>
    /// Finds the controller on GJ.GameCtl on first use and keeps it in mBeyondTopGtl for later
    /// calls.
    /// </summary>
    private BeyondTopGameController _BeyondTopGtl {
        get {
            if ( mBeyondTopGtl == null ) {
                mBeyondTopGtl = GJ.GameCtl.GetComponent<BeyondTopGameController>();
            }
            return mBeyondTopGtl;
        }
    }

    public override void Init( int index , PlayerEntity info , bool self = false ) {
        base.Init( index , info , self );
        heartGrid.Init( mIndex );
    }

    public override void SetInfo( string info ) {
        base.SetInfo( info );
        UpdateHeartCount( _BeyondTopGtl.GetBeyondTopGBplayer( mIndex ).HeartCount );
    }


    public void UpdateHeartCount( int heartCount ) {
        heartGrid.UpdateHeartCount( heartCount );
    }

    public override void TurnPlayerState( bool active ) {
        base.TurnPlayerState( active );
        if ( active ) {
            heartGrid.Show( 0.1f );
        } else {
            heartGrid.GrayOut( 0.1f );
        }
    }
}
