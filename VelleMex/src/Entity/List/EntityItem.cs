/*
 * An item stack lying in the world as a small 0.25 by 0.25 entity at the given position; it keeps
 * the stack object passed in rather than a copy.
 */
using VelleMex.Glm;
using VelleMex.Item;
using VelleMex.World;

namespace VelleMex.Entity.List
{
    /// <summary>
    /// An item lying in the world
    /// </summary>
    public class EntityItem : EntityBase
    {
        private readonly ItemStack stack;

        public EntityItem(WorldBase world, vec3 pos, ItemStack stack) : base(world)
        {
            type = EnumEntities.Item;
            width = height = .25f;
            Position = pos;
            this.stack = stack;
        }

        public ItemStack GetEntityItemStack() => stack;
    }
}
