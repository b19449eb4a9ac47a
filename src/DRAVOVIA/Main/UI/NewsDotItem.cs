/*
 * Page-indicator dot that shows the red sprite when its news page is focused and the gray one
 * otherwise.
 */
using UnityEngine;

namespace DRAVOVIA.Main.UI
{
    public class NewsDotItem : MonoBehaviour
    {
        public void Focus(bool f){
            if (f) {
                this.gameObject.GetComponentInChildren<UISprite>().spriteName = "SwipePointRed";
            }else{
                this.gameObject.GetComponentInChildren<UISprite>().spriteName = "SwipePointGray";
            }
        }
    }
}
