/*
 * Singing task. When the entity's Aggressive() result matches the configured flag, it has the
 * given chance on each check to play the sing sound once.
 */
using VelleMex.Sound;

namespace VelleMex.Entity.AI
{
    /// <summary>
    /// With the probability sings while the entity's aggression equals aggressive
    /// </summary>
    public class EntityAISing : EntityAIBase
    {
        private readonly float probability;
        private readonly bool aggressive;

        public EntityAISing(EntityLiving entity, float probability, bool aggressive)
        {
            this.entity = entity;
            this.probability = probability;
            this.aggressive = aggressive;
        }

        public override bool ShouldExecute() => entity.Aggressive() == aggressive && entity.World.Rnd.NextFloat() < probability;

        public override bool ContinueExecuting() => false;

        public override void StartExecuting() => entity.PlaySoundSay(EnumSoundSay.Sing);
    }
}
