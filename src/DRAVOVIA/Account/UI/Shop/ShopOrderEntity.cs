/*
 * Holds one shop category record, filled by JsonMapper from the categories reply. CompareTo orders
 * records by Order, which is what List.Sort uses in Panel_Customize_Ver5.
 */
using System;
using UnityEngine;
using LitJson;

namespace DRAVOVIA.Account.UI.Shop
{
    public class ShopOrderEntity : IComparable<ShopOrderEntity>
    {
        public int code;

        public string name = string.Empty;

        public int type;

        public int order;

        #region 属性

        #region act
        public int Code
        {
            get { return code; }
            set { code = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int Type
        {
            get { return type; }
            set { type = value; }
        }

        public int Order
        {
            get { return order; }
            set { order = value; }
        }
        #endregion
        #endregion

        #region 方法

        /// <summary>
        /// Null sorts before any entity. Otherwise the result is the Order difference: 2 against 5
        /// gives -3, so the entity with Order 2 comes first.
        /// </summary>
        public int CompareTo(ShopOrderEntity other)
        {
            if (other == null)
                return 1;

            return Order - other.Order;
        }
        #endregion
    }
}
