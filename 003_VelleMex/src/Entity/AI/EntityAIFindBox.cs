using VelleMex.Entity.List;
using VelleMex.World;
using VelleMex.World.Block;

namespace VelleMex.Entity.AI
{
    /// <summary>
    /// Ищет ящик, подходит и проверяет его
    /// </summary>
    public class EntityAIFindBox : EntityAIFindItem
    {
        private readonly EntityPoacher poacher;

        public EntityAIFindBox(EntityPoacher entity, float probability, float speed) : base(entity, probability, speed) => poacher = entity;

        protected override bool Check(int x, int y, int z) => CheckBlock(x, y, z, EnumBlock.Box);

        protected override void Action() => poacher.Box((WorldServer)entity.World, entity.World.GetTileEntity(blockPos));
    }
}
