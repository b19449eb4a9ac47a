/*
 * Holds the HalfIt Target enum; values 0 to 19 follow the dartboard's clockwise number order from
 * twenty, followed by Bull, Free, Double and Triple.
 */
#region Enumerations

public class HalfIt
{
    #region Nested type: Target

    public enum Target
    {
        Twenty = 0,
        One,
        Eighteen,
        Four,
        Thirteen,
        Six,
        Ten,
        Fifteen,
        Two,
        Seventeen,
        Three,
        Nineteen,
        Seven,
        Sixteen,
        Eight,
        Eleven,
        Fourteen,
        Nine,
        Twelve,
        Five,
        Bull,
        Free,
        Double,
        Triple
    }

    #endregion
}

#endregion Enumerations
