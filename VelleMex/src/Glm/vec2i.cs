/*
 * A mutable integer pair; ChunkProvider keys chunks by it using default struct equality.
 */
namespace VelleMex.Glm
{
    public struct vec2i
    {
        public int x;
        public int y;

        public vec2i(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString() => x + "; " + y;
    }
}
