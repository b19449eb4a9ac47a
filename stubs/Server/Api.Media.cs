// The media paths: the QR guest login (a code shown by one phone, scanned and confirmed on the guest's phone, then
// the guest logged in on the first) and the voice uploads (chat messages, online games), kept on the file host.
using System;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public partial class GameServer
    {
        partial void AddMedia()
        {
            Api("qrcode/gen", call =>
            {
                QRCode code = new QRCode { Owner = Store.AccountByNo(call.Str("userNo")), Action = call.Str("action") };
                string text = Guid.NewGuid().ToString("N");
                Store.QRCodes[text] = code;
                return new JsonObject { ["qrcode"] = text };
            });
            Api("qrcode/status", call => new JsonObject { ["status"] = Code(call).Status });
            // ret 0: no such code, 1: scanned now, 2: scanned before.
            Api("qrcode/scanning", call =>
            {
                if (!Store.QRCodes.TryGetValue(call.Str("qrcode"), out QRCode code))
                {
                    return new JsonObject { ["ret"] = 0 };
                }
                if (code.Status > 0)
                {
                    return new JsonObject { ["ret"] = 2 };
                }
                code.Scanner = Store.Player(call.Str("dranetecId"));
                code.Status = 1;
                return new JsonObject { ["ret"] = 1 };
            });
            Api("qrcode/confirm", call =>
            {
                QRCode code = Code(call);
                if (code.Status != 1 || code.Scanner.Owner.UserNo != call.Str("userNo"))
                {
                    throw new Refusal("not scanned by this account");
                }
                code.Status = 2;
                return new JsonObject();
            });
            // The showing side logs in the player who scanned, as its guest.
            Api("qrcode/login", call =>
            {
                QRCode code = Code(call);
                if (code.Status != 2 || code.Owner.UserNo != call.Str("userNo"))
                {
                    throw new Refusal("not confirmed");
                }
                code.Status = 3;
                return PlayerJson(code.Scanner);
            });

            // Voice: 16-bit PCM samples, kept on the file host (the app's voice host); the app reads them back by URL path.
            Api("audio/upload", call => new JsonObject { ["audioUrl"] = Voice(call) });
            Api("audio/uploadv2", call => new JsonObject { ["audioUrl"] = Voice(call), ["expireHours"] = call.Int("expireHours") });
        }

        QRCode Code(Call call)
        {
            if (!Store.QRCodes.TryGetValue(call.Str("qrcode"), out QRCode code))
            {
                throw new Refusal("no such qr code");
            }
            return code;
        }

        string Voice(Call call)
        {
            if (!call.Files.TryGetValue("audioFile", out byte[] bytes) || bytes.Length == 0)
            {
                throw new Refusal("no voice");
            }
            Store.Player(call.Str("dranetecId"));
            Store.Voices.Add(Keep(bytes, ".pcm"));
            return Store.Voices[Store.Voices.Count - 1];
        }
    }
}
