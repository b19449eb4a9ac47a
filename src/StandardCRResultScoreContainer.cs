/*
 * Fills one player's row on the cricket result screen when it starts. Its position in the parent
 * UIGrid indexes both ResultManager's result array and GBB.player_info, so rows must be ordered
 * like players. Awards are counted per code by CreateAwardDictionary, filtered by AddAward, and
 * spawned by ShowAward. The grid is then repositioned so the new cells are laid out.
 */
using System;
using System.Collections.Generic;
using TeldaDor;
using UnityEngine;

public class StandardCRResultScoreContainer : MonoBehaviour
{
    public UILabel scoreLabel;
    public UILabel pprLabel;
    public UILabel ppdLabel;
    public UIGrid awardGrid; 
    
    public GameObject awardCellPrefab;

    public GameObject crownObject;

    private string[] awardNameArray = new string[16];
    private string[] awardCountArray = new string[16];
    /// <summary>
    /// Index is the award code; codes 0 and 1 hold "-" placeholders.
    /// </summary>
    private static string[] awardNameType = 
    {
        "-","-","3 IN THE BLACK","TON80","3 IN A BED","WHITE HORSE","HAT TRICK","HIGH TON","LOW TON","D BULL","S BULL","9COUNT","8COUNT","7COUNT","6COUNT","5COUNT"
    };

	void Start()
	{
        UIGrid dicesresultgrid = GetComponentInParent<UIGrid>();

        int SelectDicesNumber = dicesresultgrid.GetIndex(this.transform);

        StandardCRResult resultInfo = MonoSingleton<ResultManager>.instance.StandardCRResultArray[SelectDicesNumber];

        scoreLabel.text = resultInfo.Score.ToString();

        // The "F" format prints fixed-point with the culture's default number of decimals.
        pprLabel.text = resultInfo.MPR80Persent.ToString("F");

        ppdLabel.text = resultInfo.MPR100Persent.ToString("F");

        Log.i(SelectDicesNumber + "番目のScore" + resultInfo.Score + "  MPR" + resultInfo.MPR80Persent);

        // For example, a list with two awards of enum value 1 and one of value 2 gives {2: 2, 3:
        // 1}.
        Dictionary<int,int> awardCountDic = CreateAwardDictionary(resultInfo.AwardList);
        foreach(KeyValuePair<int,int> award in awardCountDic)
        {
            AddAward(award.Key,award.Value);
        }
        ShowAward();

        Player_Info playerInfo = GBB.player_info[SelectDicesNumber];
        // A crown is shown only when there is more than one player and this player's result_order
        // is 1.
        if (GBB.player_num > 1)
        {
            ShowCrown(playerInfo);
        }
        else
        {
            crownObject.SetActive(false);
        }
        
		// Called after ShowAward has added cells so the grid places them.
		awardGrid.Reposition();
	}

    private void AddAward(int award, int count)
    {
        Log.i("award" + award + "count" + count);

        // Codes 7 to 10 never get a cell.
        if(award == 10 || award == 9 || award == 8 || award == 7)
        {
            return;
        }
        awardNameArray[award] = awardNameType[award];
        awardCountArray[award] = count.ToString();
    }

    private void ShowAward()
    {
        for(int i = 0; i < 16; i++)
        {
            if (awardNameArray[i] == null)
            {
                continue;
            }
            GameObject awardObject = NGUITools.AddChild(awardGrid.gameObject, awardCellPrefab);
            ResultAwardCell awardCell = awardObject.GetComponent<ResultAwardCell>();
            Log.i("award" + awardNameArray[i] + "count" + awardCountArray[i]);
            awardCell.Title = awardNameArray[i];
            awardCell.Score = awardCountArray[i];
        }
    }

	public Dictionary<int,int> CreateAwardDictionary(List<Award.Type> awardList)
	{
		Dictionary<int, int> awardCountDic = new Dictionary<int, int>();
		foreach (Award.Type awardType in awardList)
        {
            // Shifts the enum by one; enum value 0 becomes code 1, matching awardNameType's index.
            int awardTypeCode = (int)awardType + 1;
            if (awardCountDic.ContainsKey(awardTypeCode))
            {
                awardCountDic[awardTypeCode] = awardCountDic[awardTypeCode] + 1;
            }
            else
            {
                awardCountDic.Add(awardTypeCode, 1);
            }
        }
		return awardCountDic;
	}

	private void ShowCrown(Player_Info playerInfo)
	{
		if (playerInfo.result_order == 1)
		{
			crownObject.SetActive(true);
		}
		else
		{
			crownObject.SetActive(false);
		}
	}
}
