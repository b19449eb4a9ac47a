/*
 * Reveals a player's three dart results one by one in a grid of sprites while an LED sequence
 * plays, then hides them again. PlayAnimation maps the player number to a sprite tint and an LED
 * colour code, then starts PlayAnimationCoroutine. That coroutine starts LEDAction alongside it,
 * and both wait 0.8 s between steps. Marks therefore appear at 0.8, 1.6 and 2.4 s, and at 3.2 s
 * the grid clears as the LED background is restored. ShowScore picks a sprite by result style, and
 * CheckColor tints it. Init must run first because it sets mGrid, which the other methods read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace DRAVOVIA.Game.StandardCR
{
	public class StandardCRCountAwardController :MonoBehaviour
	{
		/// <summary>
		/// Grid whose first three children are the mark slots, indexed 0 to 2 by ShowScore; it
		/// stays null until Init runs.
		/// </summary>
		UIGrid mGrid;

		public StandardCRCountAwardController ()
		{
		
		}

		public void Init()
		{
			mGrid = GetComponentInChildren<UIGrid>();
			HideAllChild();
		}


		/// <summary>
		/// count must hold at least three styles, one per dart. A player number outside 1 to 4 only
		/// hides the grid and starts nothing. For example, player 2 gets green sprites and LED code
		/// 4.
		/// </summary>
		public void PlayAnimation(int playerNumber,int []count)
		{
			HideAllChild();
			switch(playerNumber)
			{
			case 1:
				StartCoroutine(PlayAnimationCoroutine(StandardCricket.PlayerColor.Red,count[0],count[1],count[2],1));
				break;
			case 2:
				StartCoroutine(PlayAnimationCoroutine(StandardCricket.PlayerColor.Green,count[0],count[1],count[2],4));
				break;
			case 3:
				StartCoroutine(PlayAnimationCoroutine(StandardCricket.PlayerColor.Bule,count[0],count[1],count[2],5));
				break;
			case 4:
				StartCoroutine(PlayAnimationCoroutine(StandardCricket.PlayerColor.Yellow,count[0],count[1],count[2],3));
				break;
			}
		} 

		IEnumerator PlayAnimationCoroutine(StandardCricket.PlayerColor playerColor,int firstScoreStyle,int secondScoreStyle,int thirdScoreStyle,int AnimationColor )
		{
			StartCoroutine(LEDAction(AnimationColor));
			yield return new WaitForSeconds(0.8f);
			ShowScore(0,firstScoreStyle,playerColor);
			yield return new WaitForSeconds(0.8f);
			ShowScore(1,secondScoreStyle,playerColor);
			yield return new WaitForSeconds(0.8f);
			ShowScore(2,thirdScoreStyle,playerColor);
			yield return new WaitForSeconds(0.8f);
			HideAllChild();

		}


		IEnumerator LEDAction(int AnimationColor)
		{
			float delay = 0.8f;
			yield return new WaitForSeconds(delay);
			for(int i = 0;i < 3;i++)
			{
				// Runs once per dart, three times at 0.8 s spacing, to match the sprite reveals.
				TeldaDor.GM.LEDController.MarkCount(AnimationColor);
				yield return new WaitForSeconds(delay);
			}
			TeldaDor.GM.LEDController.LightUpBackGround(0,TeldaDor.GM.GJ.CurrentPlayerIndex);
		}


		void ShowScore(int index,int scoreStyle,StandardCricket.PlayerColor playerColor)
		{
			TeldaDor.GM.Sound.PlaySE(SE.Channel.CRICKET_MARK);
			GameObject result = mGrid.GetChild(index).gameObject;
			result.SetActive(true);
			UISprite sprite = result.GetComponent<UISprite>();
			// Styles 0 to 3 mean miss, single, double and triple. Any other value leaves the slot
			// visible with whatever sprite it already had.
			switch(scoreStyle)
			{
			case 1:
				ShowSingleScore(playerColor,sprite);
				break;
			case 2:
				ShowDoubleScore(playerColor,sprite);
				break;
			case 3:
				ShowTripleScore(playerColor,sprite);
				break;
			case 0:
				ShowMissScore(playerColor,sprite);
				break;
			}

		}

		void ShowSingleScore(StandardCricket.PlayerColor playerColor,UISprite sprite)
		{
			sprite.spriteName = "Cr_Single";
			CheckColor(playerColor,sprite);
		}

		void ShowDoubleScore(StandardCricket.PlayerColor playerColor,UISprite sprite)
		{
			sprite.spriteName = "Cr_Double";
			CheckColor(playerColor,sprite);
		}

		void ShowTripleScore(StandardCricket.PlayerColor playerColor,UISprite sprite)
		{
			sprite.spriteName = "Cr_Triple";
			CheckColor(playerColor,sprite);
		}

		void ShowMissScore(StandardCricket.PlayerColor playerColor,UISprite sprite)
		{
			// Blue gets the yellow miss sprite with no tint. Every other colour gets the green
			// miss sprite tinted by CheckColor. The check below then sets both Blue and Yellow to
			// white.
			if(playerColor == StandardCricket.PlayerColor.Bule)
			{
				sprite.spriteName = "standard_cricket_miss_yellow";
			}else
			{
				sprite.spriteName = "standard_cricket_miss_green";
				CheckColor(playerColor,sprite);
			}
			if(playerColor == StandardCricket.PlayerColor.Bule||playerColor == StandardCricket.PlayerColor.Yellow)
			{
				sprite.color = new Color(1,1,1);
			}
		}

		void CheckColor(StandardCricket.PlayerColor playerColor,UISprite sprite)
		{
			switch(playerColor)
			{
			case StandardCricket.PlayerColor.Red:
				SetRedColor(sprite);
				break;
			case StandardCricket.PlayerColor.Yellow:
				SetYellowColor(sprite);
				break;
			case StandardCricket.PlayerColor.Green:
				SetGreenColor(sprite);
				break;
			case StandardCricket.PlayerColor.Bule:
				SetBlueColor(sprite);
				break;
			}
		}

		void SetRedColor(UISprite sprite)
		{
			// Channels are written as 0–255 and divided into Unity's 0–1 range, so this gives (1,
			// 0.118, 0.118).
			sprite.color = new Color(255F/255F,30F/255F,30F/255F);
		}

		void SetGreenColor(UISprite sprite)
		{
			sprite.color = new Color(40F/255F,255F/255F,40F/255F);
		}

		void SetBlueColor(UISprite sprite)
		{
			sprite.color = new Color(0F/255F,140F/255F,255F/255F);
		}

		void SetYellowColor(UISprite sprite)
		{
			sprite.color = new Color(255F/255F,190F/255F,0F/255F);
		}

		void HideAllChild()
		{
			// Every child of the grid is hidden, not only the three slots ShowScore uses.
			List<Transform> child = mGrid.GetChildList();
			foreach(Transform item in child)
			{
				item.gameObject.SetActive(false);	
			}
		}
	}
}
