/*
 * The six faces of a cube, plus All, which is the default value.
 */
namespace VelleMex.Util
{
    public enum Pole
    {
        All, Up, Down, East, West, North, South
    }
}
