namespace VelleMex.Util
{
    /// <summary>
    /// Сторона
    /// </summary>
    public enum Pole
    {
        All, Up, Down, East, West, North, South
    }
}
