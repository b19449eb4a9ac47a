/*
 * Fills one player's result card from the shared GBB.player_info entry, chosen by the card's
 * position in its parent UIGrid. It sets the points labels and the heart count, shows one heart
 * sprite per remaining life, and sets the crown. Start reads the data and calls CreateHeartGrid,
 * which hides every heart child and then turns on the first life_cnt of them. ShowCrown runs only
 * when more than one player played; otherwise the crown is hidden.
 */
using UnityEngine;

public class BeyondTopResultScoreContainer : MonoBehaviour
{
	public UILabel clearPointLabel;
	public UILabel clearPointLabel2;
	public UILabel heartCountLabel;
	public UILabel totalPointLabel;
	public UILabel totalPointLabel2;
	public UIGrid heartGrid;
	public GameObject crownObject;

	void Start()
	{
		UIGrid grid = GetComponentInParent<UIGrid>();
		// The card's place among its grid siblings is used as the player index, so sibling order
		// must match GBB.player_info order. The heart sprite uses index + 1, so the third card
		// shows heart_3.
		int index = grid.GetIndex(transform);

		var playerInfo = GBB.player_info[index];
		clearPointLabel.text = playerInfo.total_pnts + "p";
		clearPointLabel2.text = playerInfo.total_pnts + "p";
		heartCountLabel.text = "×" + playerInfo.life_cnt;

		totalPointLabel.text = playerInfo.pmpr_addp + "p";
		totalPointLabel2.text = playerInfo.pmpr_addp + "p";
		int playerId = index + 1;
		CreateHeartGrid(playerId, playerInfo);

        if(GBB.player_num > 1){
        	ShowCrown(playerInfo);
        } else {
            crownObject.SetActive(false);
        }

	}

	void CreateHeartGrid(int playerId, Player_Info playerInfo)
	{
		var childList = heartGrid.GetChildList();
		foreach (var child in childList)
		{
			child.gameObject.SetActive(false);
		}
		// Needs heartGrid to have at least life_cnt children; with life_cnt 0 every heart stays
		// hidden.
		for (int i = 0; i < playerInfo.life_cnt; i++)
		{
			GameObject heartObject = childList[i].gameObject;
			heartObject.SetActive(true);
			UISprite heartSprite = heartObject.GetComponent<UISprite>();
			heartSprite.spriteName = "heart_" + playerId;
		}
	}

    void ShowCrown(Player_Info playerInfo)
    {
        // Only a player whose result_order is 1 gets the crown; every other card hides it.
        if(playerInfo.result_order == 1)
        {
            crownObject.SetActive(true);
        } else {
            crownObject.SetActive(false);
        }
    }
}
