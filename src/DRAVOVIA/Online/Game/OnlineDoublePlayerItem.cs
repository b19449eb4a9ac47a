/*
 * Extends the shared player item: after the base setup, it loads the player's flag texture from
 * resources by country code.
 */
using UnityEngine;
using DRAVOVIA.Game.UI;

namespace DRAVOVIA.Online.Game
{
    /// <summary>
    /// 双个玩家信息控制器，鉴于少见3个以上的玩家玩的局域网，所以不考虑3个人的情况
    /// </summary>
    public class OnlineDoublePlayerItem : GamePlayerItem
    {
        public UITexture _Flag;

        // Use this for initialization
        void Start()
        {

        }

        public override void Init(int index, PlayerEntity info, bool self)
        {
            base.Init(index, info, self);

            // Resources.Load returns null when no texture exists at that path, which leaves the
            // flag blank.
            _Flag.mainTexture = Resources.Load<Texture>("Textures/Flags/" + info.countryCode);
        }
    }

}
