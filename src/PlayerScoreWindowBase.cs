/*
 * Base for a player's score window in a UIGrid. It picks its sprite and label layout from its grid
 * position, shows a dimming filter when it is not that player's turn, and passes score text to a
 * child PlayerScoreLabel. SetBackGround applies its layouts in order, so later ones override
 * earlier ones: the two-player layout, then ANIMAL label spacing, then four-player match mode.
 */
using UnityEngine;
using TeldaDor;

public abstract class PlayerScoreWindowBase : MonoBehaviour {

    public GameObject filterObject;
    public GameObject scoreLabel;
    public GameObject backGround;

	public static int scoreLength = 0;


    protected PlayerScoreWindowBase() {}

    private void Awake() {
        filterObject.SetActive(false);
    }
	
    public void SetBackGround() {
        UISprite _Base = this.GetComponentInChildren<UISprite>();
        
        UIGrid mGrid = GetComponentInParent<UIGrid>();
		int index = mGrid.GetIndex(transform);
        // Indexes 0 and 1 get the PlayerScoreObi2 and PlayerScoreObi3 sprites, 2 gets blue and 3
        // gets yellow. Any other index keeps its current sprite.
        switch(index)
        {
			case 0:
                _Base.spriteName = "PlayerScoreObi2";
                break;
			case 2:
                _Base.spriteName = "window_blue";
                break;
			case 3:
                _Base.spriteName = "window_yellow";
                break;
			case 1:
                _Base.spriteName = "PlayerScoreObi3";
                break;
        }

        // With two players, window 0 right-aligns its score at x 137.7 and every other index
        // left-aligns at x -141.
        if (GBB.player_num == 2) {
            if (index == 0) {
                scoreLabel.transform.localPosition = new Vector3(137.7f, 1, 0);
                scoreLabel.GetComponentInChildren<UILabel>().alignment = NGUIText.Alignment.Right;
                backGround.transform.localPosition = new Vector3(+54,0,0);
            } else {
                scoreLabel.transform.localPosition = new Vector3(-141f, 1f, 0);
                scoreLabel.GetComponentInChildren<UILabel>().alignment = NGUIText.Alignment.Left;
                backGround.transform.localPosition = new Vector3(-55,0,0);
            }
        }
        if (GM.DBM.gameInfo.game == GameInfo.Game.ANIMAL) {
            if (index == 0) {
                scoreLabel.transform.localPosition = new Vector3(119, 1, 0);
            } else {
                scoreLabel.transform.localPosition = new Vector3(-119, 1, 0);
            }
        }

        //マッチモードのスコアウィンドウを変更
        if (GM.DBM.gameInfo.isMatchMode && GBB.player_num == 4) {
            if (index == 0) {
                scoreLabel.transform.localPosition = new Vector3(50f, -8f, 0);
                backGround.transform.localPosition = new Vector3(+54, 0, 0);
                _Base.spriteName = "window_red";
                _Base.height = 108;
                _Base.width = 270;
            } else {
                scoreLabel.transform.localPosition = new Vector3(-56, -8, 0);
                backGround.transform.localPosition = new Vector3(-55, 0, 0);
                _Base.spriteName = "window_green";
                _Base.height = 108;
                _Base.width = 270;
            }
        }
    }
     
    public bool PlayerTurn {
        set {
            // Gaining the turn hides the filter and tweens scale to one over 0.1 seconds. Losing
            // it only shows the filter.
            if (value) {
                filterObject.SetActive(false);
                iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.1f, "easetype", iTween.EaseType.linear));
            } else {
                filterObject.SetActive(true);
            }
        }
    }
     
    public string Score {
        set {
            this.GetComponentInChildren<PlayerScoreLabel>().Score = value;
        }
    }

    private enum WindowColor {
        Red = 0,
        Green = 1,
        Blue = 2,
        Yellow = 3,
    }
}
