/*
 * Drives the BeyondTop UI with scripted calls. After a two-second wait it plays the great and
 * not-clear animations, sets the over count to 15 and plays a player-change animation. It then
 * runs three endless once-per-second loops: one removes a heart from players 1 to GBB.player_num
 * in turn, one posts a random round score with a rising round count, and one cycles the active
 * player.
 */
using UnityEngine;
using System.Collections;
using TeldaDor;

public class BeyondTopTest : MonoBehaviour
{
	// Use this for initialization
	IEnumerator Start()
	{
		yield return new WaitForSeconds(2);

		UIManager.beyondTopInstance.PlayGreatAnimation();
		UIManager.beyondTopInstance.PlayNotClearAnimation();

		int playerNumber = 1;
		// Started by name, so the string must match the coroutine's method name.
		StartCoroutine("ScoreCoroutine");
		StartCoroutine(PlayerCoroutine());
		UIManager.beyondTopInstance.SetOverCountLabel(15);
		MonoSingleton<UIManager>.instance.PlayPlayerChangeAnimation("hogehoge");
		while(true)
		{
			yield return new WaitForSeconds(1.0f);
			UIManager.beyondTopInstance.DecrementHeart(playerNumber);
			playerNumber++;
			if (playerNumber > GBB.player_num)
			{
				playerNumber = 1;
			}
		}
	}

	IEnumerator ScoreCoroutine()
	{
		int roundCount = 1;
		while (true)
		{
			yield return new WaitForSeconds(1f);
			// Integer Random.Range excludes the upper bound, so 0, 1 and 2 are equally likely, one
			// case each.
			int rand = Random.Range(0,3);
			switch(rand)
			{
				case 0:
					UIManager.beyondTopInstance.SetRoundScore(roundCount, BeyondTop.Score.Clear);
					break;
				case 1:
					UIManager.beyondTopInstance.SetRoundScore(roundCount, BeyondTop.Score.Miss);
					break;
				case 2:
					UIManager.beyondTopInstance.SetRoundScore(roundCount, BeyondTop.Score.None);
					Log.i("none");
					break;
			}
			roundCount++;
		}
	}

	IEnumerator PlayerCoroutine()
	{
		int playerNumber = 1;
		while (true)
		{
			yield return new WaitForSeconds(1f);
			
			UIManager.beyondTopInstance.ChangePlayer(playerNumber);
			playerNumber++;
			// Cycles 1, 2, 3, 4, 1 and so on, regardless of GBB.player_num.
			if (playerNumber > 4)
			{
				playerNumber = 1;
			}
		}
	}
}
