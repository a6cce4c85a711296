namespace VelleMex.World.Item
{
    /// <summary>
    /// Particles the server sends to clients
    /// </summary>
    public enum EnumParticle
    {
        Smoke, ItemPart
    }
}
