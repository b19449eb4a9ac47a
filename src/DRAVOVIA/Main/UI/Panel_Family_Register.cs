/*
 * Registers up to three family members with their names and portraits, then moves on to the UI
 * scene. Start gathers the portrait widgets from the children. Completing the form sends trimmed
 * names plus JPG portraits. The response shows a success panel and loads the scene one second
 * later. Skipping loads it without sending anything.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using TeldaDor;
using static TeldaDor.GM;
using TeldaDor.NGUI;
using UnityEngine;

namespace DRAVOVIA.Main.UI
{
    public class Panel_Family_Register : AirPanel
    {
        public UIInput[] _FamilyNames;
        /// <summary>
        /// Filled in Start from child order; the code below reads indices 0 to 2, so at least three
        /// are needed.
        /// </summary>
        private PortraitObject[] mFamilyPortraits;
        public AirPanel _SuccessPanel;

        private void Start()
        {
            mFamilyPortraits = GetComponentsInChildren<PortraitObject>();
        }

        public void OnCompleteClick()
        {
            bool empty = true;
            // Sending needs at least one non-blank name; if every name is blank the tap does
            // nothing.
            foreach (var item in _FamilyNames)
            {
                if (!item.value.Trim().Equals(string.Empty))
                {
                    empty = false;
                }
            }

            if (empty)
                return;

            byte[] data1 = null;
            byte[] data2 = null;
            byte[] data3 = null;

            if (mFamilyPortraits[0].Photo.mainTexture != null)
            {
                // Quality 50 JPG; a slot without a photo sends null.
                data1 = ((Texture2D) mFamilyPortraits[0].Photo.mainTexture).EncodeToJPG(50);
            }

            if (mFamilyPortraits[1].Photo.mainTexture != null)
            {
                data2 = ((Texture2D) mFamilyPortraits[1].Photo.mainTexture).EncodeToJPG(50);
            }

            if (mFamilyPortraits[2].Photo.mainTexture != null)
            {
                data3 = ((Texture2D) mFamilyPortraits[2].Photo.mainTexture).EncodeToJPG(50);
            }

            GM.NM.PlayerNet.Reg_FamilyRegister(OnFamilyRegisterCallback, false);
            GM.NM.PlayerNet.FamilyRegister(_FamilyNames[0].value.Trim(), _FamilyNames[1].value.Trim(),
                _FamilyNames[2].value.Trim(), data1, data2, data3);
        }

        private IEnumerator GoNext(float time)
        {
            yield return new WaitForSeconds(time);
            GM.PM.LoadScene(Conster.SceneName.UI, true);
        }

        private void OnFamilyRegisterCallback(JsonData data)
        {
            GM.NM.PlayerNet.UnReg_FamilyRegister(null);
            _SuccessPanel._PageAfterDismiss = null;
            _SuccessPanel.Open();
            // Waiting one second leaves the success panel visible before the scene change.
            StartCoroutine(GoNext(1f));
        }

        public void SkipFamilyRegister()
        {
            StartCoroutine(GoNext(0));
        }
    }
}
