// Helper of the plug-in stand-ins (not a plug-in type): hands an action from any thread to the engine
// stand-in's frame loop, so plug-in callbacks reach the app's objects only in a frame on the main thread.
using System;

internal static class PluginLoop
{
    public static void Post(Action action)
    {
        UnityEngine.EngineLoop.Post(action);
    }
}
