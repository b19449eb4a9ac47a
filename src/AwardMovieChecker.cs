/*
 * Turns the area keys hit in a turn into the ID of an award movie, or an empty string when no
 * award applies. CheckAward runs the pattern tests in a fixed order and returns the first match,
 * so an earlier test shadows any later one that the same throws would also pass. Tests on area
 * kind go through BoardAreaNameDictionary, and tests on name text and points go through
 * GBB.ble_nm_dic and GBB.ble_pnt_dic. The white horse test runs only in the four cricket game
 * modes and also needs a flag on UIManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TeldaDor;

public static class AwardMovieChecker
{
	/// <summary>
	/// 指定された Board の状態から演出の ID を返す
	/// </summary>
	public static string CheckAward (List<string> hitAreaKeyList)
	{
		// Fewer than three keys never yields an award; with more than three, every key still takes
		// part in each test below.
		if (hitAreaKeyList.Count < 3) {
			return string.Empty;
		}

		// Three inner bulls would also pass the hat trick test, so this test must come before it.
		if (CheckThreeInTheBlack (hitAreaKeyList)) {
			return "intheblack";
		}

		if (CheckHatTrick (hitAreaKeyList)) {
			return "HAT_TRICK";
		}

		// Three triple twenties would also pass the three-in-a-bed test, so TON80 is tested first.
		if (CheckTonEighty (hitAreaKeyList)) {
			return "TON80_data";
		}

		if (CheckThreeInABed (hitAreaKeyList)) {
			return "BED";
		}

		if (GM.DBM.gameInfo.game == GameInfo.Game.STANDARD_CRICKET ||
			GM.DBM.gameInfo.game == GameInfo.Game.CUT_THORAT ||
			GM.DBM.gameInfo.game == GameInfo.Game.HIDDEN_CRICKET ||
			GM.DBM.gameInfo.game == GameInfo.Game.HIDDEN_CUT_THORAT) {
				if (CheckWhiteHorse (hitAreaKeyList)) {
					return "white_horse";
				}
		}

		// The two ton ranges do not overlap; a total of 140 fails HIGHTON and yields LOWTON.
		if (CheckHighTon (hitAreaKeyList)) {
			return "HIGHTON";
		}

		if (CheckLowTon (hitAreaKeyList)) {
			return "LOWTON";
		}

		return string.Empty;
	}
	/// <summary>
	/// 3 in the black か
	/// </summary>
	private static bool CheckThreeInTheBlack (List<string> hitAreaKeyList)
	{
		foreach (var key in hitAreaKeyList) {
			var name = BoardAreaNameDictionary.GetBoardAreaName (key);
			if (name != BoardAreaName.Double_Bull) {//インナーブル以外のエリアが存在する場合はfalse
				return false;
			}
		}

		return true;
	}
	/// <summary>
	/// ハット・トリックか
	/// </summary>
	private static bool CheckHatTrick (List<string> hitAreaKeyList)
	{
		foreach (var key in hitAreaKeyList) {
			var name = BoardAreaNameDictionary.GetBoardAreaName (key);
			if (name != BoardAreaName.Double_Bull && name != BoardAreaName.Single_Bull) {//BULLが絡むエリアならOK それ以外ならfalse
				return false;
			}
		}

		return true;
	}
	/// <summary>
	/// TON80 か
	/// </summary>
	private static bool CheckTonEighty (List<string> hitAreaKeyList)
	{
		foreach (var key in hitAreaKeyList) {
			var name = BoardAreaNameDictionary.GetBoardAreaName (key);
			if (name != BoardAreaName.TripleTwenty) {//TripleTwenty以外のエリアが存在する場合はfalse
				return false;
			}
		}

		return true;
	}
	/// <summary>
	/// 3 in a Bed か
	/// </summary>
	private static bool CheckThreeInABed (List<string> hitAreaKeyList)
	{
		// The first throw's name is the reference every throw must match; names containing S
		// (which includes S-BULL), D-BULL and OUT all fail, so only identical names outside those
		// pass.
		var name = GBB.ble_nm_dic [hitAreaKeyList [0]];
		foreach (var key in hitAreaKeyList) {
			var hitName = GBB.ble_nm_dic [key];
			if (hitName.Contains ("S")) {
				return false;
			}
			if (hitName == "D-BULL") {
				return false;
			}
			if (hitName == "OUT") {
				return false;
			}
			if (name != hitName) {
				return false;
			}
			name = hitName;
		}
		return true;
	}
	/// <summary>
	/// High ton か
	/// </summary>
	private static bool CheckHighTon (List<string> hitAreaKeyList)
	{
		int totalScore = 0;
		foreach (var key in hitAreaKeyList) {
			var score = GBB.ble_pnt_dic [key];
			totalScore += score;
		}
		// Both bounds are inclusive: 151 and 179 qualify, 180 does not.
		if (totalScore >= 151 && totalScore <= 179) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Low ton か
	/// </summary>
	private static bool CheckLowTon (List<string> hitAreaKeyList)
	{
		int totalScore = 0;
		foreach (var key in hitAreaKeyList) {
			var score = GBB.ble_pnt_dic [key];
			totalScore += score;
		}
		// Inclusive range from 101 through 150; a total of 100 or less gets no ton award.
		if (totalScore >= 101 && totalScore <= 150) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// ホワイトホース（3 投すべて異なるトリプル）か
	/// ホワイトホースからはbullは除外
	/// </summary>
	/// <param name="hitAreaKeyList">Hit area key list.</param>
	private static bool CheckWhiteHorse (List<string> hitAreaKeyList)
	{
		// count tallies triples that differ from every earlier throw; n keeps the names in throw
		// order for those comparisons.
		var count = 0;
		string[] n = new string [3];
		var i = 0;

		// Without UIManager's WhiteHoseFlag set, no white horse is reported.
		if (!MonoSingleton<UIManager>.instance.WhiteHoseFlag)
			return false;

		foreach (var key in hitAreaKeyList) {
			n [i] = GBB.ble_nm_dic [key];
			// An OUT stops the scan, so throws after it are not counted.
			if (n [i] == "OUT") {
				break;
			}
			// Only names containing T count; the bull names S-BULL and D-BULL contain no T, which
			// keeps bulls out.
			if (n [i].Contains ("T")) {
				switch (i) {
				case 0:
					Log.i ("0投目" + n [0]);
					count++;
					break;
				case 1:
					if (n [1] != n [0]) {
						count++;
					}
					break;
				case 2:
					if (n [0] != n [2] && n [1] != n [2]) {
						count++;
					}
					break;
				}
			}
			i++;
		}
		// Three different triples give 3 and pass; a triple repeated on the second throw is not
		// counted, so two distinct triples plus that repeat give 2.
		if (count >= 3) {
			return true;
		}
		return false;
	}
}
