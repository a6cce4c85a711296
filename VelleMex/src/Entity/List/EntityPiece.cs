/*
 * A fast projectile launched from the thrower's eyes in the direction of the thrower's head yaw
 * and pitch. Each Update ages it and moves it in 12 equal substeps. It dies on the first
 * collidable block or on the first living entity whose box it touches. A hit deals 10 Piece damage
 * credited to the thrower, on a body part chosen by how high on the target it struck. Gravity
 * lowers the vertical motion after each tick's movement, and the piece dies after 100 ticks in any
 * case.
 */
using System;
using VelleMex.Glm;
using VelleMex.Inventory;
using VelleMex.Item;
using VelleMex.World;
using VelleMex.World.Block;
using VelleMex.World.Chunk;

namespace VelleMex.Entity.List
{
    /// <summary>
    /// A shot: from the thrower's eyes along its head's rotation, hurts the first living entity in its way
    /// </summary>
    public class EntityPiece : EntityBase
    {
        private readonly EntityLiving thrower;
        public EnumItem Item { get; private set; }

        public EntityPiece(WorldServer world, EntityLiving thrower) : base(world)
        {
            type = EnumEntities.Piece;
            width = height = .1f;
            this.thrower = thrower;
            Position = thrower.GetPositionEyes();
            float yaw = thrower.RotationYawHead;
            float pitch = thrower.RotationPitch;
            // Yaw and pitch are in radians. The direction has length 1, since sin²y·cos²p +
            // cos²y·cos²p + sin²p = 1, and is scaled to 3 units a tick; yaw 0 and pitch 0 give (0,
            // 0, 3).
            Motion = new vec3((float)(Math.Sin(yaw) * Math.Cos(pitch)), (float)Math.Sin(pitch), (float)(Math.Cos(yaw) * Math.Cos(pitch))) * 3f;
        }

        public void SetItem(EnumItem item) => Item = item;

        public override void Update()
        {
            // base.Update is not called, so this override keeps its own previous position and age.
            LastTickPos = PositionPrev = Position;
            if (++EntityAge > 100)
            {
                SetDead();
            }
            // Each substep moves 1/12 of the motion, 0.25 units at launch speed, so blocks and
            // entities are checked along the path rather than only at its end.
            for (int i = 0; i < 12 && !IsDead; i++)
            {
                Position = Position + Motion * (1f / 12f);
                BlockState state = World.GetBlockState(GetBlockPos());
                if (state.GetBlock().IsCollidable(state.met))
                {
                    SetDead();
                }
                foreach (EntityBase entity in World.GetEntitiesWithinAABB(ChunkBase.EnumEntityClassAABB.EntityLiving, BoundingBox, thrower.Id))
                {
                    // Height of the hit above the target's feet, as a fraction of its height. Feet
                    // at 10 and top at 11.8, hit at 11.0, give 0.56, which is above 0.45, so Body.
                    float part = (Position.y - entity.Position.y) / (entity.BoundingBox.Max.y - entity.Position.y);
                    ((EntityLiving)entity).AttackEntityFrom(EnumDamageSource.Piece, 10f, thrower, part > .8f ? EnumBodyDamage.Head
                        : part > .45f ? EnumBodyDamage.Body : part > .2f ? EnumBodyDamage.Legs : EnumBodyDamage.Feet);
                    // Only the first entity found is hurt; then the piece is gone.
                    SetDead();
                    break;
                }
            }
            // Applied after moving, so the first tick flies straight along the launch direction.
            Motion.y -= .02f;
        }
    }
}
