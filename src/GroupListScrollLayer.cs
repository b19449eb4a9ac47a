/*
 * Copies the manager's group list and sorts it by the chosen tag. It then splits the list into
 * pages of ten rows for the base list class. initDatas sets pageCount before calling
 * createInitPage. createPaegItem fills one page's container with template clones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


public class GroupListScrollLayer : BaseListUILayer {
	private List<GroupData> datas;
	void Start () {
		init ();
	}

	void Update () {
	}

	public void initDatas(GroupSortTag tag)
	{
		// Sorting a new list leaves the order of the manager's own list unchanged.
		datas = new List<GroupData> ();
		datas.AddRange (PlayDataNetManager.Instance.GroupDatas);
		switch (tag) {
		case GroupSortTag.RATING:
			// Highest rating first; equal ratings fall back to name order.
			datas.Sort ((x, y) => {
                if (x.rating == y.rating)
                {
                    return x.name.CompareTo(y.name);
                }
                else if(x.rating<y.rating)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
			});
			break;
		case GroupSortTag.PLAYER_NAME:
			datas.Sort ((x, y) => {
				return x.name.CompareTo (y.name);
			});
			break;
		case GroupSortTag.DATE_ADDED:
			// Ascending addDate.
			datas.Sort ((x, y) => {
				return x.addDate.CompareTo (y.addDate);
			});
			break;
		default:
			break;
		}
        // Rounds up to whole pages: 25 items give 3 pages, 20 give 2, and an empty list gives 0.
        if (datas.Count % 10 == 0)
        {
            this.pageCount = datas.Count / 10;
        }
        else
        {
            this.pageCount = datas.Count / 10 + 1;
        }
        createInitPage();
	}

    public override void createPaegItem(int page, GameObject groupItem)
    {
        // Pages are 1-based, so page 3 covers indices 20 to 29. The loop stops early on a final
        // partial page.
        int startIndex = (page - 1) * 10;
        int endIndex = startIndex + 10;
        for (int i = startIndex; i < endIndex; i++)
        {
            if (i >= datas.Count)
            {
                break;
            }
            var item = GameObject.Instantiate(this.TepmlateItem);
            item.transform.SetParent(groupItem.transform, false);
            item.name = "item" + i;
            GroupListItemLayer itemLayer = item.GetComponent<GroupListItemLayer>();
            itemLayer.showData(datas[i]);
        }
    }
}
