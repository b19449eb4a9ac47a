/*
 * Lets the user pick a country from a server-supplied list and saves it. Open requests the list.
 * The callback rebuilds the grid with one item per country and selects the user's current country
 * in the header item. Clicking a grid item only changes the header selection, and Confirm sends
 * that selection. Closing always refreshes the card edit page.
 */
using DRAVOVIA.Main.UI;
using LitJson;
using TeldaDor;
using static TeldaDor.GM;
using TeldaDor.NGUI;
using UnityEngine;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Country_Edit : AirPanel
    {
        public CountryItem _Current_CountryItem;
        public UIGrid _CountryGrid;
        public GameObject _Pre_CountryItem;

        private GBEntities.CountryEntity[] mCountries;


        public override void Open()
        {
            base.Open();

            // Each Open rebuilds the grid with one row for every country.
            GM.NM.UserNet.Reg_GetCountries(OnGetCountries_Callback, false);
            GM.NM.UserNet.GetCountryList();
        }

        /// <summary>
        /// Runs once per request, as it unregisters itself before handling the data.
        /// </summary>
        private void OnGetCountries_Callback(JsonData data)
        {
            GM.NM.UserNet.UnReg_GetCountries();
            mCountries = JsonMapper.ToObject<GBEntities.CountryEntity[]>(data["countries"].ToJson());

            // Walks the children from last to first so that removing them doesn't shift the
            // indices still to be visited.
            for (int i = _CountryGrid.transform.childCount - 1; i >= 0; i--)
            {
                NGUITools.Destroy(_CountryGrid.transform.GetChild(i).gameObject);
            }

            foreach(GBEntities.CountryEntity c in mCountries)
            {
                GameObject obj = NGUITools.AddChild(_CountryGrid.gameObject, _Pre_CountryItem);
                CountryItem ct = obj.GetComponent<CountryItem>();
                ct.Init(c);
                UIEventListener.Get(ct.gameObject).onClick = SetCountry;
                _CountryGrid.repositionNow = true;
            }

            // If no country matches the stored code, the header item keeps whatever it showed
            // before.
            foreach(GBEntities.CountryEntity k in mCountries)
            {
                if (DBM.UserEntity.countryCode == k.code)
                {
                    _Current_CountryItem.Init(k);
                    break;
                }
            }

        }

        /// <summary>
        /// Clicking the user's saved country returns early, leaving the header showing whichever
        /// country was picked last.
        /// </summary>
        private void SetCountry(GameObject item)
        {
            if (DBM.UserEntity.countryCode == item.GetComponent<CountryItem>().CountryEntity.code)
            {
                return;
            }
            _Current_CountryItem.Init(item.GetComponent<CountryItem>().CountryEntity);
        }

        public void Confirm()
        {
            // The code is read before the request so the reply stores the same code that was sent.
            var tCountyCode = _Current_CountryItem.CountryEntity.code;
            GM.NM.UserNet.Reg_SetUserCountry((JsonData data) =>
            {
                GM.NM.UserNet.UnReg_SetUserCountry();
                // The new code is written to both the current player and the user entity. It then
                // sets the "RenewAnnounce" preference and removes the cached login data.
                DBM.CurrentPlayer.countryCode = DBM.UserEntity.countryCode = tCountyCode;
                PlayerPrefsX.SetBool("RenewAnnounce", true);
                GM.NM.UserNet.RemoveLoginCache();

                Close();
            });

            GM.NM.UserNet.SetUserCountryCode(tCountyCode);
            
        }

        public override void Close()
        {
            base.Close();
            CloseEditCard();
        }

        private void CloseEditCard()
        {
            GM.PM.GetPage<Panel_Account_Card_Edit>().Refresh();
        }
    }
}
