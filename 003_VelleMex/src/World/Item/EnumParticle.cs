namespace VelleMex.World.Item
{
    /// <summary>
    /// Частицы, которые сервер отправляет клиентам
    /// </summary>
    public enum EnumParticle
    {
        Smoke, ItemPart
    }
}
