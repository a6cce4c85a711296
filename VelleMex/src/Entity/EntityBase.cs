/*
 * Base for entities. It holds position, motion and age. Each Update applies gravity, moves the
 * entity through the world in small steps with block collision and step-up, then applies friction.
 * Collision uses an axis-aligned box width wide and height tall, with its bottom at Position,
 * tested against every block cell it overlaps. Only position and motion are saved here.
 */
using System;
using VelleMex.Glm;
using VelleMex.NBT;
using VelleMex.Util;
using VelleMex.World;
using VelleMex.World.Block;

namespace VelleMex.Entity
{
    /// <summary>
    /// Position and movement with gravity and collision against blocks
    /// </summary>
    public abstract class EntityBase
    {
        public ushort Id { get; set; }
        public WorldBase World { get; }
        /// <summary>
        /// Feet position: the bounding box starts at this y.
        /// </summary>
        public vec3 Position;
        /// <summary>
        /// Both are set to Position at the start of each Update, before moving.
        /// </summary>
        public vec3 PositionPrev;
        public vec3 LastTickPos;
        public vec3 Motion;
        public bool OnGround { get; protected set; }
        public bool IsDead { get; private set; }
        /// <summary>
        /// Ticks lived
        /// </summary>
        public int EntityAge { get; protected set; }
        /// <summary>
        /// How many blocks it can step up
        /// </summary>
        public float StepHeight { get; protected set; }
        /// <summary>
        /// Seeded from the world's random generator at construction, so each entity gets its own
        /// sequence.
        /// </summary>
        protected Rand rand;
        protected EnumEntities type;
        protected float width = .6f;
        protected float height = 1.8f;

        protected EntityBase(WorldBase world)
        {
            World = world;
            rand = new Rand(world.Rnd.Next());
        }

        public AxisAlignedBB BoundingBox => GetBoundingBox(Position);

        private AxisAlignedBB GetBoundingBox(vec3 pos) => new AxisAlignedBB(new vec3(pos.x - width / 2, pos.y, pos.z - width / 2),
            new vec3(pos.x + width / 2, pos.y + height, pos.z + width / 2));

        public EnumEntities GetEntityType() => type;

        public void SetDead() => IsDead = true;

        public bool IsInWater() => World.GetBlockState(GetBlockPos()).GetBlock().Material.EMaterial == EnumMaterial.Water;

        public virtual bool IsInvisible() => false;

        public void SetPosition(vec3 pos) => Position = pos;

        public vec3 GetPositionCenter() => new vec3(Position.x, Position.y + height / 2f, Position.z);

        /// <summary>
        /// The eyes are at 85% of height, for example 1.53 above the feet with the default 1.8.
        /// </summary>
        public vec3 GetPositionEyes() => new vec3(Position.x, Position.y + height * .85f, Position.z);

        public BlockPos GetBlockPos() => new BlockPos(Position);

        /// <summary>
        /// Distance to the block's centre.
        /// </summary>
        public float GetDistance(BlockPos pos) => glm.distance(Position, pos.ToVec3Center());

        public float GetDistanceToEntity(EntityBase entity) => glm.distance(Position, entity.Position);

        public float GetDistanceSq(float x, float y, float z)
        {
            vec3 d = Position - new vec3(x, y, z);
            return d.x * d.x + d.y * d.y + d.z * d.z;
        }

        public virtual void Update()
        {
            EntityAge++;
            LastTickPos = PositionPrev = Position;
            // Gravity is weaker in water, 0.02 instead of 0.08 per tick, judged by the block at
            // the feet.
            Motion.y -= IsInWater() ? .02f : .08f;
            MoveEntity(Motion);
            // Friction uses OnGround as set by this move. Horizontal speed keeps 60% on the ground
            // and 91% in the air, and vertical speed keeps 98%.
            float friction = OnGround ? .6f : .91f;
            Motion = new vec3(Motion.x * friction, Motion.y * .98f, Motion.z * friction);
        }

        /// <summary>
        /// Moves in steps of at most half a block; a block in the way stops the motion on that axis
        /// </summary>
        private void MoveEntity(vec3 motion)
        {
            // Splits the move into steps that each cover at most half a block on any axis. For
            // example, a largest component of 1.2 gives 3 steps of 0.4.
            int steps = (int)(Math.Max(Math.Abs(motion.x), Math.Max(Math.Abs(motion.y), Math.Abs(motion.z))) * 2f) + 1;
            motion = motion * (1f / steps);
            bool ground = false;
            for (int i = 0; i < steps; i++)
            {
                vec3 pos = Position;
                // Vertical first, then x, then z. Each axis is checked separately, so a blocked
                // axis does not cancel the others.
                pos.y += motion.y;
                if (IsCollided(pos))
                {
                    ground = motion.y < 0;
                    // Falling into a block snaps the feet to the top of the cell entered, if that
                    // spot is free. Otherwise, and when moving up, y stays where it was.
                    pos.y = ground && !IsCollided(new vec3(pos.x, Mth.Floor(pos.y) + 1, pos.z)) ? Mth.Floor(pos.y) + 1 : Position.y;
                    // Both the per-step copy and the stored Motion are zeroed, so later steps and
                    // the next tick stop on that axis.
                    motion.y = Motion.y = 0;
                }
                // Step-up is allowed when landing in this move or when already on the ground from
                // the last one.
                if (!TryMove(ref pos, new vec3(pos.x + motion.x, pos.y, pos.z), ground || OnGround))
                {
                    motion.x = Motion.x = 0;
                }
                if (!TryMove(ref pos, new vec3(pos.x, pos.y, pos.z + motion.z), ground || OnGround))
                {
                    motion.z = Motion.z = 0;
                }
                Position = pos;
            }
            // True only if some step hit a block while moving down; a tick with no downward
            // collision clears it.
            OnGround = ground;
        }

        /// <summary>
        /// Tries next. If that is blocked and step-up is allowed, it tries whole block levels above
        /// pos up to StepHeight, so a StepHeight below 1 never steps.
        /// </summary>
        private bool TryMove(ref vec3 pos, vec3 next, bool ground)
        {
            if (!IsCollided(next))
            {
                pos = next;
                return true;
            }
            for (int s = 1; ground && s <= StepHeight; s++)
            {
                vec3 up = new vec3(next.x, Mth.Floor(pos.y) + s, next.z);
                if (!IsCollided(up))
                {
                    pos = up;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scans every block cell the box overlaps. The upper bounds are strict, so a box ending
        /// exactly on a block edge does not touch the next cell.
        /// </summary>
        private bool IsCollided(vec3 pos)
        {
            AxisAlignedBB aabb = GetBoundingBox(pos);
            for (int x = Mth.Floor(aabb.Min.x); x < aabb.Max.x; x++)
            {
                for (int y = Mth.Floor(aabb.Min.y); y < aabb.Max.y; y++)
                {
                    for (int z = Mth.Floor(aabb.Min.z); z < aabb.Max.z; z++)
                    {
                        BlockState state = World.GetBlockState(new BlockPos(x, y, z));
                        if (state.GetBlock().IsCollidable(state.met))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public virtual void WriteEntityToNBT(TagCompound nbt)
        {
            // Only position and motion are stored, and ReadEntityFromNBT casts both back to vec3.
            nbt["Pos"] = Position;
            nbt["Motion"] = Motion;
        }

        public virtual void ReadEntityFromNBT(TagCompound nbt)
        {
            Position = (vec3)nbt["Pos"];
            Motion = (vec3)nbt["Motion"];
        }
    }
}
