/*
 * Award display takes a list of keys and gives back a bool through its out parameter.
 */
using System.Collections.Generic;

namespace DRAVOVIA.Game
{
    /// <summary>
    /// アワードを制御する処理を定義したもの
    /// </summary>
    public interface IAwardControllor
    {
        void ShowAward(List<string> keys, out bool result);
    }
}
