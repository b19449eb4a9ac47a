using LitJson;
using TeldaDor;

namespace DRAVOVIA.Online.Ready
{
    /// <summary>
    /// Invite to a Cricket match received in the player hall (search.invite.push). The push carries the
    /// inviter's player fields beside gameCode and msg; the inviter becomes the rival and the answer
    /// goes back as search.reply.
    /// </summary>
    public class Panel_Online_CRInviteIn : Panel_Online_Continue_CRInviteIn
    {
        public override void OpenWith(object info)
        {
            GM.NM.OnlineNet.Rival = JsonMapper.ToObject<PlayerEntity>(((JsonData)info).ToJson());
            base.OpenWith(info);
        }

        protected override void SendReply(int type, string msg)
        {
            GM.NM.OnlineNet.Reply(GM.NM.OnlineNet.Rival.dranetecId, type, msg);
        }
    }
}
