/*
 * Holds the parallel language tables and the entities that carry one localized string per
 * language. LANGUAGE, LANGUAGE_TAG and FONTS are read at the same index, so index 1 means English,
 * tag en and font NotoSansCJKtc-Light. LanguageEntity pairs a key with one LanguageInfoEntity slot
 * per language.
 */
namespace TeldaDor
{
    public class LocalizationClasses
    {
        /// <summary>
        /// A new language has to be appended to all three arrays at the same position.
        /// LanguageEntity sizes its slots from this array's length.
        /// </summary>
        public static string[] LANGUAGE = new string[] { "Japanese", "English", "Chinese", "Korean", "Spain", "ChineseSimplified", "Francais" };
        public static string[] LANGUAGE_TAG = new string[] { "jp", "en", "zh", "kr", "esp", "zhcn", "fr" };
        public static string[] FONTS = new string[] { "NotoSansCJKjp-Light", "NotoSansCJKtc-Light", "NotoSansCJKkr-Light", "NotoSansCJKkr-Light", "NotoSansCJKkr-Light", "NotoSansCJKkr-Light", "NotoSansCJKkr-Light" };

        public class LanguageInfoEntity
        {
            private string mLanguageName = string.Empty;
            private string mLanguageData = string.Empty;
            private string mFontName = string.Empty;
            /// <summary>
            /// Can be written only through FontIndex, which also fills FontName from FONTS. It
            /// stays -1 until then.
            /// </summary>
            private int mFontIndex = -1;

            public LanguageInfoEntity()
            {
            }

            /// <summary>
            /// Leaves mFontIndex at -1 and takes the font name as given.
            /// </summary>
            public LanguageInfoEntity(string name, string data, string font)
            {
                mLanguageName = name;
                mLanguageData = data;
                mFontName = font;
            }

            public string LanguageName
            {
                get { return mLanguageName; }
                set { mLanguageName = value; }
            }

            public string LanguageData
            {
                get { return mLanguageData; }
                set { mLanguageData = value; }
            }

            public string FontName
            {
                get { return mFontName; }
                set { mFontName = value; }
            }

            public int FontIndex
            {
                set
                {
                    mFontIndex = value;
                    // FONTS has one entry per language, so an index of 7 or more, or
                    // the default -1, throws IndexOutOfRangeException.
                    FontName = FONTS[mFontIndex];
                }
            }
        }

        public class LanguageEntity
        {
            private string mKey = string.Empty;
            /// <summary>
            /// One slot per language, in LANGUAGE order; each slot stays null until filled.
            /// </summary>
            private LanguageInfoEntity[] mLanguages = new LanguageInfoEntity[LANGUAGE.Length];

            public string Key
            {
                get { return mKey; }
                set { mKey = value; }
            }

            public LanguageInfoEntity[] Languages
            {
                get { return mLanguages; }
                set { mLanguages = value; }
            }

            /// <summary>
            /// Comparison for List.Sort that orders entities by Key with culture-sensitive
            /// string.Compare. A null Key sorts before any string.
            /// </summary>
            public static int SortByNameAscending(LanguageEntity a, LanguageEntity b)
            {
                return string.Compare(a.Key, b.Key);
            }

            /// <summary>
            /// Swapping the arguments gives descending Key order.
            /// </summary>
            public static int SortByNameDescending(LanguageEntity a, LanguageEntity b)
            {
                return string.Compare(b.Key, a.Key);
            }
        }
    }
}
