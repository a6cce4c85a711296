/*
 * Shared world state for block and entity access. Block calls split a position into a chunk (x >>
 * 4, z >> 4) and a column inside it (x & 15, z & 15), so x = -17 lands in chunk -2 at local 15.
 * Entity lookups filter LoadedEntityList. Tick updates entities before removing the dead. A
 * subclass must set ChunkPr before any block call.
 */
using System.Collections.Generic;
using System.Linq;
using VelleMex.Entity;
using VelleMex.Entity.List;
using VelleMex.Glm;
using VelleMex.Sound;
using VelleMex.TileEntity.List;
using VelleMex.Util;
using VelleMex.World.Block;
using VelleMex.World.Chunk;

namespace VelleMex.World
{
    /// <summary>
    /// Chunks, blocks and entities
    /// </summary>
    public abstract class WorldBase
    {
        public Rand Rnd { get; }
        public bool IsRemote { get; protected set; }
        public ChunkProvider ChunkPr { get; protected set; }
        public ListEntity LoadedEntityList { get; } = new ListEntity();
        /// <summary>
        /// Incremented before each spawn, so the first entity gets id 1.
        /// </summary>
        private ushort lastId;

        protected WorldBase(Rand rnd) => Rnd = rnd;

        public BlockState GetBlockState(BlockPos pos)
        {
            ChunkBase chunk = ChunkPr.GetChunk(pos.X >> 4, pos.Z >> 4);
            // An unloaded chunk reads as a default BlockState.
            return chunk == null ? new BlockState() : chunk.GetBlockState(pos.X & 15, pos.Y, pos.Z & 15);
        }

        public void SetBlockState(BlockPos pos, BlockState state)
        {
            ChunkPr.GetChunk(pos.X >> 4, pos.Z >> 4).SetBlockState(pos.X & 15, pos.Y, pos.Z & 15, state);
        }

        public TileEntityStorage GetTileEntity(BlockPos pos)
        {
            return ChunkPr.GetChunk(pos.X >> 4, pos.Z >> 4).GetTileEntity(pos.X & 15, pos.Y, pos.Z & 15);
        }

        /// <summary>
        /// Light at a block: x from the block, y the sky
        /// </summary>
        public vec2 GetLightBrightness(BlockPos pos)
        {
            return ChunkPr.GetChunk(pos.X >> 4, pos.Z >> 4).GetLight(pos.X & 15, pos.Y, pos.Z & 15);
        }

        /// <summary>
        /// No block that stops movement on the line between the points
        /// </summary>
        public bool IsLineFree(vec3 from, vec3 to)
        {
            // Samples about four points per block along the segment and skips both ends. A
            // distance of 2 gives steps = 9 and tests fractions 1/9 to 8/9. Under 0.25 blocks
            // nothing is tested and the line counts as free.
            int steps = (int)(glm.distance(from, to) * 4f) + 1;
            for (int i = 1; i < steps; i++)
            {
                BlockState state = GetBlockState(new BlockPos(from + (to - from) * (i / (float)steps)));
                if (state.GetBlock().IsCollidable(state.met))
                {
                    return false;
                }
            }
            return true;
        }

        public List<EntityBase> GetEntitiesWithinAABB(ChunkBase.EnumEntityClassAABB classAABB, AxisAlignedBB aabb, int idExcept)
        {
            return LoadedEntityList.Values.Where(e => e.Id != idExcept && !e.IsDead && IsClass(e, classAABB)
                && e.BoundingBox.IntersectsWith(aabb)).ToList();
        }

        private static bool IsClass(EntityBase entity, ChunkBase.EnumEntityClassAABB classAABB)
        {
            // EntityItem and EntityPlayer match only their own class; every other classAABB value
            // matches any EntityLiving.
            return classAABB == ChunkBase.EnumEntityClassAABB.EntityItem ? entity is EntityItem
                : classAABB == ChunkBase.EnumEntityClassAABB.EntityPlayer ? entity is EntityPlayer : entity is EntityLiving;
        }

        /// <summary>
        /// Nearest entity within distance; isVisible wants it seen from the entity's eyes
        /// </summary>
        public EntityBase FindNearestEntityByDistance(ChunkBase.EnumEntityClassAABB classAABB, float distance, EntityBase entity, bool isVisible)
        {
            EntityBase nearest = null;
            // The expanded box only narrows the candidates. distance then shrinks to each closer
            // hit, so the last one kept is the nearest, and ties go to the first found.
            foreach (EntityBase e in GetEntitiesWithinAABB(classAABB, entity.BoundingBox.Expand(new vec3(distance)), entity.Id))
            {
                float d = entity.GetDistanceToEntity(e);
                if (d < distance && (!isVisible || IsLineFree(entity.GetPositionEyes(), e.GetPositionCenter())))
                {
                    distance = d;
                    nearest = e;
                }
            }
            return nearest;
        }

        public void SpawnEntityInWorld(EntityBase entity)
        {
            // The entity is in the list with its id before BeforeDrop runs, and BeforeDrop runs
            // only for EntityLiving.
            entity.Id = ++lastId;
            LoadedEntityList.Add(entity.Id, entity);
            (entity as EntityLiving)?.BeforeDrop();
        }

        public abstract void PlaySound(AssetsSample sample, vec3 pos, float volume, float pitch);

        /// <summary>
        /// A loud ignite plays at volume 1 and a quiet one at 0.5, both at pitch 1.
        /// </summary>
        public void PlaySoundFireIgnite(vec3 pos, bool loud) => PlaySound(AssetsSample.FireIgnite, pos, loud ? 1f : .5f, 1f);

        /// <summary>
        /// Updates the living entities and removes the dead
        /// </summary>
        public virtual void Tick()
        {
            // Iterates a snapshot, so entities spawned during Update do not break the loop; they
            // wait for the next tick. An entity killed earlier in the pass is skipped.
            foreach (EntityBase entity in LoadedEntityList.Values.ToList())
            {
                if (!entity.IsDead)
                {
                    entity.Update();
                }
            }
            // Dead entities are removed only after all updates, from a second snapshot, so each
            // stays in the list by id until then.
            foreach (EntityBase entity in LoadedEntityList.Values.Where(e => e.IsDead).ToList())
            {
                LoadedEntityList.Remove(entity.Id);
            }
        }
    }
}
