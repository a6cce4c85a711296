/*
 * Float helpers; Floor rounds toward negative infinity, so -0.5 gives -1 where an int cast gives
 * 0.
 */
using System;

namespace VelleMex.Glm
{
    public static class Mth
    {
        public static int Floor(float value) => (int)Math.Floor(value);

        public static float Sqrt(float value) => (float)Math.Sqrt(value);
    }
}
