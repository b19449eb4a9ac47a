/*
 * Drives a three-slot horizontal pager: the left, center and right containers follow the pointer
 * while it drags, then iTween slides them back to rest or one slot over. init() must run first, to
 * hook the drag events and record the three resting positions; createInitPage() then fills the
 * slots with pages 0, 1 and 2, and page 0 stays empty. When a slide ends, onCompleteMove rotates
 * the three container references, moves the one now off screen to the far side and rebuilds it for
 * the next page. isMoving blocks drag input while a page-changing slide is running.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BaseListUILayer : MonoBehaviour
{
    public GameObject LeftItem;
    public GameObject CenterItem;
    public GameObject RightItem;

    /// <summary>
    /// Prefab cloned once into a slot for each page by createPaegItem.
    /// </summary>
    public GameObject TepmlateItem;//一个子模型


    /// <summary>
    /// Set only when a real page change starts; cleared in onCompleteMove.
    /// </summary>
    private bool isMoving = false;
    private Vector2 beginPos;
    private Vector2 endPos;
    /// <summary>
    /// World positions of the left, center and right slots at rest, the targets of every tween.
    /// </summary>
    private Vector3[] initVectors;
    /// <summary>
    /// Duration of a slide across a full slot gap; NeedMoveTime is this scaled by the distance
    /// still left to cover.
    /// </summary>
    private float MoveTime = 1f;
    private float NeedMoveTime = 2f;
    private int MoveLength;
    private int MoveInvert;

    private ItemGroupTag itemGropTag;

    /// <summary>
    /// pageCount is the last valid page; pageIndex is the page shown in the center slot and starts
    /// at 1.
    /// </summary>
    protected int pageCount = 1;
    private int pageIndex = 1;

    protected void init(){
        EventListener.Get(this.gameObject).onBeginDrag = onBegin;
        EventListener.Get(this.gameObject).onDrag = onDrag;
        EventListener.Get(this.gameObject).onEndDrag = onEnd;

        initVectors = new Vector3[3]{LeftItem.transform.position, CenterItem.transform.position, RightItem.transform.position};
        // Integer gap between the left and center resting x. With a gap of 400, MoveInvert is 80,
        // so a swipe must go past 80 units to change page.
        MoveLength = (int)(initVectors[1].x - initVectors[0].x);
        MoveInvert = MoveLength / 5;
    }

    protected void createInitPage(){
        initPageContent(0, LeftItem);
        initPageContent(1, CenterItem);
        initPageContent(2, RightItem);
    }

    private void onBegin(PointerEventData eventData){
        if(isMoving) return;

        beginPos = eventData.position;
    }

    /// <summary>
    /// Shifts all three slots by the pointer's frame delta so they move as one strip.
    /// </summary>
    private void onDrag(PointerEventData eventData){
        if(isMoving) return;

        Vector2 delta = eventData.delta;

        Vector3 leftPos = LeftItem.transform.localPosition;
        leftPos.x += delta.x;
        LeftItem.transform.localPosition = leftPos;

        Vector3 centerPos = CenterItem.transform.localPosition;
        centerPos.x += delta.x;
        CenterItem.transform.localPosition = centerPos;

        Vector3 rightPos = RightItem.transform.localPosition;
        rightPos.x += delta.x;
        RightItem.transform.localPosition = rightPos;
    }

    /// <summary>
    /// A leftward swipe (begin x greater than end x) moves to the next page and a rightward swipe
    /// moves back. The time scales with the distance left: with MoveLength 400 and a 300-unit
    /// swipe, NeedMoveTime = 100 / 400 * 1 = 0.25 s.
    /// </summary>
    private void onEnd(PointerEventData eventData){
        if(isMoving) return;

        endPos = eventData.position;
        if(beginPos.x > endPos.x){
            float distance = beginPos.x - endPos.x;
            NeedMoveTime = (MoveLength - distance) / MoveLength * MoveTime;

            if(distance > MoveInvert){
                isMoving = true;
                changePage(ItemGroupTag.LEFT);
            } else {
                changePage(ItemGroupTag.CENTER);
            }
        }else{
            float distance = endPos.x - beginPos.x;
            NeedMoveTime = (MoveLength - distance) / MoveLength * MoveTime;

            if(distance > MoveInvert){
                isMoving = true;
                changePage(ItemGroupTag.RIGHT);
            } else {
                changePage(ItemGroupTag.CENTER);
            }
        }
    }

    /// <summary>
    /// Floors the duration at 0.2 s, which also catches the negative values that swipes longer than
    /// MoveLength produce.
    /// </summary>
    private void changePage(ItemGroupTag page){
        if(NeedMoveTime <= 0.2f){
            NeedMoveTime = 0.2f;
        }

        itemGropTag = page;

        Log.i("changePage:tag:" + itemGropTag);

        // LEFT on the last page is turned into CENTER so the strip snaps back. Otherwise center
        // slides to the left slot and right to center, and only the center tween calls
        // onCompleteMove.
        if(page == ItemGroupTag.LEFT){
            if(isLastItem()){
                itemGropTag = ItemGroupTag.CENTER;
            } else {
                iTween.MoveTo(CenterItem, iTween.Hash("position", initVectors[0],  "time", NeedMoveTime, "oncompletetarget", this.gameObject, "oncomplete", "onCompleteMove"));
                iTween.MoveTo(RightItem, iTween.Hash("position", initVectors[1],  "time", NeedMoveTime)); 
            }
        }else if(page == ItemGroupTag.RIGHT){
            if(isFirstItem()){
                itemGropTag = ItemGroupTag.CENTER;
            } else {
                iTween.MoveTo(CenterItem, iTween.Hash("position", initVectors[2],  "time", NeedMoveTime, "oncompletetarget", this.gameObject, "oncomplete", "onCompleteMove"));
                iTween.MoveTo(LeftItem, iTween.Hash("position", initVectors[1],  "time", NeedMoveTime));
            }
        }

        // Snaps all three slots back to rest. onCompleteMove still runs, but for CENTER it only
        // clears isMoving.
        if(itemGropTag == ItemGroupTag.CENTER){
            Log.i("page:" + itemGropTag);
            iTween.MoveTo(CenterItem, iTween.Hash("position", initVectors[1],  "time", NeedMoveTime, "oncompletetarget", this.gameObject, "oncomplete", "onCompleteMove"));
            iTween.MoveTo(LeftItem, iTween.Hash("position", initVectors[0],  "time", NeedMoveTime)); 
            iTween.MoveTo(RightItem, iTween.Hash("position", initVectors[2],  "time", NeedMoveTime)); 
        }
    }

    /// <summary>
    /// Runs when the center tween finishes. For LEFT, the old left container, now off screen,
    /// becomes RightItem and jumps to the right resting spot, and pageIndex advances; RIGHT mirrors
    /// this.
    /// </summary>
    private void onCompleteMove(){
        Log.i("onCompleteMove:tag:" + itemGropTag + "page:" + pageIndex);

        if(itemGropTag == ItemGroupTag.LEFT){
            GameObject tmp = LeftItem;
            LeftItem = CenterItem;
            CenterItem = RightItem;
            RightItem = tmp;
            RightItem.transform.position = initVectors[2];
            pageIndex++;
        }else if(itemGropTag == ItemGroupTag.RIGHT){
            GameObject tmp = RightItem;
            RightItem = CenterItem;
            CenterItem = LeftItem;
            LeftItem = tmp;
            LeftItem.transform.position = initVectors[0];
            pageIndex--;
        }

        isMoving = false;

        // Only the recycled slot is rebuilt. After moving to page 3, RightItem gets page 4; at the
        // ends it gets 0 or pageCount + 1, which stay empty.
        if(itemGropTag == ItemGroupTag.LEFT){
            initPageContent(pageIndex + 1, RightItem);
        }else if(itemGropTag == ItemGroupTag.RIGHT){
            initPageContent(pageIndex - 1, LeftItem);
        }
    }

    private bool isFirstItem(){
        if(pageIndex == 1){
            return true;
        }
        return false;
    }

    private bool isLastItem(){
        if(pageIndex == pageCount){
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unity defers Destroy to the end of the frame, so childCount does not shrink during the loop
    /// and every child is removed.
    /// </summary>
    private void initPageContent(int page, GameObject groupItem){
        Log.i("initPageContent:" + page);

        for(int count=0;count<groupItem.transform.childCount;count++){
            GameObject go = groupItem.transform.GetChild(count).gameObject;
            Destroy(go);
        }

        // Pages 0 and pageCount + 1 are blank placeholders beside the first and last real pages.
        if(page == 0)
            return;
        if(page == (pageCount + 1))
            return;
        createPaegItem(page, groupItem);
    }

    /// <summary>
    /// Default page builder that subclasses can override. It clones the template into the slot,
    /// keeping local layout (worldPositionStays false), and writes the page number into the first
    /// Text found.
    /// </summary>
    public virtual void createPaegItem(int page, GameObject groupItem){
        GameObject go = Instantiate(this.TepmlateItem);
        go.transform.SetParent(groupItem.transform, false);
        Text txt = go.GetComponentInChildren<Text>();
        if(txt != null){
            Log.i("set page:" + page);
            txt.text = page + string.Empty;
        }
    }
}
