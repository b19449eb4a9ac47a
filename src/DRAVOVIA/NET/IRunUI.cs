/*
 * Work is handed over as a parameterless void Runable delegate to runInUiThread.
 */
namespace DRAVOVIA.NET
{
    /// <summary>
    /// メイン以外のスレッドからunityを操作する
    /// </summary>
    public interface IRunUI
    {
        void runInUiThread(Runable pFun);
    }

    public delegate void Runable();
}
