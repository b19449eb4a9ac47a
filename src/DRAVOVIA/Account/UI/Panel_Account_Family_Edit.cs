/*
 * Edits up to three family-member slots. Fresh resets every slot to an empty "add" state and then
 * fills one slot per entry in the user's Families list with its name, rank frame, portrait and a
 * delete handler. Confirm gathers the three names and any shown portrait bytes into one register
 * request, and on reply it refreshes the family panel and, if asked, this panel. Close submits
 * each previously filled slot whose name or custom portrait changed before the panel is allowed to
 * close.
 */
using LitJson;
using TeldaDor;
using TeldaDor.NGUI;
using UnityEngine;
namespace DRAVOVIA.Account.UI
{
    public class Panel_Account_Family_Edit : AirPanel
    {
        /// <summary>
        /// The arrays below run in parallel and are indexed by slot 0..2. Awake, Fresh and Close
        /// read three elements from each.
        /// </summary>
        public PortraitObject[] _Portraits;
        public UIInput[] _Names;
        public UILabel[] NameLabel;
        public UISprite[] _FamilyRanks, _NotEntryFamily, _CameraIcon, _DeleteButtons;
        public UILocalize[] _Buttons;
        public UISprite[] _Iconfence;
        string mFlameName = "RankFrame";
        /// <summary>
        /// Holds the nicknames loaded by Fresh for each slot. A null entry marks a slot that had no
        /// family member, and Close skips such slots.
        /// </summary>
        string[] mNameArray = new string[3];
        private void Awake()
        {
            for (int i = 0; i < 3; i++)
            {
                // Each button starts out confirming its own slot. Fresh replaces this handler with
                // DeleteFamily on filled slots.
                UIEventListener.Get(_DeleteButtons[i].gameObject).onClick = (o) =>{ Confirm(o); };
                _Buttons[i].Localize("MAdd");
            }
        }
        public override void Open()
        {
            base.Open();
            Fresh();
        }
        public void Fresh()
        {
            // Recreated so that a name from an earlier Fresh does not linger for a slot whose
            // member is gone.
            mNameArray = new string[3];
            for (int i = 0; i < 3; i++)
            {
                _Portraits[i].Photo.mainTexture = null;
                _Names[i].value = string.Empty;
                NameLabel[i].GetComponent<UILocalize>().Localize("PlayerTip_char");
                _DeleteButtons[i].color = Color.white;
                _CameraIcon[i].gameObject.SetActive(false);

                // A fully transparent colour hides the rank frame while the "not entered" sprite
                // is shown. Filled slots swap these two alphas further down.
                _FamilyRanks[i].color = new Color(0, 0, 0, 0);
                _NotEntryFamily[i].color = new Color(1, 1, 1, 1);

                // Setting the handler back to Confirm turns a slot that was filled earlier and is
                // now empty into an add button again.
                UIEventListener.Get(_DeleteButtons[i].gameObject).onClick = (o) => { Confirm(o); };
                _Buttons[i].Localize("MAdd");
                _Iconfence[i].gameObject.SetActive(false);
            }
            int count = 0;
            // Slots fill in list order, so the first family member goes into slot 0.
            foreach (PlayerEntity player in GM.DBM.UserEntity.Families)
            {
                mNameArray[count] = player.nickname;
                _Names[count].value = player.nickname;
                NameLabel[count].GetComponent<UILocalize>().Localize(player.nickname);
                NameLabel[count].text = player.nickname;
                _FamilyRanks[count].color = new Color(1, 1, 1, 1);
                _NotEntryFamily[count].color = new Color(0, 0, 0, 0);
                _FamilyRanks[count].spriteName = flameColorChange(player.rank);
                UIEventListener.Get(_DeleteButtons[count].gameObject).onClick = DeleteFamily;
                // A picture is loaded only for a non-default image path, and only then is
                // _Iconfence shown. With a default path the texture stays null from the reset.
                if (!player.imagePass.Contains("default.png"))
                {
                    _Portraits[count].LoadPic(player.imagePass, false, -1);
                    _Iconfence[count].gameObject.SetActive(true);
                }
                else
                    _Iconfence[count].gameObject.SetActive(false);
                _DeleteButtons[count].color = Color.red;
                _Buttons[count].Localize("MDelete");
                count++;
            }
        }
        /// <summary>
        /// Confirms the name and portrait.
        /// </summary>
        /// <param name="go">Object with button</param>
        /// <param name="refresh">When change a player, refresh the UI</param>
        public void Confirm(GameObject go, bool refresh = true)
        {
            bool canConfirm = true;
            // The button object's name is the 1-based slot number, so a button named "2" validates
            // _Names[1]. int.Parse throws if the name is not an integer.
            int index = int.Parse(go.name);
            // Only the triggering slot's name must be non-blank. The other two names are sent as
            // they are.
            if (_Names[index - 1].value.Trim().Equals(string.Empty))
            {
                canConfirm = false;
            }
            if (canConfirm == false)
            {
                GM.PM.Toast("MFill");
                MoMoUtils.Shake(_Names[index - 1].gameObject);
                return;
            }
            byte[] data1 = null;
            byte[] data2 = null;
            byte[] data3 = null;
            // A slot without a texture leaves its data null, so only portraits that are actually
            // displayed are uploaded. The switch maps slots 0..2 to data1..data3.
            for (int i = 0; i < _Portraits.Length; i++)
            {
                if (_Portraits[i].Photo.mainTexture != null)
                {
                    switch (i)
                    {
                        case 0:
                            data1 = _Portraits[i].GetData();
                            break;
                        case 1:
                            data2 = _Portraits[i].GetData();
                            break;
                        case 2:
                            data3 = _Portraits[i].GetData();
                            break;
                        default:
                            break;
                    }
                }
            }
            // The handler is registered before the request is sent and unregisters itself on the
            // first reply. Close passes refresh=false, so a panel that is closing is not filled
            // again.
            GM.NM.PlayerNet.Reg_FamilyRegister(delegate (JsonData data)
                {
                    GM.NM.PlayerNet.UnReg_FamilyRegister(null);
                    #region Refresh
                    GM.PM.GetPage<Panel_Account_Family>().Fresh();
                    if (refresh)
                        Fresh();
                    #endregion
                }, false);
            // All three trimmed names go out in one request, whichever slot triggered it.
            GM.NM.PlayerNet.FamilyRegister(_Names[0].value.Trim(),
               _Names[1].value.Trim(), _Names[2].value.Trim(),
                data1, data2, data3);

        }
        private void DeleteFamily(GameObject go)
        {
            // The counter starts at 1 and advances once per button, so the first delete button
            // maps to Players[1] and the second to Players[2].
            int index = 1;
            foreach (UISprite sp in _DeleteButtons)
            {
                if (sp.gameObject == go)
                {
                    PlayerEntity player = GM.DBM.UserEntity.Players[index];
                    GM.PM.GetPage<Panel_Account_Family_Delete>().OpenWith(player);
                    break;
                }
                index++;
            }
            // The same 1-based button name locates the slot's portrait, and its current texture is
            // passed to the delete panel.
            int i = int.Parse(go.name);
            Texture texture = _Portraits[i - 1].GetComponentInChildren<UITexture>().mainTexture;
            GM.PM.GetPage<Panel_Account_Family_Delete>().PortraitRefresh(texture);
        }
        /// <summary>
        /// A null rank gives Silver. Otherwise the same order applies as in the friend list: "SSS"
        /// before "A", "B" and "C".
        /// </summary>
        string flameColorChange(string rank)
        {

            if (rank == null)
                return mFlameName + "Silver";
            else if (rank.Contains("SSS"))
                return mFlameName + "Gold";
            else if (rank.Contains("A"))
                return mFlameName + "Red";
            else if (rank.Contains("B"))
                return mFlameName + "Green";
            else if (rank.Contains("C"))
                return mFlameName + "Blue";
            else
                return mFlameName + "Silver";
        }

        public override void Close()
        {
            // Close returns early and leaves the panel open when a changed slot has a blank name.
            int index = 0;
            bool[] isPortraitChanged = new bool[3] { false, false, false };
            foreach (PortraitObject portrait in _Portraits)
            {
                if (portrait.CustomPotrait)
                    isPortraitChanged[index] = true;
                index++;
            }
            for (int i = 0; i < isPortraitChanged.Length; i++)
            {
                // A slot counts as changed when its portrait was customised or its label no longer
                // matches the name recorded by Fresh. Each changed slot sends its own request
                // through Confirm.
                if (isPortraitChanged[i] == true ||
                    mNameArray[i] != NameLabel[i].text)
                {
                    if (mNameArray[i] != null)
                    {
                        if (_Names[i].value.Trim().Equals(string.Empty))
                        {
                            GM.PM.Toast("MFill");
                            MoMoUtils.Shake(_Names[i].gameObject);
                            return;
                        }
                        Confirm(_DeleteButtons[i].gameObject, false);
                    }
                }
            }
            base.Close();
        }
    }
}
