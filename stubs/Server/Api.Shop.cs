// The shops: the customize shop's goods (categories, lists, buying with coins, the files to download and their
// trial previews) and the coin shop's payments. The stores never pay: an order made for them (pay/ready,
// pay/readywx) is answered as unpaid, so no coins are added; coins come only from a test or the console.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public partial class GameServer
    {
        int mNextOrder = 1;

        // How often each good was put to use (shop/itemstats).
        public readonly Dictionary<int, int> GoodUses = new Dictionary<int, int>();

        partial void AddShop()
        {
            JsonObject shop = Data["shop"].AsObject();
            Api("shop/category", call => new JsonObject { ["categories"] = shop["categories"].DeepClone() });
            // The goods of a category (every background in the "all" one), each saying whether the account owns it.
            Api("shop/list_v1", call =>
            {
                Account a = Store.AccountByNo(call.Str("userNo"));
                int code = call.Int("categoryCode");
                return new JsonObject
                {
                    ["datas"] = new JsonArray(shop["goods"].AsArray().Where(g => g["categories"].AsArray().Any(c => (int)c == code)).Select(g =>
                    {
                        JsonObject good = Good(g);
                        good["purchaseId"] = a.Goods.Contains((int)g["itemCode"]) ? (int)g["itemCode"] : 0;
                        return (JsonNode)good;
                    }).ToArray()),
                };
            });
            Api("shop/purchase", call =>
            {
                Account a = Store.AccountByNo(call.Str("userNo"));
                JsonNode g = GoodByCode(call.Int("itemCode"));
                if (!a.Goods.Contains((int)g["itemCode"]))
                {
                    a.ChangeCoins(-(int)g["point"], 3, (string)g["itemName"]);
                    a.Goods.Add((int)g["itemCode"]);
                }
                return new JsonObject { ["pointBalance"] = a.Coins };
            });
            // The good's file (only once it is free or owned) and its trial preview.
            JsonNode Download(Call call, string ext)
            {
                Account a = Store.AccountByNo(call.Str("userNo"));
                JsonNode g = GoodByCode(call.Int("itemCode"));
                bool mine = (int)g["point"] == 0 || a.Goods.Contains((int)g["itemCode"]);
                return new JsonObject { ["url"] = mine ? Url + "/goods/" + ext : "", ["trialurl"] = Url + "/goods/trial.mp4" };
            }
            Api("shop/download", call => Download(call, "good.jpg"));
            Api("shop/download_v2", call => Download(call, "good.assetBundle"));
            Api("shop/itemstats", call =>
            {
                GoodUses[call.Int("itemCode")] = GoodUses.GetValueOrDefault(call.Int("itemCode")) + 1;
                return new JsonObject();
            });

            // Coin payments through a store: the order is made, the store's answer is never a payment.
            Api("pay/ready", call => new JsonObject { ["orderNo"] = NewOrder(call) });
            Api("pay/finished", call => Unpaid());
            Api("pay/finished_android", call => Unpaid());
            Api("pay/getpayitem", call => new JsonObject { ["payItems"] = shop["payItems"].DeepClone() });
            // WeChat Pay: the order and the fields its app is started with, signed as the merchant would.
            Api("pay/readywx", call =>
            {
                string order = NewOrder(call);
                JsonObject sign = new JsonObject
                {
                    ["appid"] = "stand-in", ["partnerid"] = "stand-in", ["prepayid"] = "prepay-" + order, ["package"] = "Sign=WXPay",
                    ["noncestr"] = Guid.NewGuid().ToString("N"), ["timestamp"] = DateTimeOffset.Now.ToUnixTimeSeconds().ToString(),
                };
                sign["sign"] = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(string.Join("&", sign.Select(f => f.Key + "=" + f.Value)))));
                return new JsonObject { ["orderNo"] = order, ["sign"] = sign.ToJsonString() };
            });
            Api("pay/finishedwx", call => Unpaid());
            // Coins added (type 1 asks for those) or spent (any other type), newest first, 50 a page.
            Api("pay/history", call =>
            {
                Account a = Store.AccountByNo(call.Str("userNo"));
                return new JsonObject
                {
                    ["histories"] = new JsonArray(a.History.Where(h => call.Int("type") == 1 ? h.Type == 5 : h.Type != 5).Reverse().Skip(50 * (call.Int("page", 1) - 1)).Take(50)
                        .Select(h => (JsonNode)new JsonObject
                        {
                            ["id"] = h.Id, ["type"] = h.Type, ["coin"] = h.Coin, ["currentCoin"] = h.CurrentCoin, ["content"] = h.Content,
                            ["createdTime"] = h.Time.ToString("yyyy-MM-dd HH:mm:ss"),
                        }).ToArray()),
                };
            });
        }

        // A good as the app's GoodsEntity reads it.
        static JsonObject Good(JsonNode g)
        {
            JsonObject good = new JsonObject();
            foreach (string f in new[] { "itemCode", "itemType", "description", "itemName", "previewImage", "point", "createdTime", "tag" })
            {
                good[f] = g[f].DeepClone();
            }
            return good;
        }

        JsonNode GoodByCode(int code)
        {
            return Data["shop"]["goods"].AsArray().FirstOrDefault(g => (int)g["itemCode"] == code) ?? throw new Refusal("no such good");
        }

        string NewOrder(Call call)
        {
            Store.AccountByNo(call.Str("userNo"));
            return "order-" + mNextOrder++;
        }

        // The store's payment did not arrive: status 1, no coins.
        static JsonObject Unpaid()
        {
            return new JsonObject { ["status"] = 1 };
        }
    }
}
