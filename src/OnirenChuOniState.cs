/*
 * Clear thresholds for this IOnirenGameState: at least two correct for singles and doubles and at
 * least one for triples; fewer return Miss.
 */
using UnityEngine;

public class OnirenChuOniState : IOnirenGameState
{
	public Oniren.TotalResult CalcSingleResult (int correctCount)
	{
		if (correctCount >= 2) {
			return Oniren.TotalResult.Clear;
		}
		return Oniren.TotalResult.Miss;
	}

	public Oniren.TotalResult CalcDoubleResult (int correctCount)
	{
		if (correctCount >= 2) {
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
