/*
 * Clear thresholds for this IOnirenGameState: at least three correct for singles and at least one
 * for doubles and triples; fewer return Miss.
 */
using UnityEngine;

public class OnirenChoiOniState : IOnirenGameState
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
		if (correctCount >= 1) {
			return Oniren.TotalResult.Clear;
		}
		return Oniren.TotalResult.Miss;
	}

	public Oniren.TotalResult CalcTripleResult (int correctCount)
	{
		if (correctCount >= 1) {
			return Oniren.TotalResult.Clear;
		}
		return Oniren.TotalResult.Miss;
	}
}
