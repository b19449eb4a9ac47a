// Stand-in for the native iBeacon plug-in (the phone's beacon monitoring): when a shop's beacon comes in range it
// tells the "BeaconCore" object, through UnitySendMessage as the native side would, that the region was entered
// (didRegionChange "enter") and which beacon it found (OnBeaconFound "name,uuid,major,minor"); leaving the region
// sends didRegionChange "exit".
using UnityEngine;

namespace BoardStandIn
{
    public static class IBeaconPlugin
    {
        public const string RECEIVER = "BeaconCore";

        public static void Enter(string name, string uuid, int major, int minor)
        {
            AndroidJavaStandIns.UnitySendMessage(RECEIVER, "didRegionChange", "enter");
            AndroidJavaStandIns.UnitySendMessage(RECEIVER, "OnBeaconFound", name + "," + uuid + "," + major + "," + minor);
        }

        public static void Exit()
        {
            AndroidJavaStandIns.UnitySendMessage(RECEIVER, "didRegionChange", "exit");
        }

        // A typed line: "<name> <uuid> <major> <minor>", or "exit".
        public static bool Do(string line)
        {
            string[] w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 1 && w[0] == "exit")
            {
                Exit();
                return true;
            }
            if (w.Length != 4 || !int.TryParse(w[2], out int major) || !int.TryParse(w[3], out int minor))
            {
                return false;
            }
            Enter(w[0], w[1], major, minor);
            return true;
        }
    }
}
