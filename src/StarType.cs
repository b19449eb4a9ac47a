/*
 * Three ranks of star: First, Second and Third, numbered 0 to 2.
 */
using UnityEngine;

public enum StarType
{
	First,
	Second,
	Third,
}
