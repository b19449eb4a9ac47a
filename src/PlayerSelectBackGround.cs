/*
 * In Awake, picks the player-select background from the current game, loads it from Resources, and
 * sets it on the attached UITexture.
 */
using UnityEngine;

public class PlayerSelectBackGround : MonoBehaviour
{

	void Awake()
	{
		GameInfo info = TeldaDor.GM.DBM.gameInfo;
		switch ( info.game )
		{
		case GameInfo.Game.STANDARD_CRICKET:
			SetBackGroundTexture("Textures/PlayerSelect/bg_standard_cricket_select");
			break;
		case GameInfo.Game.COUNT_UP:
			SetBackGroundTexture("Textures/PlayerSelect/bg_count_up_select");
			break;
		case GameInfo.Game.CRICKET_COUNT_UP:
			SetBackGroundTexture("Textures/PlayerSelect/bg_cricket_count_up_select");
			break;
		case GameInfo.Game.HALF_IT:
			SetBackGroundTexture("Textures/PlayerSelect/bg_half_it_select");
			break;
		case GameInfo.Game.BEYOND_TOP:
			SetBackGroundTexture("Textures/PlayerSelect/bg_beyond_top_select");
			break;
		// Oniren reuses the standard cricket background.
		case GameInfo.Game.Oniren:
			SetBackGroundTexture("Textures/PlayerSelect/bg_standard_cricket_select");
			break;
		case GameInfo.Game.TWO_LINE_BATTLE:
			SetBackGroundTexture("Textures/PlayerSelect/bg_two_line_select");
			break;
		// Any game not listed above gets the zero-one background.
		default:
			SetBackGroundTexture("Textures/PlayerSelect/bg_zero_one_select");
			break;
		}
	}

	void SetBackGroundTexture( string path )
	{
		// Resources.Load returns null for a missing path, so the texture would be cleared.
		Texture texture = Resources.Load<Texture>(path);
		GetComponent<UITexture>().mainTexture = texture;
	}
}
