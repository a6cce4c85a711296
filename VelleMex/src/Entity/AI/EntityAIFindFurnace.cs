using VelleMex.World.Block;

namespace VelleMex.Entity.AI
{
    /// <summary>
    /// Finds a furnace and warms up by it
    /// </summary>
    public class EntityAIFindFurnace : EntityAIFindItem
    {
        public EntityAIFindFurnace(EntityLiving entity, float probability = .02f, float speed = 1f) : base(entity, probability, speed) { }

        protected override bool Check(int x, int y, int z) => CheckBlock(x, y, z, EnumBlock.Furnace);

        protected override void Action() => entity.HealthAdd(5f);
    }
}
