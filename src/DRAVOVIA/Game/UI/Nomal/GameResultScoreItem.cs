/*
 * Overrides the score row's initialisation with an empty body, so a player passed in changes
 * nothing here.
 */
using TeldaDor;
using TeldaDor.NGUI;
using UnityEngine;

namespace DRAVOVIA.Game.UI.Nomal
{
    public class GameResultScoreItem : BaseGameResultScoreItem
    {
        void Start()
        {
        }

        public override void Init(GBPlayer player)
        {

        }
    }
}
