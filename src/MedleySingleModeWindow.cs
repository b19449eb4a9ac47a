/*
 * Shows one player panel on the cork screen. CreateWindow takes a zero-based index and shows
 * player index+1's nickname and portrait. First and BatFirst toggle a highlight frame and a label.
 * After the roulette finishes, clicking a panel marks it bat-first and reports its grid index to
 * MedleyReferee.FirstPlayerId. With AutoHandicap on, Start swaps in alternate frame sprites.
 */
using UnityEngine;
using TeldaDor;
using TeldaDor.NGUI;

/// <summary>
/// Medleyのルーレットを回すコントローラのウィンドウクラス
/// </summary>
public class MedleySingleModeWindow : MonoBehaviour
{
    public Texture2D[] defautPlayerSpriteArray = null;
    public URLTexture playerSprite = null;
    public GameObject activeFrameObject = null;
    public UILabel playerNameLabel = null;
    public GameObject batFirstLabelObject = null;
	public UISprite Frame = null;

	private bool Autohandicap;
	
    private void Awake()
    {
        this.activeFrameObject.SetActive(false);
        this.batFirstLabelObject.SetActive(false);
    }

    private void Start()
    {
        // Start hides both objects again, so a First or BatFirst set before this object's Start is
        // turned off.
        this.batFirstLabelObject.SetActive(false);
        this.activeFrameObject.SetActive(false);
		Autohandicap = GM.GJ.GetConfigur<bool>("AutoHandicap");

		if (Autohandicap) {
			this.activeFrameObject.GetComponentInChildren<UISprite> ().spriteName = "CorkPurpleFrameSingles2";
			this.Frame.spriteName = "PlayerFrameSingles2";
		}
    }

    /// <summary>
    /// ウィンドウを作成する
    /// </summary>
    /// <param name="playerId"></param>
    public void CreateWindow(int playerId)
    {
        this.playerNameLabel.text = GM.GJ.GetPlayer(playerId + 1).PlayerEntiy.nickname;
        this.SetPlayerTexture(playerId);
    }

    /// <summary>
    /// ファーストプレイヤー占用枠。
    /// trueでフレームを可動する。
    /// </summary>
    public bool First
    {
        set
        {
            this.activeFrameObject.SetActive(value);
        }
    }

    /// <summary>
    /// batFirstフラグでラベルを表示・非表示する。
    /// </summary>
    public bool BatFirst
    {
        set
        {
            this.batFirstLabelObject.SetActive(value);
        }
    }

    /// <summary>
    /// プレイヤーの画像を設定する。
    /// </summary>
    private void SetPlayerTexture(int id)
    {
        // An image path, when present, is used instead of the numbered default sprites.
        if (!string.IsNullOrEmpty(GM.GJ.GetPlayer(id + 1).PlayerEntiy.imagePass))
        {
            this.playerSprite.LoadPic(GM.GJ.GetPlayer(id + 1).PlayerEntiy.imagePass);
        }
        else
        {
            // Player5...
            string nickname = GM.GJ.GetPlayer(id + 1).PlayerEntiy.nickname;
            // This fallback parses the last character of the nickname as a digit. For example,
            // "Player3" gives 3 and loads defautPlayerSpriteArray[2]. Any other nickname uses
            // the player's own number instead.
            int number;
            if (string.IsNullOrEmpty(nickname) || !int.TryParse(nickname.Substring(nickname.Length - 1), out number) || number < 1 || number > defautPlayerSpriteArray.Length)
            {
                number = id + 1;
            }
            this.playerSprite.LoadPic(defautPlayerSpriteArray[number - 1]);
        }
    }

    /// <summary>
    /// Onクリック。
    /// ウィンドウ押下処理を記述する。
    /// </summary>
    private void OnClick()
    {
        // Clicks before the roulette has finished are ignored.
        if (MedleyReferee.instance.IsFinishedRoulette)
        {
			GM.LEDController.TapPlayerSelect (5);
            GM.Sound.PlaySE(SE.Channel.CORK_SENKOU_SENTAKU);

            // Window位置取得
            UIGrid grid = this.GetComponentInParent<UIGrid>();
            int index = grid.GetIndex(this.transform);

            this.BatFirst = true;
            // The zero-based grid index is passed, and this setter moves the screen on to the
            // start button or the game choice.
            MedleyReferee.instance.FirstPlayerId = index;
        }
    }
}
