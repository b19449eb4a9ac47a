/*
 * Fills the analysis screen from PlayDataNetManager's analysis list. Start localises the titles,
 * initialises each AnalysisBar and writes zero placeholders, then requests the data. The callback
 * walks the list once for the try and success counts and for the general bars. It then walks it
 * twice more over entries with awardType 11 or above, to print their percentages and tint the
 * single highest one. Entries are matched to UI slots purely by list order.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AnalysisUILayer : TeldaDor.AirPanel
{
    public PlayerHeadLayer PlayerHeadLayer;
    AnalysisDataList mGetAnalysisdata;
    public AnalysisBar[] _AnalysisBars;
    public Text _HatMentalPersent;
    public Text _HattryPersent;
    public Text _HattrySucesssPersent;
    public Text[] _MarkHitPersent;
    public GameObject _HowtoAnalysis;
    public Color _LargeDataColor;

    string CountLocalization;

    public Text _ZeroOneTitle;
    public Text _CRTitle;



    void Start()
    {

        CountLocalization = TeldaDor.GM.DBM.CheckLanguageData("Count");
        _ZeroOneTitle.text = TeldaDor.GM.DBM.CheckLanguageData("ZeroOneGame");
        _CRTitle.text = TeldaDor.GM.DBM.CheckLanguageData("STANDARDCR");

        foreach (AnalysisBar bar in _AnalysisBars)
        {
            bar.Init();
        }

        foreach (Text marktext in _MarkHitPersent)
        {
            marktext.text = "0.00%";

        }
        _HatMentalPersent.text = "0.0%";
        _HattryPersent.text = "0"+ CountLocalization + " / 30GAME";
        _HattrySucesssPersent.text = "0" + CountLocalization + " / 0" + CountLocalization;

        showData();
        HideHowtoAnalysis();
    }

    public override void GoBack()
    {
        base.GoBack();
        TeldaDor.GM.PM.GetPage<DRAVOVIA.Data.UI.Panel_MyData_Base>().GoBack();
    }

    public void showData()
    {

        PlayDataNetManager.Instance.requestAnalysisData(netDataCallback);
    }

    void netDataCallback()
    {
        mGetAnalysisdata = PlayDataNetManager.Instance.AnalysisDatas;


        float hattrycount = 0;
        float mentalSucess = 0;
        List<AnalysisData> GeneralityList = new List<AnalysisData>();
        // Types 5 and 6 feed the counters. Entries before the first one with awardType 11 or more
        // go to the bars in order, so there can be no more of them than _AnalysisBars. The success
        // text uses whatever try count has been read so far.
        foreach (AnalysisData data in mGetAnalysisdata)
        {
            if (data.awardType == 5)
            {
                hattrycount = data.near30val;
                _HattryPersent.text = hattrycount + CountLocalization + " / 30GAME";
                continue;
            }
            if (data.awardType == 6)
            {
                mentalSucess = data.near30val;
                _HattrySucesssPersent.text = mentalSucess + CountLocalization+" / " + hattrycount + CountLocalization;
                continue;
            }
            if(data.awardType >= 11)
            {
                break;
            }
            GeneralityList.Add(data);

        }
        float mentalGames = 0;
        // Skipped when there are no successes, which leaves 0.00%. For example, 6 successes out of
        // 24 tries gives 25.00%.
        if (mentalSucess != 0)
        {
            mentalGames = mentalSucess / hattrycount * 100;
        }
        _HatMentalPersent.text = mentalGames.ToString("F") + "%";



        int i = 0;
        foreach (AnalysisData alz in GeneralityList)
        {
            _AnalysisBars[i].Refreshdata(alz);
            i++;
        }


        //最高值
        i = 0;
        int Gamecount = 0;
        // The running maximum starts from the value at list index 11, and maxi starts at slot 0.
        // Each type-11-or-above entry that beats it raises the maximum and records its slot in
        // _MarkHitPersent.
        float HighestVal = mGetAnalysisdata[11].near30val;
        int maxi = 0;
        foreach (AnalysisData alz in mGetAnalysisdata)
        {
            if (alz.awardType >= 11)
            {
                _MarkHitPersent[i].text = alz.near30val.ToString("F") + "%";
                _MarkHitPersent[i].color = Color.white;
                if (HighestVal < alz.near30val)
                {
                    HighestVal = alz.near30val;
                    maxi = i;

                }
                i++;
            }

        }
        //找重复
        foreach (AnalysisData alz in mGetAnalysisdata)
        {
            if (alz.awardType >= 11 && HighestVal == alz.near30val)
            {
                Gamecount++;
            }

        }
        // A tie for the maximum highlights nothing. Values 10, 20, 20 give Gamecount 2, so every
        // slot stays white.
        if (Gamecount == 1)
        {
            _MarkHitPersent[maxi].color = _LargeDataColor;
        }

    }

    public void ShowHowtoAnalysis()
    {
        _HowtoAnalysis.SetActive(true);
    }
    public void HideHowtoAnalysis()
    {
        _HowtoAnalysis.SetActive(false);
    }
}
