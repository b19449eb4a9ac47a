/*
 * Base MonoBehaviour for networked components. ReleaseDelegate is an empty hook for subclasses,
 * and two helpers turn alternating key/value arguments into a Hashtable of request parameters, one
 * of them adding an "md5" entry computed from the values.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 联网组件的基类
/// 可选功能
/// </summary>

namespace TeldaDor
{
    public class OnlineNetController:MonoBehaviour
    {

        public virtual void ReleaseDelegate()
        {
        }

        /// <summary>
        /// 方便处理向server端传数据的格式
        /// </summary>
        public Hashtable MakeURLData(params object[] datas)
        {
            Hashtable ht = new Hashtable();
            // An odd argument count logs an error and returns an empty table, and duplicate keys
            // make Hashtable.Add throw. Example: ("id", 5, "n", "a") gives id→5 and n→"a", plus an
            // md5 computed from [5, "a"] in argument order.
            if (datas.Length % 2 != 0)
            {
                Log.e("sorry, wrong URL data lenght");
                return ht;
            }
            ArrayList strings = new ArrayList();

            for (int i = 0; i < datas.Length; i = i + 2)
            {
                ht.Add(datas[i], datas[i + 1]);
                strings.Add(datas[i + 1]);
            }
            string md5 = MoMoUtils.GetFromString(strings);
            ht.Add("md5", md5);

            return ht;
        }

        /// <summary>
        /// 产生URL数据，不带md5验证
        /// </summary>
        public Hashtable MakeURLDataWithoutMd5(params object[] datas)
        {
            Hashtable ht = new Hashtable();
            if (datas.Length % 2 != 0)
            {
                Log.e("sorry, wrong URL data lenght");
                return ht;
            }
            ArrayList strings = new ArrayList();

            for (int i = 0; i < datas.Length; i = i + 2)
            {
                ht.Add(datas[i], datas[i + 1]);
                strings.Add(datas[i + 1]);
            }

            return ht;
        }
    }
}
