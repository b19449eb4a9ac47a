/*
 * Fills one score row from a ScoreFormatData. showData writes the subtitle and both values as
 * given, and translates the title through a fixed title-to-key table before the language lookup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreItemLayer : MonoBehaviour
{
    public Text TextTitle;
    public Text TextSubTitle;
    public Text TextVal1;
    public Text TextVal2;

    void Start()
    {

    }

    void Update()
    {

    }

    public void showData(ScoreFormatData data)
    {
        TextTitle.text = GetGameNameLocalization(data.title);

        TextSubTitle.text = data.subTitle;
        TextVal1.text = data.val1;
        TextVal2.text = data.val2;
    }

    /// <summary>
    /// Matches titles exactly, case included, mapping display names like "CR.COUNT UP" to keys like
    /// "CRCOUNTUP". A title not in the table leaves the key empty rather than passing the title
    /// through.
    /// </summary>
    private string GetGameNameLocalization(string title)
    {
        string outputStr = string.Empty;
        string keyStr = string.Empty;

        switch (title)
        {
            case "COUNT UP":
                keyStr = "COUNTUP";
                break;
            case "CR.COUNT UP":
                keyStr = "CRCOUNTUP";
                break;
            case "TARGET T20":
                keyStr = "TARGETT20";
                break;
            case "TARGET HORSE":
                keyStr = "TARGETHORCE";
                break;
            case "TARGET HAT":
                keyStr = "TARGETHAT";
                break;
            case "TARGET BULL":
                keyStr = "TARGETBULL";
                break;
            case "HALF IT":
                keyStr = "HALFIT";
                break;
            case "ONIREN":
                keyStr = "ONIREN";
                break;
            case "SPIDER":
                keyStr = "SPIDER";
                break;
            // PIRATE maps to the plural key PIRATES, unlike the other one-word titles, which keep
            // their spelling.
            case "PIRATE":
                keyStr = "PIRATES";
                break;
            case "SHOOT FORCE":
                keyStr = "SHOOTFORCE";
                break;
            case "Hyper Bull":
                keyStr = "HyperBull";
                break;
            case "Treasure Hunt":
                keyStr = "TreasureHunt";
                break;
        }

        outputStr = TeldaDor.GM.DBM.CheckLanguageData(keyStr);

        return outputStr;
    }
}
