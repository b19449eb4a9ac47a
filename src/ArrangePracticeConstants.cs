using System.Collections.Generic;

/// <summary>
/// Fixed data of Arrange Practice: result texts, menu sprite and child names, the score of each
/// keypad target index (see ArrangePracticeDataManager.CreateTargetIndex) and the score tables.
/// The tables follow the checkout rules: soft mode has a fat bull (any bull 50) and master out
/// (finish on a double, a triple or the bull); hard mode has a separate bull (25 / 50) and double
/// out (finish on a double or the inner bull). "2THROW" tables hold the scores up to the two-dart
/// maximum that two darts cannot finish, "3THROW" tables those one dart cannot finish.
/// </summary>
public static class ArrangePracticeConstants
{
    public const string SUCCESS = "SUCCESS";
    public const string NICE_ARRANGE = "NICE ARRANGE";
    public const string BAD_ARRANGE = "BAD ARRANGE";

    public const string MENU_BUTTON_NORMAL_SPRITE_NAME = "btn_normal";
    public const string MENU_BUTTON_CLICKED_SPRITE_NAME = "btn_clicked";
    public const string MENU_BUTTON_LABEL_OBJECT_NAME = "Label";
    public const string MENU_BUTTON_DESCRIPTION_OBJECT_NAME = "Description";

    /// <summary>
    /// The option dialog's buttons in grid order: soft mode, hard mode, separate bull.
    /// </summary>
    public static readonly string[] GAME_OPTION_NAMES = { "SOFT DARTS MODE", "HARD DARTS MODE", "SEPARATE BULL" };
    public static readonly string[] GAME_OPTION_LOCALIZATION_KEY = { "SoftDartsMode", "HardDartsMode", "SeparateBull" };

    /// <summary>
    /// Score per target index: 4n-3 and 4n-2 single n, 4n-1 double, 4n triple; 81 and 82 the
    /// bulls (50; hard mode scores 81 as 25), 83 no throw, 84 out, 85 the bull of soft mode.
    /// </summary>
    public static readonly int[] NUMBER_CALCULATION_SCORE_TABLE = CreateScoreTable();

    public static readonly int[] QUESTION_TABLE_FATBULL_MASTEROUT = Scores(false, true, 3, true, 180);
    public static readonly int[] QUESTION_TABLE_SPARATEBULL_DOUBLEOUT = Scores(true, false, 3, true, 170);
    public static readonly int[] QUESTION_TABLE_SPARATEBULL_DOUBLEOUT_2THROW_NOTCLEAR_SCORE = Scores(true, false, 2, false, 110);
    public static readonly int[] QUESTION_TABLE_SPARATEBULL_DOUBLEOUT_3THROW_NOTCLEAR_SCORE = Scores(true, false, 1, false, 50);
    public static readonly int[] QUESTION_TABLE_SPARATEBULL_MASTEROUT_2THROW_NOTCLEAR_SCORE = Scores(true, true, 2, false, 120);
    public static readonly int[] QUESTION_TABLE_SPARATEBULL_MASTEROUT_3THROW_NOTCLEAR_SCORE = Scores(true, true, 1, false, 60);

    private static int[] CreateScoreTable()
    {
        int[] table = new int[86];
        for (int n = 1; n <= 20; n++)
        {
            table[4 * n - 3] = n;
            table[4 * n - 2] = n;
            table[4 * n - 1] = 2 * n;
            table[4 * n] = 3 * n;
        }
        table[81] = table[82] = table[85] = 50;
        return table;
    }

    /// <summary>
    /// The scores from 1 to max that can (finishable) or cannot be finished with at most the
    /// given number of darts.
    /// </summary>
    private static int[] Scores(bool separateBull, bool masterOut, int darts, bool finishable, int max)
    {
        List<int> any = new List<int>();
        HashSet<int> reach = new HashSet<int>();
        for (int n = 1; n <= 20; n++)
        {
            any.Add(n);
            any.Add(2 * n);
            any.Add(3 * n);
            reach.Add(2 * n);
            if (masterOut)
            {
                reach.Add(3 * n);
            }
        }
        any.Add(50);
        reach.Add(50);
        if (separateBull)
        {
            any.Add(25);
        }
        for (int d = 1; d < darts; d++)
        {
            List<int> more = new List<int>();
            foreach (int r in reach)
            {
                foreach (int a in any)
                {
                    more.Add(r + a);
                }
            }
            reach.UnionWith(more);
        }
        List<int> result = new List<int>();
        for (int s = 1; s <= max; s++)
        {
            if (reach.Contains(s) == finishable)
            {
                result.Add(s);
            }
        }
        return result.ToArray();
    }
}
