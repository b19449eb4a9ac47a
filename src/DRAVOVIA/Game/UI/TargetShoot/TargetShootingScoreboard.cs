/*
 * Scoreboard base that adds a TurnFinish flag for callers to set at turn end.
 */
using UnityEngine;

using TeldaDor;
using static TeldaDor.GameJudge;
using DRAVOVIA.Game.UI.TargetShooting;

namespace DRAVOVIA.Game.UI.TargetShoot
{
	public abstract class TargetShootingScoreboard : BaseGameScoreboard
	{
		public bool TurnFinish;
	}
}
