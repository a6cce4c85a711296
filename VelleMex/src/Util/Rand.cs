/*
 * A seeded Random with float and bool helpers; NextBool is true when Next(2) gives 0.
 */
using System;

namespace VelleMex.Util
{
    /// <summary>
    /// Seeded random numbers
    /// </summary>
    public class Rand : Random
    {
        public Rand(int seed) : base(seed) { }

        public float NextFloat() => (float)NextDouble();

        public bool NextBool() => Next(2) == 0;
    }
}
