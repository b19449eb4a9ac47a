// What the practice games' prefabs hold: Count Up, Cricket Count Up, Half It, the target challenges, Shoot
// Force, Beyond Top.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static TeldaDor.GameJudge;

public static partial class Prefabs
{
    static partial void DefinePractice()
    {
        // The GUI prefabs refer to the scene's game controller (their code reads the field, not the lookup).
        Add("CricketCountUpGUIController.mCricketCountUpGtl", InScene);
        Add("HalfItGUIController.mHalfItGtl", InScene);
        // The mark count award shows the turn's three marks in a grid.
        Add("CricketCountUpAwardController.CountAC", Made(Part.Of("CountAC", typeof(DRAVOVIA.Game.CricketCountUp.CricketCountUpCountAwardController),
            Part.Of(typeof(UIGrid), Part.Many(3, typeof(UISprite))))));
        // The rounds' boards: a label per round; a row of marks per round, a mark per area hit.
        foreach (string board in new[] { "Panel_CricketCountUpScoreBoard", "ShootForceScoreBoard", "BeyondTopScoreBoard", "Panel_BullChallenge_Scoreboard",
            "Panel_T20Challenge_Scoreboard", "Panel_ChoiceChallenge_Scoreboard", "Panel_HatChallenge_Scoreboard", "Panel_HorseChallenge_Scoreboard" })
        {
            Add(board + "._Lab_Rounds", Items(8));
        }
        Add("ShootForceScoreBoard._Lab_Scores", Items(8));
        Add("Panel_HalfItScoreBoard._Lab_Rounds", Items(9));
        Add("Panel_HalfItScoreBoard._Lab_Scores", Items(9));
        Add("StandardCRScoreBoardItem._Items", Rows(Number(20), Number(19), Number(18), Number(17), Number(16), Number(15),
            new[] { DartsAreaNames.Single_Bull, DartsAreaNames.Double_Bull }));
        // Shoot Force's board: the twenty numbers' targets (named Target_<number>).
        Add("ShootForceTargetBoard.mTargets", Named(Enumerable.Range(1, 20).Select(i => "Target_" + i).ToArray()));
        // Beyond Top's result shows the hearts left (a grid of six).
        Add("BeyondTopResultScoreItem.heartGrid", Made(Part.Of("heartGrid", typeof(UIGrid), Part.Many(6, typeof(UISprite)))));
        // The challenges' darts boards count the hits per area (the last row: any other area).
        Add("Panel_BullChallenge_Dartsboard._Items", Rows(DartsAreaNames.Double_Bull, DartsAreaNames.Single_Bull, DartsAreaNames.Miss));
        Add("Panel_T20Challenge_Dartsboard._Items", Rows(DartsAreaNames.TripleTwenty, DartsAreaNames.DoubleTwenty, DartsAreaNames.SingleTwenty_1,
            DartsAreaNames.Out, DartsAreaNames.Miss));
        Add("Panel_ChoiceChallenge_Dartsboard._Items", Rows(DartsAreaNames.TripleTwenty, DartsAreaNames.Miss));
        Add("Panel_HatChallenge_Dartsboard._Items", Rows(DartsAreaNames.BULL, DartsAreaNames.Double_Bull, DartsAreaNames.Single_Bull, DartsAreaNames.Miss));
        Add("Panel_HorseChallenge_Dartsboard._Items", Rows(DartsAreaNames.BULL, DartsAreaNames.TripleTwenty, DartsAreaNames.DoubleTwenty, DartsAreaNames.Miss));
        // A round's marks: a slot per dart of the turn; a mark for a hit on the target, another for any other area.
        Fill marks = Rows(DartsAreaNames.Double_Bull, DartsAreaNames.Single_Bull, DartsAreaNames.Miss);
        Add("TargetShootScoreBoardItem._Items", marks);
        Add("TargetShoot_ScoreBoardItem._Items", marks);
        // White horse rows: a mark for each cricket number's triple, another for a repeat or any other area.
        Add("TargetHorse_ScoreBoardItem._Items", Rows(DartsAreaNames.TripleTwenty, DartsAreaNames.TripleNineteen, DartsAreaNames.TripleEighteen,
            DartsAreaNames.TripleSeventeen, DartsAreaNames.TripleSixteen, DartsAreaNames.TripleFifteen, DartsAreaNames.Miss));
        Add("TargetHorse_ScoreBoardItem._Anchors", Items(3));
    }

    // The scene's object of the field's type (made before this prefab).
    static readonly Fill InScene = (owner, field) => UnityEngine.Object.FindObjectOfType(field.FieldType);

    // The four areas of a number: its two singles, its double and its triple.
    static DartsAreaNames[] Number(int n)
    {
        int first = 4 * (n - 1);
        return new[] { (DartsAreaNames)first, (DartsAreaNames)(first + 1), (DartsAreaNames)(first + 2), (DartsAreaNames)(first + 3) };
    }

    // Rows of a board's [Serializable] item class, one per value: the row's area(s) take the value, its
    // prefabs are marks (a mark per area, and one more for any other area), its labels and anchors are
    // children of the board.
    static Fill Rows(params object[] areas)
    {
        return (owner, field) =>
        {
            Type row = field.FieldType.GetElementType();
            Array rows = Array.CreateInstance(row, areas.Length);
            for (int i = 0; i < areas.Length; i++)
            {
                object r = Activator.CreateInstance(row, true);
                DartsAreaNames[] mine = areas[i] as DartsAreaNames[] ?? new[] { (DartsAreaNames)areas[i] };
                foreach (FieldInfo f in row.GetFields())
                {
                    Type t = f.FieldType;
                    if (t == typeof(DartsAreaNames))
                    {
                        f.SetValue(r, mine[0]);
                    }
                    else if (t == typeof(DartsAreaNames[]))
                    {
                        f.SetValue(r, mine);
                    }
                    else if (t == typeof(GameObject[]))
                    {
                        f.SetValue(r, Enumerable.Range(0, mine.Length + 1).Select(k => Part.Of(f.Name + k, typeof(UISprite)).MakePrefab()).ToArray());
                    }
                    else if (t == typeof(GameObject) && f.Name.StartsWith("_Pre_") || f.Name == "Clear" || f.Name == "Miss")
                    {
                        f.SetValue(r, Part.Of(f.Name, typeof(UISprite)).MakePrefab());
                    }
                    else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
                    {
                        f.SetValue(r, Child(owner, f.Name + i, t, new Type[0]));
                    }
                    else if (t == typeof(Transform[]))
                    {
                        f.SetValue(r, new[] { (Transform)Child(owner, f.Name + i + "a", typeof(Transform), new Type[0]), (Transform)Child(owner, f.Name + i + "b", typeof(Transform), new Type[0]) });
                    }
                }
                rows.SetValue(r, i);
            }
            return rows;
        };
    }
}
