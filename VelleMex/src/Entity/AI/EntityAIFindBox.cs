/*
 * Box-seeking task for a poacher. The base search matches Box blocks and, on arrival, the tile
 * entity at the found position goes to the poacher's Box method.
 */
using VelleMex.Entity.List;
using VelleMex.World;
using VelleMex.World.Block;

namespace VelleMex.Entity.AI
{
    /// <summary>
    /// Finds a box, walks to it and checks it
    /// </summary>
    public class EntityAIFindBox : EntityAIFindItem
    {
        private readonly EntityPoacher poacher;

        public EntityAIFindBox(EntityPoacher entity, float probability, float speed) : base(entity, probability, speed) => poacher = entity;

        protected override bool Check(int x, int y, int z) => CheckBlock(x, y, z, EnumBlock.Box);

        protected override void Action() => poacher.Box((WorldServer)entity.World, entity.World.GetTileEntity(blockPos));
    }
}
