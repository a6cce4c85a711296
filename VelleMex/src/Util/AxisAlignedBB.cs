/*
 * Immutable box given by its minimum and maximum corners.
 */
using VelleMex.Glm;

namespace VelleMex.Util
{
    public class AxisAlignedBB
    {
        public vec3 Min { get; }
        public vec3 Max { get; }

        public AxisAlignedBB(vec3 min, vec3 max)
        {
            Min = min;
            Max = max;
        }

        /// <summary>
        /// The box grown by vec on each side
        /// </summary>
        public AxisAlignedBB Expand(vec3 vec) => new AxisAlignedBB(Min - vec, Max + vec);

        /// <summary>
        /// Uses strict comparisons, so boxes that only touch do not intersect: one ending at x = 1
        /// and another starting at x = 1 give false.
        /// </summary>
        public bool IntersectsWith(AxisAlignedBB other) => other.Max.x > Min.x && other.Min.x < Max.x
            && other.Max.y > Min.y && other.Min.y < Max.y && other.Max.z > Min.z && other.Min.z < Max.z;
    }
}
