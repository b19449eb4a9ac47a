using UnityEngine;
using System;

namespace DigitalRuby.PyroParticles
{
    /// <summary>
    /// Simple structure for a float that can be between the range of a minimum and maximum value
    /// </summary>
    [Serializable]
    public struct RangeOfFloats
    {
        /// <summary>
        /// Minimum value
        /// </summary>
        public float Minimum;

        /// <summary>
        /// Maximum value
        /// </summary>
        public float Maximum;
    }
}
