using TeldaDor; 
using UnityEngine;

namespace DRAVOVIA.P2F.UI
{
    public class Panel_SetMainPlayer : AirPanel
    {
        /*==================Fields:==================*/
        public P2FItem[] P2FItems;
        private PlayerEntity mMainPLayer;

        /*==================Methods:==================*/
        public void ResetPlayers()
        {
            foreach (P2FItem item in P2FItems)
            {
                item.Offset();
            }
        }

        /// <summary>
        /// Lists every player, with one row per player, and pre-checks the one whose id matches the
        /// current DranetecId. If none matches, the main player stays null.
        /// </summary>
        void Start()
        {
            ResetPlayers();

            PlayerEntity[] tPlayers = GM.DBM.UserEntity.Players.ToArray();
            int tIndex = 0;
            foreach (PlayerEntity tp in tPlayers)
            {
                P2FItems[tIndex].Init(tp);
                UIEventListener.Get(P2FItems[tIndex].gameObject).onClick = OnItemClick;
                if (tp.dranetecId.Equals(GM.DBM.DranetecId))
                {
                    mMainPLayer = P2FItems[tIndex].Check(true);
                }
                tIndex++;
            }
        }

        /// <summary>
        /// Single selection: all rows are cleared before the clicked row is checked.
        /// </summary>
        private void OnItemClick(GameObject item)
        {
            foreach (P2FItem tp in P2FItems)
            {
                tp.Check(false);
            }
            mMainPLayer = item.GetComponent<P2FItem>().Check(true);
        }

        public void Confirm()
        {
            GM.PM.GoPage<Panel_ConfirmMainPlayer>(mMainPLayer);
        }
    }

}
