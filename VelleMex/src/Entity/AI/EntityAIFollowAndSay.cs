/*
 * Task that, with the given chance on each check, picks the nearest visible player within 16
 * blocks. It starts only if a path to that player can be made. On start the entity says its
 * come-over line, and the task keeps running until navigation has no path.
 */
using VelleMex.Sound;
using VelleMex.World.Chunk;

namespace VelleMex.Entity.AI
{
    /// <summary>
    /// With the probability walks to the nearest player and calls him
    /// </summary>
    public class EntityAIFollowAndSay : EntityAIBase
    {
        private readonly float probability;
        private readonly float speed;

        public EntityAIFollowAndSay(EntityLiving entity, float probability, float speed)
        {
            this.entity = entity;
            this.probability = probability;
            this.speed = speed;
            SetMutexBits(1);
        }

        public override bool ShouldExecute()
        {
            if (entity.World.Rnd.NextFloat() >= probability)
            {
                return false;
            }
            EntityBase player = entity.World.FindNearestEntityByDistance(ChunkBase.EnumEntityClassAABB.EntityPlayer, 16f, entity, true);
            // The path is set here in the check, so StartExecuting only has to play the sound.
            return player != null && entity.GetNavigator().TryMoveToXYZ(player.Position.x, player.Position.y, player.Position.z, speed, true);
        }

        public override void StartExecuting() => entity.PlaySoundSay(EnumSoundSay.ComeOver);

        public override bool ContinueExecuting() => !entity.GetNavigator().NoPath();
    }
}
