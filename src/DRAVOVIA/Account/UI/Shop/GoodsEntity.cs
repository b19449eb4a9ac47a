/*
 * Shop good as mapped from the goods list JSON, with price, purchase state and tag; Type and Order
 * are written on the client by GoodItem.Init.
 */
using UnityEngine;

namespace DRAVOVIA.Account.UI.Shop
{
    public class GoodsEntity
    {
        public int itemCode { get; set; }
        public string itemType { get; set; }
        public string description { get; set; }
        public string itemName { get; set; }
        public string previewImage { get; set; }
        public int point { get; set; }
        public int purchaseId { get; set; }
        public string createdTime { get; set; }
        public int tag { get; set; }
        public int Type { get; set; }
        public int Order { get; set; }
    }
}
