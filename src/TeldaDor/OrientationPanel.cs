using UnityEngine;

namespace TeldaDor
{
    public class OrientationPanel : MonoBehaviour
    {
        //显示面板
        public virtual void ShowUp()
        {
            transform.localPosition = Vector3.one;
        }

        //隐藏面板
        public virtual void Hide()
        {
            // Hides by moving the panel 10000 units along x instead of deactivating it, so its
            // scripts keep running.
            transform.localPosition = new Vector3(10000, 0, 0);
        }

        /// <summary>
        /// remove all children
        /// refresh panel with new data
        /// </summary>
        public virtual void Refresh()
        {

        }

    }
}
