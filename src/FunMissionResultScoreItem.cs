/*
 * Fills one row of the result board from a FunMissionGBplayer: round with an R prefix (round 5
 * shows R5), clear and miss counts, and a crown.
 */
using DRAVOVIA.Game;
using DRAVOVIA.Game.UI;
using TeldaDor;
using UnityEngine;

public class FunMissionResultScoreItem : BaseGameResultScoreItem {

    public UILabel _RoundCountLabel, _ClearLabel, _MissLabel;

    public GameObject crownObject;


    public override void Init(GBPlayer player) {

        
    }



    void Start() {
    }

        public void Refresh(FunMissionGBplayer GBplayer)
        {
            UIGrid parentGrid = GetComponentInParent<UIGrid>();

            int index = parentGrid.GetIndex(transform);
                _RoundCountLabel.text ="R"+GBplayer.Round.ToString();
                _ClearLabel.text = GBplayer.Clear.ToString();
                _MissLabel.text = GBplayer.Miss.ToString();
                // With one player the crown is always hidden; otherwise it shows only for TeamRank
                // 1.
                if(GM.GJ.PlayerCount == 1)
        {
                    crownObject.SetActive(false);
        }
                else
        {
                    ShowCrown(GBplayer.TeamRank);
        }
          
    }

    void ShowCrown(int result)
    {

        if (result == 1)
        {
            crownObject.SetActive(true);
        }
        else
        {
            crownObject.SetActive(false);
        }
    }
}
