/*
 * One scoreboard round cell. Clean blanks the score and destroys the sprites under the anchors.
 * Refresh shows either a Clear or Miss sprite copy or a colored score number.
 */
using UnityEngine;

public class BeyondTopScoreitem : MonoBehaviour {

    public GameObject Clear;
    public GameObject Miss;
    public Transform[] _Anchors;
    public UILabel _ScoreLabel;
    void Start() {
    }

    public void Clean() {
        _ScoreLabel.text = string.Empty;
        foreach ( Transform _Anchor in _Anchors ) {
            foreach ( UISprite sprt in _Anchor.GetComponentsInChildren<UISprite>() )
                Destroy( sprt.gameObject );
        }
    }

    /// <summary>
    /// A non-null result must be a boxed bool. True adds Clear under anchor 0, and false adds Miss
    /// under anchor 1. A null result with score 0 leaves the cell blank.
    /// </summary>
    public void Refresh( object result , int score ) {

        if ( result != null ) {
            _ScoreLabel.text = string.Empty;
            if ( (bool)result ) {
                NGUITools.AddChild( _Anchors[ 0 ].gameObject , Clear );
            } else {
                NGUITools.AddChild( _Anchors[ 1 ].gameObject , Miss );
            }
        } else {
            if ( score == 0 ) {
                _ScoreLabel.text = string.Empty;
            } else {
                _ScoreLabel.text = score.ToString();
                _ScoreLabel.color = ColorCheck( score );
            }
        }
    }

    /// <summary>
    /// Example: 151 is red, 150 is blue, 101 to 149 are yellow, and 100 or below is white.
    /// </summary>
    private Color32 ColorCheck( int score ) {

        if ( score > 150 ) {
            return Color.red;
        } else if ( score == 150 ) {
            return Color.blue;
        } else if ( score > 100 ) {
            return Color.yellow;
        } else {
            return Color.white;
        }
    }
}
