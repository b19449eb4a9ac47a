/*
 * Builds and updates the player board for the animal zero-one game. Init creates one
 * GamePlayerItem per player under _Grid, choosing the prefab and grid width by match mode or
 * player count. The two-sided layout turns one side into the animal opponent, renaming it and
 * swapping its default portraits for the texture of the configured "animal_id". Reset writes the
 * "ZeroOneScore" setting into every item and highlights player 1. Items are addressed by 1-based
 * player index and stored at index minus one.
 */
using DRAVOVIA.Game.UI.Animal;
using UnityEngine;

namespace DRAVOVIA.Game.UI.AnimalZeroOne
{
    public class Panel_AnimalZeroOne_PlayersBboard : BaseGamePlayerboard
    {
        private int mZeroOneScore;
        string[] mAnimalName_jp = new string[] {"チューキチ", "ウサンヌ", "ペンスケ", "ガルシア", "アシカル", "パンタ", "ゴリンス", "ゾーウィ", "キング" };
        string[] mAnimalName_ch = new string[] { "咪咪", "絲絲", "片片", "托托", "毛毛", "圓圓", "淘淘", "壯壯", "威威" };
        /// <summary>
        /// Entry animalId - 1 of this table is the key passed to CheckLanguageData, so animal ids
        /// run from 1 to 9.
        /// </summary>
        string[] mAnimalName_en = new string[] { "Mouse", "Rabbit", "Penguin", "Kangaroo", "Seal", "Panda", "Gorilla", "Elephant", "Lion" };

        public override void Reset()
        {
            mZeroOneScore = TeldaDor.GM.GJ.GetConfigur<int>("ZeroOneScore",null);
            // The 1-based loop matches Refresh, which subtracts one.
            for (int index = 1; index <= mPlayerItems.Count; index++)
            {
                Refresh(index, mZeroOneScore.ToString());
            }
            ActivePlayer(1);
        }

        public override void Init()
        {
            mPlayerItems = new System.Collections.Generic.List<GamePlayerItem>();
            // Match mode always uses the two-sided animal layout, whatever the player count.
            if (TeldaDor.GM.GJ.IsMatchMod)
            {
                UpdateGrid(_Width_Double);
                CreateAnimalDoublePlayer();
            }
            else
            {
                switch (TeldaDor.GM.GJ.PlayerCount)
                {
                    case 0: break;
                    case 1: UpdateGrid(_Width_Single); CreateSinglePlayer(); break;
                    case 2: UpdateGrid(_Width_Double); CreateAnimalDoublePlayer(); break;
                    case 3: UpdateGrid(_Width_Three); CreateMorePlayer(); break;
                    // Four or more players share the four-wide layout.
                    default: UpdateGrid(_Width_Four); CreateMorePlayer(); break;
                }
            }

            ActivePlayer(1);
            // Asks the grid to lay out the items just added.
            _Grid.GetComponent<UIGrid>().repositionNow = true;
        }

        public override void Refresh(int index, string info)
        {
            mPlayerItems[index - 1].SetInfo(info);
        }

        public override void ActivePlayer(int index)
        {
            foreach (var item in mPlayerItems)
            {
                // Every item is turned off first, so only the chosen one ends up highlighted.
                item.TurnPlayerState(false);
            }
            mPlayerItems[index - 1].TurnPlayerState(true);
        }


        private void CreateSinglePlayer()
        {
            GamePlayerItem go = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Single).GetComponent<GamePlayerItem>();
            go.Init(1, TeldaDor.GM.GJ.GetPlayer(1).PlayerEntiy, true);
            mPlayerItems.Add(go);
        }

        private void CreateMatchModePlayers()
        {
            GamePlayerItem go1 = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Left).GetComponent<GamePlayerItem>();
            // Only the left item is given true in its Init call.
            go1.Init(1, TeldaDor.GM.GJ.GetPlayer(1).PlayerEntiy, true);

            GamePlayerItem go2 = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Right).GetComponent<GamePlayerItem>();
            go2.Init(2, TeldaDor.GM.GJ.GetPlayer(2).PlayerEntiy, false);

            mPlayerItems.Add(go1);
            mPlayerItems.Add(go2);
        }

        private void CreateAnimalDoublePlayer()
        {
            // animal_id is 1-based; for example, id 3 picks animalTextures[2] and the name built
            // from mAnimalName_en[2].
            int granid = TeldaDor.GM.GJ.GetConfigur<int>("animal_id", null);
            string animalName = CreateAnimalName(granid);
            //ResourcesでAnimalButtleの画像を取得
            Texture2D[] animalTextures = Resources.LoadAll<Texture2D>("Sprite/AnimalButtle");

            GamePlayerItem go1 = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Left).GetComponent<GamePlayerItem>();
            GamePlayerItem go2 = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_Double_Right).GetComponent<GamePlayerItem>();

            // Whichever player's dranetecId matches the animal id is treated as the animal; when
            // neither matches, player 2 is.
            if (TeldaDor.GM.GJ.GetPlayer(1).PlayerEntiy.dranetecId == granid.ToString())
            {
                // The entity is changed before the Init calls below, so the item is built with the
                // animal's name and a cleared image path.
                TeldaDor.GM.GJ.GetPlayer(1).PlayerEntiy.imagePass = string.Empty;
                TeldaDor.GM.GJ.GetPlayer(1).PlayerEntiy.nickname = animalName;
                // Every default portrait slot gets the same animal texture.
                for (int i = 0; i < go1._DefaultPortraits.Length; i++)
                {
                    go1._DefaultPortraits[i] = animalTextures[granid - 1];
                }
            }
            else
            {
                TeldaDor.GM.GJ.GetPlayer(2).PlayerEntiy.imagePass = string.Empty;
                TeldaDor.GM.GJ.GetPlayer(2).PlayerEntiy.nickname = animalName;
                for (int i = 0; i < go2._DefaultPortraits.Length; i++)
                {
                    go2._DefaultPortraits[i] = animalTextures[granid - 1];
                }
            }

            // Player 1 is initialized as the left side with true, and player 2 as the right side
            // with false.
            go1.Init(1, TeldaDor.GM.GJ.GetPlayer(1).PlayerEntiy, true);
            go2.Init(2, TeldaDor.GM.GJ.GetPlayer(2).PlayerEntiy, false);

            mPlayerItems.Add(go1);
            mPlayerItems.Add(go2);
        }

        private void CreateMorePlayer()
        {
            int PlayerCount = TeldaDor.GM.GJ.PlayerCount;
            for (int index = 1; index <= PlayerCount; index++)
            {
                GamePlayerItem go1 = NGUITools.AddChild(_Grid.gameObject, _Pre_Player_3More).GetComponent<GamePlayerItem>();
                // Items for three or more players all pass false.
                go1.Init(index, TeldaDor.GM.GJ.GetPlayer(index).PlayerEntiy, false);
                mPlayerItems.Add(go1);
            }
        }
        private string CreateAnimalName(int animalId)
        {
            string animalName = string.Empty;
            // The English name is the lookup key for CheckLanguageData, and the result becomes the
            // nickname.
            animalName = TeldaDor.GM.DBM.CheckLanguageData(mAnimalName_en[animalId - 1]);
            return animalName;
        }
    }
}
