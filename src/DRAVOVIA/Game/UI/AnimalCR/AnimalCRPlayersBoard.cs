/*
 * Builds and updates the player panels for the animal game. Init picks a layout from match mode
 * and player count, and creates one GamePlayerItem per seat under the grid. In the two-seat animal
 * layout, one seat's entity is rewritten to carry the animal's localized name and portrait before
 * its item is initialized. Refresh and ActivePlayer address the items by 1-based player index.
 */
using System.Collections.Generic;
using static TeldaDor.GM;
using UnityEngine;

namespace DRAVOVIA.Game.UI.AnimalCR
{
	public class AnimalCRPlayersBoard : BaseGamePlayerboard
	{
		/// <summary>
		/// Parallel tables of nine names each. Entry k-1 belongs to animal id k.
		/// </summary>
		private string[] mAnimalName_jp = new string[]
		{
			"チューキチ",
			"ウサンヌ",
			"ペンスケ",
			"ガルシア",
			"アシカル",
			"パンタ",
			"ゴリンス",
			"ゾーウィ",
			"キング"
		};

		private string[] mAnimalName_ch = new string[]
		{
			"咪咪",
			"絲絲",
			"片片",
			"托托",
			"毛毛",
			"圓圓",
			"淘淘",
			"壯壯",
			"威威"
		};

		private string[] mAnimalName_en = new string[]
		{
			"Mouse",
			"Rabbit",
			"Penguin",
			"Kangaroo",
			"Seal",
			"Panda",
			"Gorilla",
			"Elephant",
			"Lion"
		};

		/// <summary>
		/// Writes "0" into every player item and makes player 1 active.
		/// </summary>
		public override void Reset()
		{
			for (int i = 1; i <= this.mPlayerItems.Count; i++)
			{
				this.Refresh(i, "0");
			}
			this.ActivePlayer(1);
		}

		public override void Init()
		{
			this.mPlayerItems = new List<GamePlayerItem>();
			// Match mode always uses the two-seat animal layout, whatever the player count.
			if (GJ.IsMatchMod)
			{
				this.UpdateGrid(this._Width_Double);
				this.CreateAnimalDoublePlayer();
			}
			else
			{
				switch (GJ.PlayerCount)
				{
				case 0:
					break;
				case 1:
					this.UpdateGrid(this._Width_Single);
					this.CreateSinglePlayer();
					break;
				case 2:
					this.UpdateGrid(this._Width_Double);
					this.CreateAnimalDoublePlayer();
					break;
				case 3:
					this.UpdateGrid(this._Width_Three);
					this.CreateMorePlayer();
					break;
				// Four or more players share the widest grid and the generic item prefab.
				default:
					this.UpdateGrid(this._Width_Four);
					this.CreateMorePlayer();
					break;
				}
			}
			this.ActivePlayer(1);
			this._Grid.GetComponent<UIGrid>().repositionNow = true;
		}

		public override void Refresh(int index, string info)
		{
			// Index is 1-based, so player 1 is mPlayerItems[0]. It must be between 1 and the
			// number of created items.
			this.mPlayerItems[index - 1].SetInfo(info);
		}

		public override void ActivePlayer(int index)
		{
			foreach (GamePlayerItem gamePlayerItem in this.mPlayerItems)
			{
				gamePlayerItem.TurnPlayerState(false);
			}
			this.mPlayerItems[index - 1].TurnPlayerState(true);
		}

		private void CreateSinglePlayer()
		{
			GamePlayerItem component = NGUITools.AddChild(this._Grid.gameObject, this._Pre_Player_Single).GetComponent<GamePlayerItem>();
			component.Init(1, GJ.GetPlayer(1).PlayerEntiy, true);
			this.mPlayerItems.Add(component);
		}

		private void CreateMatchModePlayers()
		{
			GamePlayerItem leftItem = NGUITools.AddChild(this._Grid.gameObject, this._Pre_Player_Double_Left).GetComponent<GamePlayerItem>();
			leftItem.Init(1, GJ.GetPlayer(1).PlayerEntiy, true);
			GamePlayerItem rightItem = NGUITools.AddChild(this._Grid.gameObject, this._Pre_Player_Double_Right).GetComponent<GamePlayerItem>();
			rightItem.Init(2, GJ.GetPlayer(2).PlayerEntiy, false);
			this.mPlayerItems.Add(leftItem);
			this.mPlayerItems.Add(rightItem);
		}

		/// <summary>
		/// The seat whose dranetecId equals the animal id becomes the animal. Any other value gives the
		/// animal seat 2.
		/// </summary>
		private void CreateAnimalDoublePlayer()
		{
			// The animal id read here drives both the name and the portrait. Id 1 maps to
			// portraits[0].
			int animalId = GJ.GetConfigur<int>("animal_id", null);
			string animalName = this.CreateAnimalName(animalId);
			Texture2D[] portraits = Resources.LoadAll<Texture2D>("Sprite/AnimalButtle");
			GamePlayerItem leftItem = NGUITools.AddChild(this._Grid.gameObject, this._Pre_Player_Double_Left).GetComponent<GamePlayerItem>();
			GamePlayerItem rightItem = NGUITools.AddChild(this._Grid.gameObject, this._Pre_Player_Double_Right).GetComponent<GamePlayerItem>();
			// Only player 1's id is compared. Every other outcome puts the animal in seat 2.
			if (GJ.GetPlayer(1).PlayerEntiy.dranetecId == animalId.ToString())
			{
				// The entity is changed before the Init calls below, so those calls receive the
				// animal name and the cleared image path.
				GJ.GetPlayer(1).PlayerEntiy.imagePass = string.Empty;
				GJ.GetPlayer(1).PlayerEntiy.nickname = animalName;
				for (int i = 0; i < leftItem._DefaultPortraits.Length; i++)
				{
					leftItem._DefaultPortraits[i] = portraits[animalId - 1];
				}
			}
			else
			{
				GJ.GetPlayer(2).PlayerEntiy.imagePass = string.Empty;
				GJ.GetPlayer(2).PlayerEntiy.nickname = animalName;
				for (int j = 0; j < rightItem._DefaultPortraits.Length; j++)
				{
					rightItem._DefaultPortraits[j] = portraits[animalId - 1];
				}
			}
			leftItem.Init(1, GJ.GetPlayer(1).PlayerEntiy, true);
			rightItem.Init(2, GJ.GetPlayer(2).PlayerEntiy, false);
			this.mPlayerItems.Add(leftItem);
			this.mPlayerItems.Add(rightItem);
		}

		private void CreateMorePlayer()
		{
			int playerCount = GJ.PlayerCount;
			for (int i = 1; i <= playerCount; i++)
			{
				GamePlayerItem component = NGUITools.AddChild(this._Grid.gameObject, this._Pre_Player_3More).GetComponent<GamePlayerItem>();
				component.Init(i, GJ.GetPlayer(i).PlayerEntiy, false);
				this.mPlayerItems.Add(component);
			}
		}

		private string CreateAnimalName(int animalId)
		{
			string text = string.Empty;
			// Reads the English entry for the 1-based id and passes it through
			// DBM.CheckLanguageData. An id outside 1 to 9 throws IndexOutOfRangeException.
			text = TeldaDor.GM.DBM.CheckLanguageData(this.mAnimalName_en[animalId - 1]);
			return text;
		}
	}
}
