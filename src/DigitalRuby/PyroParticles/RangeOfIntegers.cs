using UnityEngine;
using System;

namespace DigitalRuby.PyroParticles
{
    /// <summary>
    /// Simple structure for an integer that can be between two values (inclusive)
    /// </summary>
    [Serializable]
    public struct RangeOfIntegers
    {
        /// <summary>
        /// The minimum
        /// </summary>
        public int Minimum;

        /// <summary>
        /// The maximum
        /// </summary>
        public int Maximum;
    }
}
