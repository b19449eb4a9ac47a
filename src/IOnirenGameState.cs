/// <summary>
/// Turns a correct-hit count into an Oniren result for single, double or triple.
/// </summary>
public interface IOnirenGameState
{
    Oniren.TotalResult CalcSingleResult( int correctCount);
    Oniren.TotalResult CalcDoubleResult( int correctCount);

    Oniren.TotalResult CalcTripleResult(int correctCount);

}
