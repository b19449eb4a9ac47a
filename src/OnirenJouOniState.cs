/*
 * Clear thresholds for this IOnirenGameState: at least two correct for singles and triples and one
 * for doubles. One correct double clears, but one correct triple does not.
 */
using UnityEngine;

public class OnirenJouOniState : IOnirenGameState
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
		if (correctCount >= 1) {
			return Oniren.TotalResult.Clear;
		}
		return Oniren.TotalResult.Miss;
	}

	public Oniren.TotalResult CalcTripleResult (int correctCount)
	{
		if (correctCount >= 2) {
			return Oniren.TotalResult.Clear;
		}
		return Oniren.TotalResult.Miss;
	}
}
