// Stand-in for the MGSdk logger: writes info lines to the engine's console.
namespace MGSdk
{
    public static class Log
    {
        public static void i(string message)
        {
            UnityEngine.Debug.Log(message);
        }
    }
}
