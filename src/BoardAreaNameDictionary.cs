/*
 * Maps the string keys reported for each hit to BoardAreaName values and also exposes the keys as
 * an indexed list. The static constructor fills the table once, on first use of the class. It then
 * copies the keys into sKeyArray before adding one extra alias key. As a result, GetKey and Count
 * cover 84 keys while GetBoardAreaName resolves 85. Callers that walk GetKey from 0 to Count - 1
 * therefore see each listed key once and never the alias.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BoardAreaNameDictionary
{
	/// <summary>
	/// Lookup from hit key to area; it also holds the alias added in the static constructor.
	/// </summary>
	private static Dictionary<string, BoardAreaName> sDictionary;
	/// <summary>
	/// The keys as they stood before the alias was added, in the order Dictionary.Keys enumerated
	/// them.
	/// </summary>
	private static String[] sKeyArray;

	static BoardAreaNameDictionary ()
	{
		// A duplicate key would make Add throw inside the static constructor, which leaves the
		// type unusable for the rest of the run.
		if (sDictionary == null) {
			InitDictionary ();
			sKeyArray = new string[sDictionary.Keys.Count];
			sDictionary.Keys.CopyTo (sKeyArray, 0);
			// The board's second single-bull key is looked up too, but is no area of its own.
			sDictionary.Add ("8.1@", BoardAreaName.Single_Bull);
		}
	}
	/// <summary>
	/// Throws KeyNotFoundException for any key that is neither added in InitDictionary nor the
	/// alias.
	/// </summary>
	public static BoardAreaName GetBoardAreaName (string key)
	{
		return sDictionary [key];
	}
	/// <summary>
	/// index must be in 0 through Count - 1 (0 to 83); any other value throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static string GetKey (int index)
	{
		return sKeyArray [index];
	}
	/// <summary>
	/// Length of the snapshot, 84: four keys for each of the twenty numbers, plus two bulls, OUT
	/// and MISS; the alias is not counted.
	/// </summary>
	public static int Count {
		get {
			return sKeyArray.Length;
		}
	}

	/// <summary>
	/// Each number from one to twenty gets two single entries, one double and one triple, followed
	/// by the two bull entries and the OUT and MISS entries.
	/// </summary>
	private static void InitDictionary ()
	{
		sDictionary = new Dictionary<string, BoardAreaName> ();
		sDictionary.Add ("2.3@", BoardAreaName.SingleOne_1);
		sDictionary.Add ("2.5@", BoardAreaName.SingleOne_2);
		sDictionary.Add ("2.6@", BoardAreaName.DoubleOne);
		sDictionary.Add ("2.4@", BoardAreaName.TripleOne);

		sDictionary.Add ("9.1@", BoardAreaName.SingleTwo_1);
		sDictionary.Add ("9.2@", BoardAreaName.SingleTwo_2);
		sDictionary.Add ("8.2@", BoardAreaName.DoubleTwo);
		sDictionary.Add ("9.0@", BoardAreaName.TripleTwo);

		sDictionary.Add ("7.1@", BoardAreaName.SingleThree_1);
		sDictionary.Add ("7.2@", BoardAreaName.SingleThree_2);
		sDictionary.Add ("8.4@", BoardAreaName.DoubleThree);
		sDictionary.Add ("7.0@", BoardAreaName.TripleThree);

		sDictionary.Add ("0.1@", BoardAreaName.SingleFour_1);
		sDictionary.Add ("0.5@", BoardAreaName.SingleFour_2);
		sDictionary.Add ("0.6@", BoardAreaName.DoubleFour);
		sDictionary.Add ("0.3@", BoardAreaName.TripleFour);

		sDictionary.Add ("5.1@", BoardAreaName.SingleFive_1);
		sDictionary.Add ("5.4@", BoardAreaName.SingleFive_2);
		sDictionary.Add ("4.6@", BoardAreaName.DoubleFive);
		sDictionary.Add ("5.2@", BoardAreaName.TripleFive);

		sDictionary.Add ("1.0@", BoardAreaName.SingleSix_1);
		sDictionary.Add ("1.3@", BoardAreaName.SingleSix_2);
		sDictionary.Add ("4.4@", BoardAreaName.DoubleSix);
		sDictionary.Add ("1.1@", BoardAreaName.TripleSix);

		sDictionary.Add ("11.1@", BoardAreaName.SingleSeven_1);
		sDictionary.Add ("11.4@", BoardAreaName.SingleSeven_2);
		sDictionary.Add ("8.6@", BoardAreaName.DoubleSeven);
		sDictionary.Add ("11.2@", BoardAreaName.TripleSeven);

		sDictionary.Add ("6.2@", BoardAreaName.SingleEight_1);
		sDictionary.Add ("6.5@", BoardAreaName.SingleEight_2);
		sDictionary.Add ("6.6@", BoardAreaName.DoubleEight);
		sDictionary.Add ("6.4@", BoardAreaName.TripleEight);

		sDictionary.Add ("9.3@", BoardAreaName.SingleNine_1);
		sDictionary.Add ("9.5@", BoardAreaName.SingleNine_2);
		sDictionary.Add ("9.6@", BoardAreaName.DoubleNine);
		sDictionary.Add ("9.4@", BoardAreaName.TripleNine);

		sDictionary.Add ("2.0@", BoardAreaName.SingleTen_1);
		sDictionary.Add ("2.2@", BoardAreaName.SingleTen_2);
		sDictionary.Add ("4.3@", BoardAreaName.DoubleTen);
		sDictionary.Add ("2.1@", BoardAreaName.TripleTen);

		sDictionary.Add ("7.3@", BoardAreaName.SingleEleven_1);
		sDictionary.Add ("7.5@", BoardAreaName.SingleEleven_2);
		sDictionary.Add ("7.6@", BoardAreaName.DoubleEleven);
		sDictionary.Add ("7.4@", BoardAreaName.TripleEleven);

		sDictionary.Add ("5.0@", BoardAreaName.SingleTwelve_1);
		sDictionary.Add ("5.5@", BoardAreaName.SingleTwelve_2);
		sDictionary.Add ("5.6@", BoardAreaName.DoubleTwelve);
		sDictionary.Add ("5.3@", BoardAreaName.TripleTwelve);

		sDictionary.Add ("0.0@", BoardAreaName.SingleThirteen_1);
		sDictionary.Add ("0.4@", BoardAreaName.SingleThirteen_2);
		sDictionary.Add ("4.5@", BoardAreaName.DoubleThirteen);
		sDictionary.Add ("0.2@", BoardAreaName.TripleThirteen);

		sDictionary.Add ("10.3@", BoardAreaName.SingleFourteen_1);
		sDictionary.Add ("10.5@", BoardAreaName.SingleFourteen_2);
		sDictionary.Add ("10.6@", BoardAreaName.DoubleFourteen);
		sDictionary.Add ("10.4@", BoardAreaName.TripleFourteen);

		sDictionary.Add ("3.0@", BoardAreaName.SingleFifteen_1);
		sDictionary.Add ("3.2@", BoardAreaName.SingleFifteen_2);
		sDictionary.Add ("4.2@", BoardAreaName.DoubleFifteen);
		sDictionary.Add ("3.1@", BoardAreaName.TripleFifteen);

		sDictionary.Add ("11.0@", BoardAreaName.SingleSixteen_1);
		sDictionary.Add ("11.5@", BoardAreaName.SingleSixteen_2);
		sDictionary.Add ("11.6@", BoardAreaName.DoubleSixteen);
		sDictionary.Add ("11.3@", BoardAreaName.TripleSixteen);

		sDictionary.Add ("10.1@", BoardAreaName.SingleSeventeen_1);
		sDictionary.Add ("10.2@", BoardAreaName.SingleSeventeen_2);
		sDictionary.Add ("8.3@", BoardAreaName.DoubleSeventeen);
		sDictionary.Add ("10.0@", BoardAreaName.TripleSeventeen);

		sDictionary.Add ("1.2@", BoardAreaName.SingleEighteen_1);
		sDictionary.Add ("1.5@", BoardAreaName.SingleEighteen_2);
		sDictionary.Add ("1.6@", BoardAreaName.DoubleEighteen);
		sDictionary.Add ("1.4@", BoardAreaName.TripleEighteen);

		sDictionary.Add ("6.1@", BoardAreaName.SingleNineteen_1);
		sDictionary.Add ("6.3@", BoardAreaName.SingleNineteen_2);
		sDictionary.Add ("8.5@", BoardAreaName.DoubleNineteen);
		sDictionary.Add ("6.0@", BoardAreaName.TripleNineteen);

		sDictionary.Add ("3.3@", BoardAreaName.SingleTwenty_1);
		sDictionary.Add ("3.5@", BoardAreaName.SingleTwenty_2);
		sDictionary.Add ("3.6@", BoardAreaName.DoubleTwenty);
		sDictionary.Add ("3.4@", BoardAreaName.TripleTwenty);

		// Single_Bull also resolves from the alias that is added after the snapshot.
		sDictionary.Add ("8.0@", BoardAreaName.Single_Bull);
		sDictionary.Add ("4.0@", BoardAreaName.Double_Bull);

		sDictionary.Add ("OUT@", BoardAreaName.Out);
		sDictionary.Add ("MISS@", BoardAreaName.Miss);
	}
}
