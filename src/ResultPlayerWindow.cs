/*
 * Fills one player card on a result screen. The card's position in the parent UIGrid is its index
 * into GBB.player_info and, plus one, its player number for GM.GJ.GetPlayer, so card order must
 * match player order. On the animal battle result scene with a nonzero user id it shows a
 * localized animal name and a win or lose animal picture. Otherwise it shows the player's name and
 * portrait. A rank badge comes from the finishing order in both cases.
 */
using LitJson;

using TeldaDor.NGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using TeldaDor;

public class ResultPlayerWindow : MonoBehaviour
{
    public Texture2D[] defautPlayerSpriteArray;
    public UILabel playerNameLabel;
    public UI2DSprite animalsprite;
    public UISprite rankSprite;
    public URLTexture player_Sprite;

    void Start()
    {
        var playerGrid = GetComponentInParent<UIGrid>();
        var index = playerGrid.GetIndex(transform);
        var playerInfo = GBB.player_info[index];
        
        SetRankLabel(playerInfo);
        var s1 = SceneManager.GetActiveScene().name;
        var s2 = CommonConstants.SceneName.AnimalButtleResult.ToString();
        var userID = playerInfo.user_id;
        // user_id 0 takes the normal portrait path even on the animal result scene.
        if (s1 == s2 && userID != 0)
        {
            // The localization array is indexed from zero while user ids start at 1: user_id 1
            // reads entry 0.
            GetComponentInChildren<UILocalize>().key = CommonConstants.ANIMAL_LOCALIZE_ARRAY[userID - 1].ToString();
            SetAnimalTexture(playerInfo);
        }
        else
        {
            var pEntity = GM.GJ.GetPlayer(index + 1).PlayerEntiy;
            SetNameLabel(pEntity);
            // An empty dranetecId shows the default picture at userID; otherwise label and
            // portrait come from the entity, using the shared default portrait when imagePass
            // contains default.png.
            if (pEntity.dranetecId.Equals(string.Empty))
            {
                player_Sprite.LoadPic(defautPlayerSpriteArray[userID]);
            }
            else
            {
                animalsprite.gameObject.SetActive(false);
                GetComponentInChildren<UILabel>().text = pEntity.nickname;
                if (pEntity.imagePass.Contains("default.png"))
                {
                    player_Sprite.LoadPic(GM.DBM.DefaultPortrait);
                }
                else
                {
                    player_Sprite.LoadPic(pEntity.imagePass,false);
                }
            }
            // Runs after either branch and loads a picture again: the entity's imagePass when
            // non-empty, else the default picture at userID.
            SetPlayerTexture(userID, index);
        }
    }

    /// <summary>
    /// アニマルマッチ用テクスチャ読み込み
    /// </summary>
    /// <param name="playerInfo"></param>
    private void SetAnimalTexture(Player_Info playerInfo)
    {

        var animalID = GBB.animal_id;
        var userResult = playerInfo.result_order;
        if (userResult == 1)
        {
            // Example: animal_id 3 and first place load Sprite/AnimalButtleResult/animal_3_win;
            // any other place loads animal_3_lose.
            Sprite win = Resources.Load<Sprite>("Sprite/AnimalButtleResult/animal_" + animalID + "_win");
            animalsprite.sprite2D = win;
        }
        else
        {
            Sprite lose = Resources.Load<Sprite>("Sprite/AnimalButtleResult/animal_" + animalID + "_lose");
            animalsprite.sprite2D = lose;
        }
    }
    /// <summary>
    /// プレイヤー情報にimagePassがある場合は、imagePassから画像を取得する
    /// ない場合は、デフォールト画像を出す。
    /// </summary>
    /// <param name="userId">デフォールト画像を判定ように、プレイヤー情報ない場合は、userIdパラメータが０になる</param>
    /// <param name="index"></param>
    private void SetPlayerTexture(int userId, int index)
    {
        var player = GM.GJ.GetPlayer(index + 1).PlayerEntiy;
        if (!string.IsNullOrEmpty(player.imagePass))
        {
            player_Sprite.LoadPic(player.imagePass,false);
        }
        else
        {
            player_Sprite.LoadPic(defautPlayerSpriteArray[userId]);
        }
    }

    private void SetNameLabel(PlayerEntity userInfo)
    {
        playerNameLabel.text = userInfo.nickname;
    }

    private void SetRankLabel(Player_Info playerInfo)
    {
        if (GBB.player_num == 1)
        {
            rankSprite.gameObject.SetActive(false);
            return;
        }
        switch (playerInfo.result_order)
        {
            case 1:
                rankSprite.spriteName = "win";
                break;
            case 2:
                rankSprite.spriteName = "second";
                break;
            case 3:
                rankSprite.spriteName = "third";
                break;
            case 4:
                rankSprite.spriteName = "fourth";
                break;
            // Orders outside 1 to 4 hide the badge; a single-player game hides it before reaching
            // this switch.
            default:
                rankSprite.gameObject.SetActive(false);
                break;
        }
        rankSprite.MakePixelPerfect();
    }
}
