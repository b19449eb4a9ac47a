/*
 * Runs the result screen: it finishes the game in the data manager, chooses the inner background
 * by player count, plays the finish sound and lights, and uploads the result. The upload and
 * network-state handlers are attached before UploadResult starts and detached in OnDisable, which
 * also cancels any upload still running.
 */
using TeldaDor;
using UnityEngine;
using DRAVOVIA.NET;
using LitJson;

public class ResultUIManager : MonoBehaviour
{
    public Texture[] _Inners;
    public UITexture _InnerBg;

    public NextDialog nextDialog;
	public ErrorDialog errorDialog;

    void Start()
    {
        Log.i("result");
        UIManager.instance.GameEndFlag = false;
        GM.DBM.FinishGame();

        if (GM.DBM.gameInfo.isMatchMode)
        {
            _InnerBg.mainTexture = _Inners[1];
        }
        else
        {
            // Textures are indexed by player count minus one, so match mode's index 1 is the entry
            // a two-player game uses.
            _InnerBg.mainTexture = _Inners[GBB.player_num - 1];
        }

        GM.Sound.PlaySE(SE.Channel.GAME_FINISH, true);

        GM.LEDController.RainbowColorChange();

        // Registered before UploadResult so the reply has a listener.
        GM.NM.GameNet.Reg_UploadResult(OnGameResultUpload_CallBack);
        
        GM.NM.OnNetStateCallback += OnNetState_CallBack;
        GM.NM.GameNet.UploadResult();

    }

    void OnDisable()
    {
        GM.NM.GameNet.UnReg_UploadResult(OnGameResultUpload_CallBack);
        GM.NM.OnNetStateCallback -= OnNetState_CallBack;
        GM.NM.GameNet.CancelUpload();
    }

    void OnGameResultUpload_CallBack(bool success)
    {
        if (success)
        {
            Log.w("data callback successfull");
            // On success the upload is cancelled at once; a failure is only logged and nothing
            // here retries.
            GM.NM.GameNet.CancelUpload();
        }
        else
        {
            Log.w("data callback  failed");
        }
    }

    void OnNetState_CallBack(NetManager.State state)
    {
        switch (state)
        {
            case NetManager.State.OFFLINE:
                Log.w("OFFLINE");
                break;
            case NetManager.State.TIMEOUT:
                Log.w("TIMEOUT");
                break;
            case NetManager.State.ERROR:
                Log.w("ERROR");
                break;
        }
    }

    /// <summary>
    /// リザルト画面のNEXTボタンを押した後、次のダイアログを表示する。
    /// </summary>
    public void OnNextButtonClicked()
    {
        nextDialog.Show();
    }
}
