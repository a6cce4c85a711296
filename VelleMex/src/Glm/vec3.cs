/*
 * A mutable value type of three floats with component-wise addition, subtraction and scaling; each
 * operator returns a new vector.
 */
using System;

namespace VelleMex.Glm
{
    public struct vec3
    {
        public float x;
        public float y;
        public float z;

        public vec3(float s)
        {
            x = y = z = s;
        }

        public vec3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static vec3 operator +(vec3 a, vec3 b) => new vec3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static vec3 operator -(vec3 a, vec3 b) => new vec3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static vec3 operator *(vec3 a, float s) => new vec3(a.x * s, a.y * s, a.z * s);

        /// <summary>
        /// Unit vector of the same direction; zero stays zero
        /// </summary>
        public vec3 normalize()
        {
            float length = (float)Math.Sqrt(x * x + y * y + z * z);
            // A zero length would divide by zero, so the zero vector is returned unchanged; (3, 0,
            // 4) has length 5 and becomes (0.6, 0, 0.8).
            return length > 0 ? this * (1f / length) : this;
        }

        /// <summary>
        /// Two decimals per part, formatted with the current culture.
        /// </summary>
        public override string ToString() => x.ToString("0.00") + "; " + y.ToString("0.00") + "; " + z.ToString("0.00");
    }
}
