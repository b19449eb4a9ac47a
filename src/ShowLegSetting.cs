/*
 * Builds the leg sequence of a medley game. _Legs holds slot sprites, with "Base" marking an empty
 * slot; SetLegSprite fills the first empty slot, RemoveLegset empties a chosen one, and mSetCount
 * tracks how many are filled, up to _LegCount. Two masks follow that count. The local mask is
 * hidden only when exactly one leg is missing and it is the last slot, and the game-select panel's
 * player mask is hidden only once every leg is set. SetLegSetting then writes one config entry per
 * slot and stores the first slot's game as the current game info.
 */
using System;
using System.Collections.Generic;
using TeldaDor;
using DRAVOVIA.Main.UI;
using UnityEngine;

public class ShowLegSetting : MonoBehaviour
{
    public UISprite [] _Legs;
    /// <summary>
    /// Game type of the most recently matched slot; only a scratch value for SetLegSetting.
    /// </summary>
    private GameInfo.Game mGame;
    //legの数
    public int _LegCount;
    /// <summary>
    /// Number of filled slots, kept between 0 and _LegCount by the guards in SetLegSprite and
    /// RemoveLegset.
    /// </summary>
    private int mSetCount = 0;

    public UISprite mask;

    void Start()
    {
        ResetLegSetting();
    }

    //セッティングを初期化する
    public void ResetLegSetting()
    {
        for(int i = 0; i < _Legs.Length;i++)
        {
            _Legs[i].spriteName = "Base";
        }

        mSetCount = 0;
        CloseMask();
    }

    //レグの設定数が一致したらマスク解除
    public void MaskOpen()
    {
        Panel_GameSelect mPanel_GameSelect = GM.PM.GetPage<Panel_GameSelect>();
        mPanel_GameSelect._PlayerSelectMask.SetActive(false);
    }

    public void Maskclose()
    {
        Panel_GameSelect mPanel_GameSelect = GM.PM.GetPage<Panel_GameSelect>();
        mPanel_GameSelect._PlayerSelectMask.SetActive(true);
    }

    //Legのゲーム設定
    public void SetLegSprite(string setName)
    {
        if (mSetCount >= _LegCount)
        {
            return;
        }

        // The count is raised before the sprite is written, so the checks below see the state
        // after this pick.
        mSetCount++;
        GM.Sound.PlaySE(SE.Channel.TOP_PAGE_BUTTON, true);

        // Index of the first empty slot; it stays 0 if no slot is empty.
        int count = 0;
        for(int i = 0; i < _Legs.Length;i++)
        {
            if(_Legs[i].spriteName.Equals("Base"))
            {
                count = i;
                break;
            }
        }

        // Example with _LegCount 3: the second pick makes mSetCount 2 while slot 3 is still Base,
        // so the local mask hides. The third pick shows it again and hides the player-select mask.
        if(_Legs[_LegCount - 1].spriteName.Equals("Base") && mSetCount == _LegCount - 1)
        {
            OpenMask();
        }
        else
        {
            CloseMask();
        }


        if(mSetCount >= _LegCount)
            MaskOpen();
        else
            Maskclose();

        _Legs[count].spriteName = setName;
    }

    public void OpenMask()
    {
        mask.gameObject.SetActive(false);
    }
    public void CloseMask()
    {
        mask.gameObject.SetActive(true);
    }

    public void RemoveLegset(GameObject legName)
    {
        // The object name carries a 3-character prefix followed by a 1-based slot number, e.g.
        // "Leg2" gives slot index 1.
        string str = legName.name.Remove(0, 3);
        int count = int.Parse(str);

        if (mSetCount <= 0 || _Legs[count - 1].spriteName.Equals("Base"))
        {
            return;
        }

        mSetCount--;
        GM.Sound.PlaySE(SE.Channel.TOP_PAGE_BUTTON, true);

        bool b = true;
        // Checks that every slot before the last leg slot is filled. Together with removing the
        // last slot, this leaves exactly one missing leg there, which matches SetLegSprite's rule
        // for hiding the local mask.
        for (int i = 0; i < _LegCount - 1; i++)
        {
            if (_Legs[i].spriteName.Equals("Base"))
            {
                b = false;
                break;
            }
        }

        if(b && count == _LegCount)
        {
            OpenMask();
        }
        else
        {
            CloseMask();
        }
        // After any removal fewer than _LegCount legs remain, so the player-select mask is shown.
        Maskclose();

        _Legs[count - 1].spriteName = "Base";
    }

