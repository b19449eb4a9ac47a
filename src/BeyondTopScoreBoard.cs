/*
 * Scoreboard with a round counter and eight per-round cells. Init caches the controller and
 * mMaxRound, writes the counter with "f" in place of any maximum above 999, labels the cells by
 * round and clears them. Refresh relies on those cached values, so Init must run first.
 */
using DRAVOVIA.Game;
using DRAVOVIA.Game.BeyondTop;
using DRAVOVIA.Game.UI;
using static TeldaDor.GM;
using UnityEngine;

public class BeyondTopScoreBoard : BaseGameScoreboard {

    public UILabel _Lab_RoundCount;
    public UILabel[] _Lab_Rounds;
    public BeyondTopScoreitem[] _Score_Item;
    private BeyondTopGameController mGameController;

    void Start() {
    }

    public override void Reset() {
        Init();
    }

    public override void Init() {
        mGameController = GJ.GameCtl.GetComponent<BeyondTopGameController>();
        mMaxRound = GJ.MaxRound;
        if ( mMaxRound > 999 ) {
            _Lab_RoundCount.text = "1/f";
        } else {
            _Lab_RoundCount.text = "1/" + mMaxRound.ToString();
        }

        for ( int i = 0 ; i < _Lab_Rounds.Length ; i++ ) {
            _Lab_Rounds[i].text = "R" + ( i + 1 ).ToString();
        }

        foreach ( BeyondTopScoreitem item in _Score_Item )
            item.Clean();
    }

    public override void Refresh( int round , GBPlayer player ) {

        int _roundIdx = round;
        if ( mMaxRound > 999 ) {
            _Lab_RoundCount.text = _roundIdx + "/f";
        } else {
            _Lab_RoundCount.text = _roundIdx + "/" + mMaxRound.ToString();
        }

        // Up to round 8, each cell keeps its own round. For round 3, cells 0 to 2 are cleared and
        // refilled with rounds 1 to 3, and later cells are left untouched. The clear record comes
        // from GJ.CurrentPlayerIndex, but the score comes from the player argument.
        if ( _roundIdx <= 8 ) {
            for ( int i = 0 ; i < 8 ; i++ ) {
                object _result = mGameController.GetBeyondTopGBplayer( GJ.CurrentPlayerIndex ).ClearRecord( i + 1 );
                if ( i <= _roundIdx - 1 ) {
                    int _score = mGameController.SumOfRound( player , i + 1 );
                    _Score_Item[ i ].Clean();
                    _Score_Item[ i ].Refresh( _result , _score );

                }
            }
        } else {
            // Past round 8, the cells are filled from the last one backwards so they show the
            // latest eight rounds, and the round labels are rewritten. For round 12, cell 7 shows
            // R12 and cell 0 shows R5.
            for ( int i = 7 ; i >= 0 ; i-- ) {
                _Score_Item[ i ].Clean();
                _Lab_Rounds[ i ].text = "R" + _roundIdx;
                
                object _results = mGameController.GetBeyondTopGBplayer( GJ.CurrentPlayerIndex ).ClearRecord( _roundIdx );
                int _score = mGameController.SumOfRound( player , _roundIdx );
                if ( i == 7 && _score == 0 && _results == null ) {
                    _Score_Item[ i ].Refresh( _results , _score );
                } else {
                    _Score_Item[ i ].Refresh( _results , _score );
                }
                _roundIdx--;
            }
        }

    }
}
