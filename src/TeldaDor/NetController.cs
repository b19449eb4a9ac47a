/*
 * Builds query parameter tables from alternating key and value arguments, with or without an extra
 * "md5" entry derived from the values in order. ReleaseDelegate is an empty virtual hook.
 */
using System.Collections;
using TeldaDor;
using BestHTTP;
using LitJson;

namespace TeldaDor
{
    public class NetController
    {
        public virtual void ReleaseDelegate()
        {

        }

        //可以自动在最后添加md5值
        public Hashtable MakeURLData(params object[] datas)
        {
            Hashtable dataValue = new Hashtable();
            // An odd argument count is logged and yields an empty table, with no md5 entry.
            if (datas.Length % 2 != 0)
            {
                Log.e("sorry, wrong URL data lenght");
                return dataValue;
            }

            ArrayList md5Value = new ArrayList();
            for (int i = 0; i < datas.Length; i += 2)
            {
                dataValue.Add(datas[i], datas[i + 1]);
                md5Value.Add(datas[i + 1]);
            }

            // Example: ("id", 5, "name", "a") adds id and name, then md5 =
            // MoMoUtils.GetFromString([5, "a"]). Hashtable.Add throws on a repeated key, including
            // a caller-supplied "md5".
            string md5String = MoMoUtils.GetFromString(md5Value);
            dataValue.Add("md5", md5String);
            return dataValue;
        }

        public Hashtable MakeURLDataWithoutMd5(params object[] datas)
        {
            Hashtable dataValue = new Hashtable();
            if (datas.Length % 2 != 0)
            {
                Log.e("sorry, wrong URL data lenght");
                return dataValue;
            }

            ArrayList md5Value = new ArrayList();
            for (int i = 0; i < datas.Length; i += 2)
            {
                dataValue.Add(datas[i], datas[i + 1]);
                md5Value.Add(datas[i + 1]);
            }
            return dataValue;
        }
    }
}
