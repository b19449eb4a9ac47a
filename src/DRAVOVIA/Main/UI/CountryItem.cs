/*
 * List entry showing either a country's flag and name from a country entity, or a plain named
 * group with no flag.
 */
namespace DRAVOVIA.Main.UI
{
    using UnityEngine;
    using TeldaDor;
    using static GBEntities;
    public class CountryItem : MonoBehaviour
    {

        public UITexture _Flag;
        public UILabel _Name;
        public string Groupid;
        [HideInInspector] public CountryEntity CountryEntity;
        // Use this for initialization
        void Start()
        {

        }

        public void Init(CountryEntity data)
        {
            CountryEntity = data;
            // The flag is looked up in Resources under Textures/Flags/ followed by the entity's
            // code; if no such asset exists the texture ends up null.
            _Flag.mainTexture = Resources.Load<Texture>("Textures/Flags/" + CountryEntity.code);
            _Name.text = CountryEntity.name;
        }

        public void Init(string name, string id)
        {
            _Name.text = name;
            Groupid = id;
            _Flag.mainTexture = null;
        }
    }
}
