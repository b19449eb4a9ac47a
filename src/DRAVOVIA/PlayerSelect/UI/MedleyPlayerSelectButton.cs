/*
 * Shows one selectable player slot whose position among its parent UIGrid's children picks an
 * entry in GBB.user_info. Refresh fills in the name and portrait from that entry, and the filter
 * object doubles as the "selected" marker that OnClick toggles. Selecting or deselecting keeps
 * GBB.player_num in step, pushes the slot index into MedleyPlayerListContainer and then asks
 * MedleyCorkButton to update. SelectReset clears a selection without touching player_num, so a
 * caller resetting every button sets the count itself.
 */
using UnityEngine;
using TeldaDor;
using TeldaDor.NGUI;

namespace DRAVOVIA.PlayerSelect.UI
{
    /// <summary>
    /// プレイヤー一人を表すボタンのクラス
    /// </summary>
    public class MedleyPlayerSelectButton : MonoBehaviour
    {
        public GameObject filterObject = null;
        public URLTexture playerSprite = null;
        public UILabel nameLabel = null;
        private UIGrid mGrid = null;
		public bool _Doubles = false;

        void Start()
        {
            this.Refresh();
        }

        /// <summary>
        /// ボタンの情報を更新する
        /// </summary>
        public void Refresh()
        {
            // mGrid is cached only here, and SelectReset and OnClick reuse it, so Refresh (run
            // from Start) has to run before either of them.
            this.mGrid = this.GetComponentInParent<UIGrid>();
            int index = this.mGrid.GetIndex(this.transform);

            // Global変数書き換え(GBB)
            User_Info user = GBB.user_info[index];

            // ボタンの値を変更する
            if (user.user_id.Equals(string.Empty))
            {
                // An empty user_id marks a guest: the label and the global name both become
                // "Guest" plus the one-based slot, so index 2 gives "Guest 3", and no portrait is
                // shown.
                this.nameLabel.text = "Guest " + (index + 1);
                GBB.user_info[index].name = "Guest " + (index + 1);
                this.playerSprite.Photo.mainTexture = null;
            }
            else
            {
                this.GetComponentInChildren<UILabel>().text = user.name;
                // Any image path containing default.png loads the shared default portrait instead
                // of the path itself.
                if (user.img.Contains("default.png"))
                {
                    this.playerSprite.LoadPic(GM.DBM.DefaultPortrait);
                }
                else
                {
                    this.playerSprite.LoadPic(user.img);
                }
            }
        }

        public void SelectReset()
        {
            int index = this.mGrid.GetIndex(this.transform);

            // Only a selected slot is cleared, so calling this on an unselected button changes
            // nothing.
            if (this.filterObject.activeSelf)
            {
                this.filterObject.SetActive(false);
                MedleyPlayerListContainer.instance.RemovePlayer(index);
            }
        }

        /// <summary>
        /// Onクリック
        /// </summary>
        private void OnClick()
        {
            GM.Sound.PlaySE(SE.Channel.PLAYER_SELECT);
            int index = this.mGrid.GetIndex(this.transform);

            if (this.filterObject.activeSelf)
            {
                this.filterObject.SetActive(false);
                GBB.player_num--;
                MedleyPlayerListContainer.instance.RemovePlayer(index);
            }
            else
            {
				// Outside doubles, selection stops at two players and the click is dropped before
				// the sound's follow-up steps; with _Doubles set there is no cap here.
				if (!_Doubles && GBB.player_num == 2)
                {
                    return;
                }

                this.filterObject.SetActive(true);
                GBB.player_num++;
                MedleyPlayerListContainer.instance.AddPlayer(index);
            }

            // Runs after either branch so the cork button reflects the new player count.
            MedleyCorkButton.instance.UpdateState();
        }
    }
}
