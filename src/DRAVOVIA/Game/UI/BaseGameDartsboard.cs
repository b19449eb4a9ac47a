using DRAVOVIA.Game;
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Game.UI
{
    /// <summary>
    /// ダーツボードをコントロールする機能の実装
    /// </summary>
    public abstract class BaseGameDartsboard : MonoBehaviour
    {
        /// <summary>
        /// 初期化
        /// </summary>
        public abstract void Init();
        /// <summary>
        /// Index番目のダーツを返す
        /// </summary>
        /// <param name="index">Index.</param>
        public abstract GameObject GetDart(int index);
        /// <summary>
        /// 初期化
        /// </summary>
        public abstract void Clean();
        /// <summary>
        /// ダーツボードの表示を更新する。
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="key">Key.</param>
        public abstract void Refresh(int index, string key);
        /// <summary>
        /// 現在のRoundをすべて更新する。
        /// </summary>
        public virtual void RefreshAll()
        {
            // Dart indexes start at 1.
            var keys = GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound);
            int index = 1;
            foreach (string key in keys)
            {
                // Stops at the first empty key, so darts after a gap are not redrawn.
                if (key == null || key.Equals(string.Empty))
                {
                    return;
                }
                Refresh(index, key);
                index++;
            }
        }
    }
}
