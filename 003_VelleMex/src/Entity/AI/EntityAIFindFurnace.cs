using VelleMex.World.Block;

namespace VelleMex.Entity.AI
{
    /// <summary>
    /// Ищет печь и греется у неё
    /// </summary>
    public class EntityAIFindFurnace : EntityAIFindItem
    {
        public EntityAIFindFurnace(EntityLiving entity, float probability = .02f, float speed = 1f) : base(entity, probability, speed) { }

        protected override bool Check(int x, int y, int z) => CheckBlock(x, y, z, EnumBlock.Furnace);

        protected override void Action() => entity.HealthAdd(5f);
    }
}
