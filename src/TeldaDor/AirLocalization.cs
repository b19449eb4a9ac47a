/*
 * Sets the text of this object's UILabel from the language entry for key, at Start or whenever
 * Localize is given a new key.
 */
using UnityEngine;
using TeldaDor;

namespace TeldaDor
{
    public class AirLocalization : MonoBehaviour
    {
        public string key;
        void Start()
        {
            OnLocalize();
        }
        void OnLocalize()
        {
            // An empty key or a missing UILabel leaves the label unchanged.
            if (key == string.Empty)
                return;
            UILabel label = GetComponent<UILabel>();
            if (label == null)
                return;
            // Without an entry the key itself is shown; with one, the entry's font is applied only
            // if Resources holds it under Fonts/.
            var entity = GM.DBM.GetLanValueByKey(key);
            if (entity == null)
            {
                label.text = key;
                return;
            }
            label.text = entity.LanguageData;
            Font hs = Resources.Load<Font>("Fonts/" + entity.FontName);

            if (hs == null)
            {
                hs = Resources.Load<Font>("Fonts/NotoSans-Bold");
            }
            else
            {
                label.trueTypeFont = Resources.Load<Font>("Fonts/" + entity.FontName);
            }


        }

        public void Localize(string key)
        {
            this.key = key;
            OnLocalize();
        }
    }

}
