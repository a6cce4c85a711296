/*
 * A mutable value type of two floats; the single-argument constructor fills both parts with s.
 */
namespace VelleMex.Glm
{
    public struct vec2
    {
        public float x;
        public float y;

        public vec2(float s)
        {
            x = y = s;
        }

        public vec2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString() => x + "; " + y;
    }
}
