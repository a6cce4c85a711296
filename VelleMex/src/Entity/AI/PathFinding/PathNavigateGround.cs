/*
 * Ground navigator whose straight-line check samples points along the line from start to end, half
 * a block above the line. It refuses the line if a sample falls in water it may not enter or in a
 * closed door it may not pass.
 */
using VelleMex.Glm;
using VelleMex.Util;
using VelleMex.World;
using VelleMex.World.Block;

namespace VelleMex.Entity.AI.PathFinding
{
    /// <summary>
    /// Ground navigator: water and closed doors on the way as its flags say
    /// </summary>
    public class PathNavigateGround : PathNavigate
    {
        private bool canSwim;
        private bool avoidWater = true;
        private bool throughDoor;

        public PathNavigateGround(EntityLiving entity, WorldBase world) : base(entity, world) { }

        public void CanSwim(bool canSwim) => this.canSwim = canSwim;

        public void SetAvoidWater(bool avoidWater) => this.avoidWater = avoidWater;

        public void SetThroughDoor(bool throughDoor) => this.throughDoor = throughDoor;

        protected override bool CanNavigate(vec3 from, vec3 to)
        {
            // Sample count, for example: 3 blocks gives 3*2+1 = 7 samples, about 0.43 blocks
            // apart, with the last exactly at to.
            int steps = (int)(glm.distance(from, to) * 2f) + 1;
            for (int i = 1; i <= steps; i++)
            {
                BlockState state = world.GetBlockState(new BlockPos(from + (to - from) * (i / (float)steps) + new vec3(0, .5f, 0)));
                EnumMaterial material = state.GetBlock().Material.EMaterial;
                // Water blocks the line unless avoidWater is off and swimming is on. A door counts
                // as closed when bit 0 of met is clear.
                if (material == EnumMaterial.Water && (avoidWater || !canSwim) || material == EnumMaterial.Door && (state.met & 1) == 0 && !throughDoor)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
