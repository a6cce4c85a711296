using VelleMex.Sound;
using VelleMex.World.Block;

namespace VelleMex.Entity.AI
{
    /// <summary>
    /// Finds a torch, walks to it and tells
    /// </summary>
    public class EntityAIFindTorch : EntityAIFindItem
    {
        public EntityAIFindTorch(EntityLiving entity, float probability = .02f, float speed = 1f) : base(entity, probability, speed) { }

        protected override bool Check(int x, int y, int z) => CheckBlock(x, y, z, EnumBlock.Torch);

        protected override void Action() => entity.PlaySoundSay(EnumSoundSay.Tell);
    }
}
