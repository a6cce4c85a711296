/*
 * One textured face of an item model. The texture number, UV rectangle and size are set at
 * construction; the side, the flip and a box of two corners are set by SetSide.
 */
using VelleMex.Util;

namespace VelleMex.Resource
{
    /// <summary>
    /// A side of an item model for the renderer: texture and box
    /// </summary>
    public class ItemQuadSide
    {
        public int NumberTexture { get; }
        public int[] UV { get; }
        public int Size { get; }
        public Pole Side { get; private set; }
        public bool Invert { get; private set; }
        public int[] Box { get; private set; }

        public ItemQuadSide(int numberTexture, int u1, int v1, int u2, int v2, int size)
        {
            NumberTexture = numberTexture;
            UV = new[] { u1, v1, u2, v2 };
            Size = size;
        }

        /// <summary>
        /// Returns this for chaining; until SetSide is called, Box is null and Side is Pole.All.
        /// </summary>
        public ItemQuadSide SetSide(Pole side, bool invert, int x1, int y1, int z1, int x2, int y2, int z2)
        {
            Side = side;
            Invert = invert;
            Box = new[] { x1, y1, z1, x2, y2, z2 };
            return this;
        }
    }
}
