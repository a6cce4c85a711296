/*
 * Float constants and Euclidean distance helpers: the distance from (0, 0, 0) to (3, 4, 0) is 5;
 * the vec2i overload computes in floats.
 */
using System;

namespace VelleMex.Glm
{
    public static class glm
    {
        public const float pi = (float)Math.PI;
        public const float pi15 = pi / 15f;
        public const float pi20 = pi / 20f;

        public static float distance(vec3 a, vec3 b)
        {
            vec3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static float distance(vec2i a, vec2i b)
        {
            float x = a.x - b.x;
            float y = a.y - b.y;
            return (float)Math.Sqrt(x * x + y * y);
        }
    }
}
