/*
 * Singleton that builds one HeartGrid row per player below the screen centre and sends heart and
 * turn changes to the right row. OnInitialize creates GBB.player_num rows numbered from 1 and sets
 * the spacing from the player count. DecrementHeart and ChangePlayer take 1-based player numbers
 * and turn them into child indices.
 */
using UnityEngine;

public class HeartManager : MonoSingleton<HeartManager>
{
	public GameObject heartGridPrefab;
    UIGrid mGrid;

    public override void OnInitialize()
    {
        mGrid = GetComponent<UIGrid>();
        transform.localPosition = new Vector3(0f, -190f, 0f);
        for (int i = 0; i < GBB.player_num; i++)
		{
            var heartGridObject = NGUITools.AddChild(gameObject, heartGridPrefab);
            HeartGrid heartGrid = heartGridObject.GetComponent<HeartGrid>();
            heartGrid.Init(i + 1);
        }
		// One player keeps the prefab's spacing, and so does any count above 4.
		switch(GBB.player_num)
		{
		case 1:
			break;
		case 2:
			mGrid.cellWidth = 350f;
			break;
		case 3:
			mGrid.cellWidth = 380f;
			break;
		case 4:
			mGrid.cellWidth = 280f;
			break;
		}
		
    }

	public void DecrementHeart(int playerNumber)
	{
        int index = playerNumber - 1;
        var childList = mGrid.GetChildList();
        var childTransform = childList[index];
        HeartGrid heartGrid = childTransform.GetComponent<HeartGrid>();
        heartGrid.DecrementHeart();
	}

    public void ChangePlayer(int changeToPlayerNumber)
    {
        var childList = mGrid.GetChildList();
        foreach (var child in childList)
        {
            HeartGrid heartGrid = child.GetComponent<HeartGrid>();
            // Every row is grayed first and then only the new player's row is restored, so one row
            // is highlighted at a time.
            heartGrid.GrayOut();
        }
        int index = changeToPlayerNumber - 1;
        childList[index].GetComponent<HeartGrid>().Show();
    }
}
