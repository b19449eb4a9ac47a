/*
 * Shows a popup picker for one account-profile field and, on Confirm, reports the chosen value to
 * Panel_Account_Summry. CreateContainer builds a list of text rows, CreateImageContainer builds a
 * list of logo rows, and CreateDateContainer fills three parallel year/month/day columns. Each of
 * them stores the field key in mSelectkey, which later chooses the title, how rows are localized
 * and which Close... method Confirm calls. Row clicks update mSelectValue (or mDateValue for
 * dates), turn the clicked row grey and reset the others to black. Close and Confirm both go
 * through DeleteList, which destroys the generated rows and restores the scroll layout before the
 * next Create call.
 */
using DRAVOVIA.PlayerSelect.UI;
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Account_PopupList : TeldaDor.AirPanel
    {
        public UIGrid _PopupListGrid;
        public GameObject _Pre_PopupListItem;
        public GameObject _Pre_PopupImageListItem;
        public UIPanel _ScrollView;
        public UILabel _SelectLabel;
        public UILabel _SelectImageLabel;
        public UILabel _DayLabel;        
        public UITexture _SelectTexture;
        public UILocalize _TitleLabel;

        /// <summary>
        /// Year, month and day strings in that order; index 0..2 matches _DateListGrid and
        /// _DateView, and "None" in a slot marks an unset part.
        /// </summary>
        private string[] mDateValue = new string[3];
        private string mSelectValue;
        private string mSelectkey;
        /// <summary>
        /// Numeric gender code from SetNumberofGender (1, 2 or 0); Confirm sends this to
        /// CloseGender instead of the string.
        /// </summary>
        private int mSelectGendersNumber;

        public GameObject[] _PreviewItem;

        public GameObject _Pre_DatePopUplistItem;

        public UIPanel[] _DateView;
        public UIGrid[] _DateListGrid;

        /// <summary>
        /// Setup shared by the text and image lists. It clears row highlights, sets an 80-high
        /// cell, hides the day label, clears the preview, and stores the key and the current value.
        /// For Day, Shape and Gender the selected label is localized from the value used as a key.
        /// Gender also seeds the numeric code, so a Confirm without any click still reports the
        /// initial gender.
        /// </summary>
        private void InitList(string selectValue, string key)
        {
            ResetColor();
            // Repositioned at once so the grid uses 80 before rows are added; CreateImageContainer
            // later overrides this with 115.
            _PopupListGrid.cellHeight = 80f;
            _PopupListGrid.Reposition();

            _DayLabel.alpha = 0f;
            mSelectkey = key;
            _SelectTexture.mainTexture = null;
            _SelectImageLabel.text = string.Empty;
            // mSelectValue starts as the passed value, so Confirm with no click returns it
            // unchanged.
            _SelectLabel.text = mSelectValue = (selectValue);

            if (key == "Day" || key=="Shape")
            {
                _SelectLabel.GetComponentInChildren<UILocalize>().Localize(selectValue);
            }
            else if (key == "Gender")
            {
                _SelectLabel.GetComponentInChildren<UILocalize>().Localize(selectValue);
                mSelectGendersNumber = SetNumberofGender(selectValue);
            }
            TitleLocalizationSet();
            ReleaseMemory();
        }

        /// <summary>
        /// Blackens the sprite of every row in the main grid; callers then grey a single row.
        /// </summary>
        private void ResetColor()
        {
            foreach (Transform child in _PopupListGrid.GetChildList())
            {
                child.GetComponentInChildren<UISprite>().color = Color.black;
            }            
        }

        public void CreateContainer(string selectValue, string[] Values, string key)
        {
            InitList(selectValue, key);
            _PreviewItem[0].SetActive(true);
            _PreviewItem[1].SetActive(false);

            foreach (var value in Values)
            {
                var item = NGUITools.AddChild(_PopupListGrid.gameObject, _Pre_PopupListItem);
                // The initial highlight compares against the raw value, so for localized keys
                // selectValue must be the key string that the rows are built from.
                if (mSelectValue == value)
                {
                    item.GetComponentInChildren<UISprite>().color = Color.gray;
                }
                // Day, Shape and Gender rows are localized using the value as the key; every other
                // key shows the value verbatim.
                if (key == "Day")
                {
                    item.GetComponentInChildren<UILocalize>().Localize(value);
                }
                else if(key == "Shape")
                {
                    item.GetComponentInChildren<UILocalize>().Localize(value);
                }
                else if(key == "Gender")
                {
                    item.GetComponentInChildren<UILocalize>().Localize(value);
                }
                else
                {
                    item.GetComponentInChildren<UILabel>().text = value;
                }
                

                UIEventListener.Get(item).onClick = SetSelectItem;
                _PopupListGrid.repositionNow = true;
            }


            // With 8 or fewer rows, scrolling is disabled and the method returns before
            // CenterItem, so short lists are not centered. A longer Gender list keeps the scroll
            // view's current enabled state.
            if (Values.Length <= 8)
            {
                _ScrollView.GetComponentInChildren<UIScrollView>().enabled = false;
                return;
            }
            else
            {
                if (key != "Gender")
                {
                    _ScrollView.GetComponentInChildren<UIScrollView>().enabled = true;
                }                
            }
            StartCoroutine(CenterItem(mSelectValue, key));
        }

        /// <summary>
        /// Maps "Male" to 1, "Female" to 2, and any other string, including "None" or null, to 0
        /// through the default branch.
        /// </summary>
        public int SetNumberofGender(string number)
        {
            int n=0;

            switch (number)
            {
                case "Male":
                    n = 1;
                    break;
                case "Female":
                    n = 2;
                    break;
                default:
                    n = 0;
                    break;
            }

            return n;
        }
        

        /// <summary>
        /// Click handler for text rows. A row whose label equals mSelectValue is ignored. Otherwise
        /// the handler greys the row, shows its label, and stores either the label or, for
        /// localized keys, the row's localization key.
        /// </summary>
        private void SetSelectItem(GameObject item)
        {
            if (mSelectValue == item.GetComponentInChildren<UILabel>().text)
            {
                return;
            }

            ResetColor();
            item.GetComponentInChildren<UISprite>().color = Color.gray;
            // The displayed label is written first. For Day, Shape and Gender, mSelectValue is
            // then overwritten below, so the shown text and the reported value can differ.
            _SelectLabel.text = mSelectValue = item.GetComponentInChildren<UILabel>().text;
            if (mSelectkey == "Day" || mSelectkey == "Shape")
            {
                // Day and Shape report the localization key, not the translated label.
                mSelectValue = item.GetComponentInChildren<UILocalize>().key;
            }
            if (mSelectkey == "Gender")
            {
                mSelectValue = item.GetComponentInChildren<UILocalize>().key;
                // The gender code follows the key; for example "Female" gives 2, which Confirm
                // passes to CloseGender.
                mSelectGendersNumber = SetNumberofGender(mSelectValue);
            }
        }
        
        /// <summary>
        /// Follows the same flow as CreateContainer but uses the image row prefab and 115-high
        /// cells. It shows preview slot 1 instead of slot 0 and gives each row a texture loaded
        /// from Resources under Textures/FactoryLogos by name.
        /// </summary>
        public void CreateImageContainer(string selectValue, string[] Values, string key)
        {
            InitList(selectValue, key);
            _PreviewItem[0].SetActive(false);
            _PreviewItem[1].SetActive(true);
            _SelectImageLabel.text = selectValue;
            _PopupListGrid.cellHeight = 115f;
            _PopupListGrid.Reposition();

            foreach (var value in Values)
            {
                var item = NGUITools.AddChild(_PopupListGrid.gameObject, _Pre_PopupImageListItem);
                // The row matching the current value is greyed and its logo placed in the large
                // preview.
                if (mSelectValue == value)
                {
                    item.GetComponentInChildren<UISprite>().color = Color.gray;
                    _SelectTexture.mainTexture = Resources.Load<Texture>("Textures/FactoryLogos/" + selectValue);
                }
                item.GetComponentInChildren<UILabel>().text = value;                
                
                // Two specific values are swapped for ASCII resource names before loading; the row
                // label keeps the value as given.
                var name = value;
                if(name == "神ダーツ")
                {
                    name ="KamiDarts";
                }
                if(name == "火の鳥")
                {
                    name = "Hinotori";
                }
                item.GetComponentInChildren<UITexture>().mainTexture =
                    Resources.Load<Texture>("Textures/FactoryLogos/" + name);


                UIEventListener.Get(item).onClick = SetSelectImageItem;
                _PopupListGrid.repositionNow = true;
            }

            // Unlike CreateContainer, centering starts here whatever the list length.
            StartCoroutine(CenterItem(mSelectValue, key));

            if (Values.Length <= 8)
            {
                _ScrollView.GetComponentInChildren<UIScrollView>().enabled = false;
            }            
            else
            {
                _ScrollView.GetComponentInChildren<UIScrollView>().enabled = true;
            }
        }

        /// <summary>
        /// Click handler for logo rows. It copies the row's already loaded texture into the preview
        /// instead of loading it again, and takes the label text as mSelectValue.
        /// </summary>
        private void SetSelectImageItem(GameObject item)
        {
            if (mSelectValue == item.GetComponentInChildren<UILabel>().text)
            {
                return;
            }

            ResetColor();
            item.GetComponentInChildren<UISprite>().color = Color.gray;
            _SelectImageLabel.text = mSelectValue = item.GetComponentInChildren<UILabel>().text;
            _SelectTexture.mainTexture = item.GetComponentInChildren<UITexture>().mainTexture;            
        }

        /// <summary>
        /// Waits 0.01 s so the grid can reposition the new rows, then centers the first row whose
        /// label text equals target. For Day, the target is replaced by the summary page's
        /// _OnlineDayLabel text, so matching uses the displayed text. If no row matches, nothing is
        /// centered.
        /// </summary>
        public System.Collections.IEnumerator CenterItem(string target, string key)
        {
            yield return new WaitForSeconds(0.01f);
            foreach (var child in _PopupListGrid.GetChildList())
            {                
                var result = (child.GetComponentInChildren<UILabel>().text);
                if(key == "Day")
                {
                    target = GM.PM.GetPage<Panel_Account_Summry>()._OnlineDayLabel.text;
                }
                if (result == target)
                {
                    _PopupListGrid.GetComponent<UICenterOnChild>().CenterOn(child);
                    break;
                }
            }
        }

        /// <summary>
        /// Copies the first three entries of selectValue into mDateValue, so the array needs at
        /// least three entries. It then shows the day label, fills the three column grids with text
        /// rows, greys the matching rows, writes the combined label and starts centering. It does
        /// not call InitList, so mSelectValue and the main grid keep their earlier state.
        /// </summary>
        public void CreateDateContainer(string[] selectValue, string[] Year, string[] Month, string[] Date, string key)
        {
            mSelectkey = key;
            TitleLocalizationSet();
            for (int i = 0; i < 3; i++)
            {
                mDateValue[i] = selectValue[i];
                Log.w(mDateValue[i]);
            }            
            _PreviewItem[0].SetActive(true);
            _PreviewItem[1].SetActive(false);
            _DayLabel.alpha = 1f;
            _SelectTexture.mainTexture = null;            
            // Clears any highlight still left on date rows before the new rows are added.
            ResetDateColor();


            // With the default index 3 this only formats the label; for example {"1990","5","12"}
            // gives "1990.5.12".
            CreateDate();

            foreach(var value in Year)
            {
                var datePopUplistItem = NGUITools.AddChild(_DateListGrid[0].gameObject, _Pre_PopupListItem);
                if (mDateValue[0] == value)
                {
                    datePopUplistItem.GetComponentInChildren<UISprite>().color = Color.gray;
                }

                datePopUplistItem.GetComponentInChildren<UILabel>().text = value;

                UIEventListener.Get(datePopUplistItem).onClick = SetYearItem;
                _DateListGrid[0].repositionNow = true;
            }

            foreach (var value in Month)
            {
                var datePopUplistItem = NGUITools.AddChild(_DateListGrid[1].gameObject, _Pre_PopupListItem);
                if (mDateValue[1] == value)
                {
                    datePopUplistItem.GetComponentInChildren<UISprite>().color = Color.gray;
                }

                datePopUplistItem.GetComponentInChildren<UILabel>().text = value;

                UIEventListener.Get(datePopUplistItem).onClick = SetMonthItem;
                _DateListGrid[1].repositionNow = true;
            }

            foreach (var value in Date)
            {
                var datePopUplistItem = NGUITools.AddChild(_DateListGrid[2].gameObject, _Pre_PopupListItem);
                if (mDateValue[2] == value)
                {
                    datePopUplistItem.GetComponentInChildren<UISprite>().color = Color.gray;
                }

                datePopUplistItem.GetComponentInChildren<UILabel>().text = value;

                UIEventListener.Get(datePopUplistItem).onClick = SetDateItem;
                _DateListGrid[2].repositionNow = true;
            }

            CenterOnDate();
        }        

        /// <summary>
        /// Starts one CenterDate coroutine per column, pairing each stored part with its column
        /// index 0..2.
        /// </summary>
        private void CenterOnDate()
        {
            var i = 0;
            foreach(var value in mDateValue)
            {
                StartCoroutine(CenterDate(value, i));
                i++;
            }
        }

        public System.Collections.IEnumerator CenterDate(string target, int index)
        {
            // Waits 0.1 s, longer than CenterItem, before matching rows by their label text.
            yield return new WaitForSeconds(0.1f);
            foreach (var child in _DateListGrid[index].GetChildList())
            {
                var result = (child.GetComponentInChildren<UILabel>().text);
                if (result == target)
                {
                    _DateListGrid[index].GetComponent<UICenterOnChild>().CenterOn(child);
                    break;
                }
            }
        }
        

        /// <summary>
        /// Each column handler resets only its own column through SetDateData, stores the text,
        /// greys the clicked row and refreshes the label with its column index.
        /// </summary>
        private void SetYearItem(GameObject item)
        {
            SetDateData(0, item.GetComponentInChildren<UILabel>().text);
            item.GetComponentInChildren<UISprite>().color = Color.gray;
            CreateDate(0);
        }

        private void SetMonthItem(GameObject item)
        {
            SetDateData(1, item.GetComponentInChildren<UILabel>().text);

            item.GetComponentInChildren<UISprite>().color = Color.gray;
            CreateDate(1);
        }

        private void SetDateItem(GameObject item)
        {
            SetDateData(2, item.GetComponentInChildren<UILabel>().text);
            item.GetComponentInChildren<UISprite>().color = Color.gray;
            CreateDate(2);
        }        

        /// <summary>
        /// Clears the colors of one column before storing its new part, so only one row per column
        /// stays grey.
        /// </summary>
        private void SetDateData(int index, string text)
        {
            ResetDateColor(index);
            mDateValue[index] = text;
        }

        /// <summary>
        /// Index 3, the default, only formats the label. When the part at the given index is
        /// "None", SelectNone sets all three parts to "None" and the label shows "None". Otherwise
        /// the label is rebuilt from all three parts.
        /// </summary>
        private void CreateDate(int index = 3)
        {
            if (index == 3)
            {
                _SelectLabel.text = mDateValue[0] + "." + mDateValue[1] + "." + mDateValue[2];
                return;
            }

            if (mDateValue[index]== "None")
            {
                SelectNone();
                _SelectLabel.text = "None";
            }
            else
            {
                _SelectLabel.text = mDateValue[0] + "." + mDateValue[1] + "." + mDateValue[2];
            }            
        }

        private void SelectNone()
        {
            for (int i = 0; i < 3; i++)
            {
                SetDateData(i, "None");
                // The first child of each column is expected to be the "None" row, since it is the
                // one greyed here.
                var noneObj = _DateListGrid[i].GetChild(0).gameObject;
                noneObj.GetComponentInChildren<UISprite>().color = Color.gray;
            }
        }

        private void ResetDateColor()
        {
            for (int j = 0; j < 3; j++)
            {
                foreach (Transform child in _DateListGrid[j].GetChildList())
                {
                    child.GetComponentInChildren<UISprite>().color = Color.black;
                }
            }
        }

        private void ResetDateColor(int i)
        {
            foreach (Transform child in _DateListGrid[i].GetChildList())
            {
                child.GetComponentInChildren<UISprite>().color = Color.black;
            }
        }

        public override void Close()
        {
            // The base close runs before the rows are destroyed; nothing is reported to the
            // summary page on this path.
            base.Close();
            DeleteList();
        }

        /// <summary>
        /// Destroys the rows first, then turns "None" into empty values and sends the result to the
        /// summary page method that matches mSelectkey. Unknown keys send nothing, and this method
        /// does not close the panel itself.
        /// </summary>
        public void Confirm()
        {
            DeleteList();

            if(mSelectValue == "None")
            {
                mSelectValue = string.Empty;
            }
            // The label is checked because date picks leave mSelectValue untouched. A label
            // containing "None" empties all three date parts.
            if(_SelectLabel.text.Contains("None"))
            {
                mDateValue[0] = string.Empty;
                mDateValue[1] = string.Empty;
                mDateValue[2] = string.Empty;
            }
            switch (mSelectkey)
            {
                case "Gender":
                    GM.PM.GetPage<Panel_Account_Summry>().CloseGender(mSelectGendersNumber);
                    break;
                case "Date":
                    GM.PM.GetPage<Panel_Account_Summry>().CloseDate(mDateValue);
                    break;
                case "Location":
                    GM.PM.GetPage<Panel_Account_Summry>().CloseLocation(mSelectValue);
                    break;
                case "Age":                    
                    GM.PM.GetPage<Panel_Account_Summry>().CloseAge(mSelectValue);
                    break;
                case "Game":                    
                    GM.PM.GetPage<Panel_Account_Summry>().CloseGame(mSelectValue);
                    break;
                case "Area":
                    GM.PM.GetPage<Panel_Account_Summry>().CloseArea(mSelectValue);
                    break;                
                case "Shape":                    
                    GM.PM.GetPage<Panel_Account_Summry>().CloseShape(mSelectValue);
                    break;
                case "Factory":                    
                    GM.PM.GetPage<Panel_Account_Summry>().CloseFactry(mSelectValue);
                    break;
                case "Day":
                    GM.PM.GetPage<Panel_Account_Summry>().CloseDay(mSelectValue);
                    break;

                case "Clock":
                    GM.PM.GetPage<Panel_Account_Summry>().CloseClock(mSelectValue);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the title localization key for each field. Gender and Shape also move the scroll
        /// view to y -80 and 70, and DeleteList moves it back to y 0.
        /// </summary>
        private void TitleLocalizationSet()
        {
            switch (mSelectkey)
            {
                case "Gender":
                    _ScrollView.clipOffset = new Vector2(0f, 0f);
                    _ScrollView.gameObject.transform.localPosition = new Vector3(230f, -80f, 0f);
                    _TitleLabel.Localize("Sex");//性別
                    break;
                case "Date":                    
                    _TitleLabel.Localize("BirthDay");//誕生日
                    break;
                case "Location":                    
                    _TitleLabel.Localize("Residential_area");//居住エリア
                    break;
                case "Age":                   
                    _TitleLabel.Localize("Darts_History");//ダーツ歴
                    break;
                case "Game":                    
                    _TitleLabel.Localize("Favorite_DartsGame");//よくやるゲーム
                    break;
                case "Area":                    
                    _TitleLabel.Localize("Favorite_target");
                    break;
                
                case "Shape":                    
                    _ScrollView.clipOffset = new Vector2(0f, 0f);
                    _ScrollView.gameObject.transform.localPosition = new Vector3(230f, 70f, 0f);
                    _TitleLabel.Localize("Favorite_shape");//好きな形
                    break;
                case "Factory":                    
                    _TitleLabel.Localize("Favorite_maker");//好きなメーカー
                    break;
                case "Day":
                    _TitleLabel.Localize("Online_Play_Day");
                    break;
                case "Clock":
                    _TitleLabel.Localize("Online_Play_Time");
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Destroys every row in the main and date grids. It restores clip offsets and fixed x
        /// positions (230 for the list; 120, 277 and 430 for the columns) so the next Create starts
        /// from a known layout.
        /// </summary>
        private void DeleteList()
        {
            foreach (Transform child in _PopupListGrid.GetChildList())
            {
                Destroy(child.gameObject);
            }

            _ScrollView.clipOffset = new Vector2(0f, 0f);
            _ScrollView.gameObject.transform.localPosition = new Vector3(230f, 0f, 0f);

            foreach (var row in _DateView)
            {
                row.clipOffset = new Vector2(0f, 0f);   
            }

            for (int i = 0; i < 3; i++)
            {
                foreach (Transform child in _DateListGrid[i].GetChildList())
                {
                    Destroy(child.gameObject);
                }
            }

            _DateView[0].gameObject.transform.localPosition = new Vector3(120f, 0f, 0f);
            _DateView[1].gameObject.transform.localPosition = new Vector3(277f, 0f, 0f);
            _DateView[2].gameObject.transform.localPosition = new Vector3(430f, 0f, 0f);
            ReleaseMemory();
        }

        /// <summary>
        /// Forces a garbage collection and then unloads unused assets, so logo textures from
        /// destroyed rows can be released.
        /// </summary>
        private void ReleaseMemory()
        {
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
        }
    }
}
