/*
 * Clear thresholds for this IOnirenGameState: at least three correct for singles and at least two
 * for doubles and triples. A correctCount of 1 is a Miss for every kind.
 */
using UnityEngine;

public class OnirenGekiOniState : IOnirenGameState
{
	public Oniren.TotalResult CalcSingleResult (int correctCount)
	{
		if (correctCount >= 3) {
			return Oniren.TotalResult.Clear;
		}
		return Oniren.TotalResult.Miss;
	}

	public Oniren.TotalResult CalcDoubleResult (int correctCount)
	{
		if (correctCount >= 2) {
			{
				return Oniren.TotalResult.Clear;
			}
		}
		return Oniren.TotalResult.Miss;
	}

	public Oniren.TotalResult CalcTripleResult (int correctCount)
	{
		if (correctCount >= 2) {
			{
				return Oniren.TotalResult.Clear;
			}
		}
		return Oniren.TotalResult.Miss;
	}
}
