/*
 * Result screen for the animal battle games. Init hides the panel and sets the animal background
 * from the "animal_id" setting. Refresh lights the LEDs, picks a background by player count and
 * sets the title and the win or lose banner. It then builds the portraits and one score row per
 * player. The banner reads _AnimalResult from the cricket controller when the game name matches
 * the localized "AnimalButtleCricket" text, and from the zero-one controller otherwise, showing
 * you_lose when that flag is true.
 */
using DRAVOVIA.Game.UI.Animal;
using UnityEngine;
using DRAVOVIA.Game.AnimalCR;
using DRAVOVIA.Game.AnimalZeroOne;
namespace DRAVOVIA.Game.UI
{
    public class Panel_AnimalGame_Result : BaseGameResultboard
    {
        public UITexture _AnimalBG;
        public UISprite _PlayerResult;

        void Start()
        {

        }

        public override void Init()
        {
            // Hidden first, so the texture is set while the panel is inactive.
            NGUITools.SetActive(this.gameObject, false);
            int granid = TeldaDor.GM.GJ.GetConfigur<int>("animal_id", null);
            Texture[] animalTextures = Resources.LoadAll<Texture>("Textures/GameSelect/AnimalButtle");
            // animal_id is 1-based, so id 1 uses the first loaded texture.
            _AnimalBG.mainTexture = animalTextures[granid - 1];
        }

        public override void Refresh()
        {
            TeldaDor.GM.LEDController.RainbowColorChange();
            //背景の設定
            int count = TeldaDor.GM.GJ.PlayerCount;
            // There is one background per player count; for example, two players use _Bgs[1].
            _Bg.mainTexture = _Bgs[count - 1];
            //タイトルの設定
            _Title.text = TeldaDor.GM.DBM.gameInfo.gameName;
            // Starts as a win and becomes a loss only when the controller's _AnimalResult is true.
            _PlayerResult.spriteName = "you_win";
            if (TeldaDor.GM.DBM.gameInfo.gameName.Equals(TeldaDor.GM.DBM.CheckLanguageData("AnimalButtleCricket")))
            {
                if (TeldaDor.GM.GJ.GameCtl.GetComponent<AnimalCRGameController>()._AnimalResult.Equals(true))
                {
                    _PlayerResult.spriteName = "you_lose";
                }
            }
            else
            {
                // Any game name other than the cricket one reads the zero-one controller.
                if (TeldaDor.GM.GJ.GameCtl.GetComponent<AnimalZeroOne_GameController>()._AnimalResult.Equals(true))
                {
                    _PlayerResult.spriteName = "you_lose";
                }
            }
            // Resizes the sprite to its native size after the sprite name changes.
            _PlayerResult.MakePixelPerfect();


            // Match mode uses the two-sided layout for players 1 and 2, whatever the count.
            if (TeldaDor.GM.GJ.IsMatchMod)
            {
                UpdateScoreGrid(_Width_Double_Score);
                UpdatePlayerGrid(_Width_Double_Player);
                CreateMatchModePlayers();
            }
            else
            {
                switch (count)
                {
                    case 1: UpdateScoreGrid(_Width_Single_Score); UpdatePlayerGrid(_Width_Single_Player); CreateSinglePlayer(); break;
                    case 2: UpdateScoreGrid(_Width_Double_Score); UpdatePlayerGrid(_Width_Double_Player); CreateDoublePlayer(); break;
                    case 3: UpdateScoreGrid(_Width_Three_Score); UpdatePlayerGrid(_Width_Three_Player); CreateMorePlayer(); break;
                    // Four or more players share the four-wide layout.
                    default: UpdateScoreGrid(_Width_Four_Score); UpdatePlayerGrid(_Width_Four_Player); CreateMorePlayer(); break;
                }
            }

            // Rows are added in player order from 1 to count. AnimalZeroOneResultScoreItem works
            // out its player from its grid position, so this order matters.
            for (int index = 1; index <= count; index++)
            {
                BaseGameResultScoreItem _Container1 = NGUITools.AddChild(_Score_Grid.gameObject, _Pre_ScoreContainer).GetComponent<BaseGameResultScoreItem>();
                _Container1.Init(TeldaDor.GM.GJ.GetPlayer(index));
            }
            /*設定を上書きして更新 */
            _Score_Grid.repositionNow = true;
            // Both grids are told to lay out the children just added.
            _Playr_Grid.repositionNow = true;
        }

        private void CreateSinglePlayer()
        {
            AnimalGameResultItem player = NGUITools.AddChild(_Playr_Grid.gameObject, _Pre_Player_Single).GetComponent<AnimalGameResultItem>();
            // A single player gets the left-side flag true.
            player.Init(TeldaDor.GM.GJ.GetPlayer(1), true);
        }
        private void CreateMatchModePlayers()
        {
            AnimalGameResultItem leftPlayer = NGUITools.AddChild(_Playr_Grid.gameObject, _Pre_Player_Double_Left).GetComponent<AnimalGameResultItem>();
            leftPlayer.Init(TeldaDor.GM.GJ.GetPlayer(1), true);

            AnimalGameResultItem rightPlayer = NGUITools.AddChild(_Playr_Grid.gameObject, _Pre_Player_Double_Right).GetComponent<AnimalGameResultItem>();
            rightPlayer.Init(TeldaDor.GM.GJ.GetPlayer(2), false);
        }

        private void CreateDoublePlayer()
        {
            AnimalGameResultItem leftPlayer = NGUITools.AddChild(_Playr_Grid.gameObject, _Pre_Player_Double_Left).GetComponent<AnimalGameResultItem>();
            leftPlayer.Init(TeldaDor.GM.GJ.GetPlayer(1), true);

            AnimalGameResultItem rightPlayer = NGUITools.AddChild(_Playr_Grid.gameObject, _Pre_Player_Double_Right).GetComponent<AnimalGameResultItem>();
            // Same left and right setup as match mode.
            rightPlayer.Init(TeldaDor.GM.GJ.GetPlayer(2), false);
        }

        private void CreateMorePlayer()
        {
            int PlayerCount = TeldaDor.GM.GJ.PlayerCount;
            for (int index = 1; index <= PlayerCount; index++)
            {
                AnimalGameResultItem player = NGUITools.AddChild(_Playr_Grid.gameObject, _Pre_Player_3More).GetComponent<AnimalGameResultItem>();
                // Three or more players all use the same prefab with the flag false.
                player.Init(TeldaDor.GM.GJ.GetPlayer(index), false);
            }
        }
    }
}
