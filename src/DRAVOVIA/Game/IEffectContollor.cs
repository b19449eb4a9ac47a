/*
 * Implementers show one effect chosen by a string key.
 */
namespace DRAVOVIA.Game
{
    /// <summary>
    /// エフェクトを制御する処理を定義したもの
    /// </summary>
    public interface IEffectContollor
    {
        void ShowEffect(string key);
    }
}