    public bool CheckLegCount()
    {
        if (mSetCount == _LegCount)
        {
            return true;
        }

        return false;
    }

    public void SetLegSetting()
    {
        // The total slot count, not _LegCount, prefixes the game name, e.g. 5 slots give "5"
        // followed by the localized LEG and Medley texts.
        int medleyCount = _Legs.Length;
        GameInfo game = new GameInfo();
        for (int i = 0; i < _Legs.Length; i++)
        {
            switch (_Legs[i].spriteName)
            {
                case "Choice":
                    // Choice only writes its config entry; game keeps its previous value.
                    GM.GJ.AddConfigur("medley_index" + (i + 1), "medley_type_CHOICE", false);
                    break;
                case "Cricket":
                    GM.GJ.AddConfigur("medley_index" + (i + 1), "medley_type_CR", false);
                    mGame = GameInfo.Game.STANDARD_CRICKET;
                    game = CreateGameInfo(medleyCount.ToString(),CommonConstants.SceneName.StandardCR, mGame);
                    break;
                case "501":
                    GM.GJ.AddConfigur("medley_index" + (i + 1), "medley_type_01_501", false);
                    mGame = GameInfo.Game.GAME_501;
                    game = CreateZeroOneGameInfo(medleyCount.ToString(), mGame);
                    break;
                case "701":
                    GM.GJ.AddConfigur("medley_index" + (i + 1), "medley_type_01_701", false);
                    mGame = GameInfo.Game.GAME_701;
                    game = CreateZeroOneGameInfo(medleyCount.ToString(), mGame);
                    break;
                case "901":
                    GM.GJ.AddConfigur("medley_index" + (i + 1), "medley_type_01_901", false);
                    mGame = GameInfo.Game.GAME_901;
                    game = CreateZeroOneGameInfo(medleyCount.ToString(), mGame);
                    break;
                case "1101":
                    GM.GJ.AddConfigur("medley_index" + (i + 1), "medley_type_01_1101", false);
                    mGame = GameInfo.Game.GAME_1101;
                    game = CreateZeroOneGameInfo(medleyCount.ToString(), mGame);
                    break;
                default:
                    
                    break;
            }


            // Only the first slot sets GM.DBM.gameInfo. If that slot is Choice or unrecognized, a
            // default GameInfo is stored.
            if (i == 0)
            {
                GM.DBM.gameInfo = game;
            }
        }
    }

    /// <summary>
    /// 種類をスタンダードクリケットにした場合の情報
    /// </summary>
    /// <returns>The game info.</returns>
    GameInfo CreateGameInfo(string gameName, CommonConstants.SceneName sceneName, GameInfo.Game game)
    {
        GameInfo mGameInfo = new GameInfo();
        string leg = GM.DBM.CheckLanguageData("LEG");
        string medley = GM.DBM.CheckLanguageData("Medley");
        mGameInfo.gameName = gameName + leg + " " + medley;
        mGameInfo.game = game;
        mGameInfo.hasMatchMode = true;
        mGameInfo.sceneName = sceneName;
        return mGameInfo;
    }

    /// <summary>
    /// Creates the zero one game info.ゼロワンゲームの情報
    /// </summary>
    /// <returns>The zero one game info.</returns>
    /// <param name="gameName">Game name.</param>
    /// <param name="game">Game.</param>
    GameInfo CreateZeroOneGameInfo(string gameName, GameInfo.Game game)
    {
        GameInfo mGameInfo = new GameInfo();
        string leg = GM.DBM.CheckLanguageData("LEG");
        string medley = GM.DBM.CheckLanguageData("Medley");
        mGameInfo.gameName = gameName + leg + " " + medley;
        mGameInfo.game = game;
        mGameInfo.hasMatchMode = true;
        mGameInfo.sceneName = CommonConstants.SceneName.ZeroOneGame;
        return mGameInfo;
    }
}
