/*
 * Mutable integer block coordinates with value equality, so a BlockPos can key hash collections,
 * but a key must not be changed while stored.
 */
using VelleMex.Glm;

namespace VelleMex.Util
{
    public class BlockPos
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Z { get; set; }

        public BlockPos() { }

        public BlockPos(int x, int y, int z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Floors each coordinate: (-0.5, 64.9, 3.2) becomes (-1, 64, 3), the block that contains
        /// the point.
        /// </summary>
        public BlockPos(vec3 pos) : this(Mth.Floor(pos.x), Mth.Floor(pos.y), Mth.Floor(pos.z)) { }

        public BlockPos(BlockPos pos) : this(pos.X, pos.Y, pos.Z) { }

        /// <summary>
        /// Centre of the block: (1, 2, 3) gives (1.5, 2.5, 3.5).
        /// </summary>
        public vec3 ToVec3Center() => new vec3(X + .5f, Y + .5f, Z + .5f);

        public override bool Equals(object obj) => obj is BlockPos pos && pos.X == X && pos.Y == Y && pos.Z == Z;

        public override int GetHashCode() => (X * 31 + Y) * 31 + Z;

        public override string ToString() => X + "; " + Y + "; " + Z;
    }
}
