/// <summary>
/// Where a dart landed: single, double, triple, either bull, out or none.
/// </summary>
public enum AreaType
{
    Single,
    Double,
    Triple,
    Out,
    SingleBull,
    DoubleBull,
    None,
}
