/*
 * Kinds of entity; each entity class sets its own value in type.
 */
namespace VelleMex.Entity
{
    public enum EnumEntities
    {
        Player, Poacher, Pakan, Chemoglot, Item, Piece, Particle
    }
}
