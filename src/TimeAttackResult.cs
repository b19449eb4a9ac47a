/*
 * Result screen shared by two time-attack modes. ShowResult grades the answer and miss counts into
 * a rank from 1 to 5, which picks the teacher sprite, balloon color and advice text. It then
 * builds a result record for the first player and uploads it, with _NumberCalculation and softMode
 * choosing the mode and score codes. CreateEntry prepares that single player when none exists. The
 * restart and exit handlers hand control back to a controller or to exitEvent listeners.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVOVIA;
using DRAVOVIA.Game;
using TeldaDor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TimeAttackResult : MonoBehaviour
{
    public static event System.Action exitEvent;
    [SerializeField]
    public GameObject resultItemPrefab;

    public UIGrid resultItemGrid;

    public UILabel timeLabel;

    public UILabel resultLabel;

    public UISprite _ResultTeacher;

    public UISprite _ResultBallon;

    public Color[] _ResultColor;

    private string[] resultadvice = new string[] { "GameResult1", "GameResult2", "GameResult3", "GameResult4", "GameResult5" };

    public TimeAttackController timeAttackController;

    public TimeAttackNumberCalculationController timeattacknumberCalculationController;

    public UILabel resultadviceLabel;

    public bool _NumberCalculation;

    public void ShowResult(int answerCount, int missCount, bool softMode)
    {
        gameObject.SetActive(true);

        ArrangePracticeDataManager.instance.StopBGM();
        GM.Sound.PlaySE(SE.Channel.GAME_FINISH, true);
        string countname = GM.DBM.CheckLanguageData("Count");
        timeLabel.text = answerCount.ToString() + countname;


        int answerResult = 0;

        answerResult = CheckAnswerCountResult(answerCount, missCount);

        // The rank is used as is in the sprite name and minus one as an array index, so
        // _ResultColor needs at least five entries.
        _ResultTeacher.spriteName = "Teacher" + answerResult;

        _ResultBallon.color = _ResultColor[answerResult - 1];

        resultadviceLabel.GetComponentInChildren<UILocalize>().Localize(resultadvice[answerResult - 1]);
        resultLabel.text = missCount.ToString() + countname;
        SendGameResult(answerCount, softMode);
    }

    void SendGameResult(int answerCount,bool softmode)
    {
        // Four cases: number calculation uses 503/703 when soft and 504/704 when hard; otherwise
        // 501/701 when soft and 502/702 when hard.
        var score = 701;
        var gamemode = 501;
        var scoretype = 1;
        if (_NumberCalculation) {
            if (softmode) {
                gamemode = 503;
                score = 703;
            }
            else {
                gamemode = 504;
                score = 704;
            }
        }
        else {
            if (softmode)
            {
                gamemode = 501;
                score = 701;
            }
            else
            {
                gamemode = 502;
                score = 702;
            }
        }
        
        // The answer count is passed to the entity as a string. The entry is then prepared on
        // player 0, handed to the network layer and uploaded, in that order.
        var newEntity = new GBEntities.GBResultEntity(0, GM.DBM.CurrentPlayer.dranetecId, score, scoretype, gamemode.ToString(), answerCount.ToString(), "0",string.Empty, "0", "0", "0", string.Empty, 0, 100); 

        GM.GJ.GetPlayer(0).PrepareRusult(newEntity);
        GM.NM.GameNet.PrepareResult(GM.GJ.GetPlayer(0));

        GM.NM.GameNet.UploadResult();
    }

    /// <summary>
	/// プレイヤー情報を作成する(このゲームの型にはつらないのでダミーをつくる)
	/// </summary>
	public void CreateEntry()
    {
        //プレイヤーリストが作成
        if (GM.GJ.PlayersList.Count >= 1)
        {
            // If any player already exists, nothing is built.
            Log.i("player not create");
            return;
        }

        //プレイヤー配置用の参加しているプレイヤーの分のプレイヤーを作成する。
        List<GBPlayer> playerList = new List<GBPlayer>();
        PlayerEntity entity = new PlayerEntity(string.Empty, string.Empty, string.Empty);
        if (GM.DBM.Logined)
        {
             // When logged in, the first registered player's id, name and image are used;
             // otherwise the empty entity falls through to the placeholders below.
             entity = GM.DBM.UserEntity.Players.First();
        }

        string dranetecId = entity.dranetecId;
        string nickname = entity.nickname;
        string imagePass = entity.imagePass;
        //データのない場合はダミーのデータにする。
        PlayerEntity madeEntity = new PlayerEntity(dranetecId, nickname, imagePass);
        // With no logged-in player the dranetecId is empty, so a placeholder id "0" and name are used.
        if (dranetecId.Equals(string.Empty))
        {
            madeEntity.dranetecId = "0";
            madeEntity.nickname = "Myname";
            madeEntity.imagePass = imagePass;
        }
         
        var player = new GBPlayer(madeEntity);
        playerList.Add(player);
        // ReadyPlayers gets a list holding exactly this one player.
        GM.GJ.ReadyPlayers(playerList);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The menu listens to exitEvent (back to the menu); without a listener nothing happens, not
    /// even the sound or quitting.
    /// </summary>
    public void ExitButtonClicked()
    {
        if (exitEvent != null)
        {
            ArrangePracticeDataManager.instance.PlaySE(SE.CoinGameChannel.Exit);
            exitEvent();
            GM.GJ.QuitGame();
        }
    }

    public void RestartArrangeTimeAttack()
    {
        timeAttackController.StartGame();
    }

    public void RestartTotalTimeAttack()
    {
        timeattacknumberCalculationController.StartGame();
    }

    int CheckAnswerCountResult(int answerCount, int missCount)
    {
        // 20 or more answers rank 1, 15 to 19 rank 2, 12 to 14 rank 3, 8 to 11 rank 4, and fewer
        // than 8 rank 5. Ranks 4 and 5 are lifted to 3 when there were at most two misses, so 9
        // answers with 1 miss rank 3 and 9 answers with 4 misses rank 4.
        int[] answerArray = { 20, 15, 12, 8, 0 };
        var answerresult = 5;

        if (answerArray[0] <= answerCount)
        {
            answerresult = 1;
        }
        else if (answerArray[0] > answerCount && answerArray[1] <= answerCount)
        {
            answerresult = 2;
        }
        else if (answerArray[1] > answerCount && answerArray[2] <= answerCount)
        {
            answerresult = 3;
        }
        else if (answerArray[2] > answerCount && answerArray[3] <= answerCount)
        {
            answerresult = 4;
        }
        if (4 <= answerresult && missCount <= 2)
        {
            answerresult = 3;
        }
        return answerresult;
    }
}
