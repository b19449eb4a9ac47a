/*
 * Lights factory test LEDs by writing one of five fixed four-byte commands through
 * GBBleCoreForFactory.Me. Start subscribes OnTalking to that object's incoming messages, which
 * turns each message into a command index. The public LightUp1 to LightUp5 methods send commands 0
 * to 4 directly, for callers wired to them.
 */
using UnityEngine;
using DRAVOVIA.Factory;

namespace DRAVOVIA.Factory
{
    public class LEDLightControllorForFactory : MonoBehaviour
    {
        readonly byte[][] ValArray = new byte[][]
        {
            new byte[] { 0x55, 0x00, 0x01, 0x54 },
            new byte[] { 0x55, 0x00, 0x02, 0x57 },
            new byte[] { 0x55, 0x00, 0x03, 0x56 },
            new byte[] { 0x55, 0x00, 0x04, 0x51 },
            new byte[] { 0x55, 0x00, 0x05, 0x50 },
        };

        void Start()
        {
            GBBleCoreForFactory.Me.OnTalking_Callback += OnTalking;
        }

        /// <summary>
        /// "LOW" and "OK" send nothing; "4.0@" sends entry 0, "8.0@" entry 1, "8.4@" entry 3,
        /// "3.6@" entry 4, and any other text falls back to entry 2.
        /// </summary>
        void OnTalking(string key)
        {
            if (key.Equals("LOW") || key.Equals("OK")) return;

            if (key.Equals("4.0@"))
            {
                LightUp(0);
            }
            else if (key.Equals("8.0@"))
            {
                LightUp(1);
            }
            else if (key.Equals("8.4@"))
            {
                LightUp(3);
            }
            else if (key.Equals("3.6@"))
            {
                LightUp(4);
            }
            else
            {
                LightUp(2);
            }
        }

        public void LightUp1()
        {
            LightUp(0);
        }

        public void LightUp2()
        {
            LightUp(1);
        }

        public void LightUp3()
        {
            LightUp(2);
        }

        public void LightUp4()
        {
            LightUp(3);
        }

        public void LightUp5()
        {
            LightUp(4);
        }

        /// <summary>
        /// index must be 0 to 4; any other value throws before anything is written.
        /// </summary>
        public void LightUp(int index)
        {
            Log.i("light up!");
            GBBleCoreForFactory.Me.WriteData(ValArray[index]);
        }
    }
}
