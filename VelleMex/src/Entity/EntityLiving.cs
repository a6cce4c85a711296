/*
 * Base class for living entities: it holds health and damage handling, remembered targets, a home
 * point, head rotation and the entity's own AI. On the server, each Update first drops stale
 * targets and then runs the AI tasks, the path navigator and the look helper in that order, before
 * the shared base update. On both sides, Update then plays footstep sounds based on distance
 * walked on the ground. AttackEntityFrom is the single place damage lands: it asks AttackCheck,
 * reduces the amount through ApplyArmor, records the attacker for the AI, and kills the entity at
 * zero health, paying experience to a player killer.
 */
using System;
using VelleMex.Entity.AI;
using VelleMex.Entity.AI.PathFinding;
using VelleMex.Entity.List;
using VelleMex.Glm;
using VelleMex.Inventory;
using VelleMex.NBT;
using VelleMex.Sound;
using VelleMex.Util;
using VelleMex.World;
using VelleMex.World.Block;

namespace VelleMex.Entity
{
    /// <summary>
    /// Health, damage, targets, home, head rotation and AI tasks
    /// </summary>
    public abstract class EntityLiving : EntityBase
    {
        /// <summary>
        /// Starts at GetHealthMax(). Only AttackEntityFrom lowers it, HealthAdd raises it up to the
        /// maximum, and ReadEntityFromNBT restores it.
        /// </summary>
        private float health;
        public float RotationYawHead { get; private set; }
        public float RotationPitch { get; private set; }
        /// <summary>
        /// Walking speed a tick
        /// </summary>
        public float speed = .1f;
        /// <summary>
        /// Never despawns
        /// </summary>
        protected bool persistenceRequired;
        /// <summary>
        /// Must hold at least one sample: SampleHurt indexes it with Rnd.Next(Length), which
        /// returns 0 for an empty array, and indexing then throws.
        /// </summary>
        protected AssetsSample[] samplesHurt = { AssetsSample.DamageHit1 };
        protected readonly EntityAITasks tasks = new EntityAITasks();
        private readonly PathNavigate navigator;
        private readonly EntityLookHelper lookHelper;
        /// <summary>
        /// Cleared in Update when the target is dead or farther than 48.
        /// </summary>
        private EntityLiving attackTarget;
        /// <summary>
        /// The last attacker and the tick it was last seen
        /// </summary>
        private EntityLiving aiTarget;
        /// <summary>
        /// EntityAge when aiTarget last hit this entity or was refreshed by UpLastAttacker; Update
        /// forgets aiTarget once more than 100 ticks have passed since.
        /// </summary>
        private int aiTargetTime;
        /// <summary>
        /// Never null; HasPosHome tells a real home apart from the default (0, 0, 0).
        /// </summary>
        private BlockPos posHome = new BlockPos();
        private bool isPosHome;
        /// <summary>
        /// Horizontal ground distance since the last footstep sound.
        /// </summary>
        private float distanceWalked;

        protected EntityLiving(WorldBase world) : base(world)
        {
            // GetHealthMax and InitNavigate are virtual and called from this constructor, so their
            // overrides run before the subclass constructor body has run.
            health = GetHealthMax();
            navigator = InitNavigate(world);
            lookHelper = new EntityLookHelper(this);
        }

        protected virtual float GetHealthMax() => 20f;

        public float GetHealth() => health;

        /// <summary>
        /// Capped at GetHealthMax(): with the default maximum, health 18 plus 5 gives 20.
        /// </summary>
        public void HealthAdd(float amount) => health = Math.Min(health + amount, GetHealthMax());

        protected virtual PathNavigate InitNavigate(WorldBase worldIn) => new PathNavigateGround(this, worldIn);

        public PathNavigate GetNavigator() => navigator;

        public EntityLookHelper GetLookHelper() => lookHelper;

        public EntityLiving GetAttackTarget() => attackTarget;

        public void SetAttackTarget(EntityLiving entity) => attackTarget = entity;

        public EntityLiving GetAITarget() => aiTarget;

        /// <summary>
        /// Keeps the last attacker remembered
        /// </summary>
        public void UpLastAttacker() => aiTargetTime = EntityAge;

        public void SetPosHome(BlockPos pos)
        {
            // Keeps the caller's BlockPos object itself; BlockPos is a mutable class, so later
            // changes to that object move the home.
            posHome = pos;
            isPosHome = true;
        }

        public void SetPosHomeNull()
        {
            posHome = new BlockPos();
            isPosHome = false;
        }

        public BlockPos GetPosHome() => posHome;

        public bool HasPosHome() => isPosHome;

        public void SetRotationHead(float yaw, float pitch)
        {
            RotationYawHead = yaw;
            RotationPitch = pitch;
        }

        /// <summary>
        /// Damage through armour; true when it was dealt
        /// </summary>
        public bool AttackEntityFrom(EnumDamageSource source, float amount, EntityLiving attacker, EnumBodyDamage enumBody)
        {
            // A dead entity takes no more damage. AttackCheck is asked only when there is an
            // attacker, so damage without one is never refused here.
            if (IsDead || attacker != null && !AttackCheck(attacker))
            {
                return false;
            }
            // Example with default health 20 and no armour reduction: a 10-point hit leaves 10 and
            // plays a hurt sound, and a second hit leaves 0, which is not above zero, so the
            // entity dies.
            health -= ApplyArmor(source, enumBody, amount);
            if (attacker != null)
            {
                // Refreshes the remembered attacker and its time, so Update keeps it for another
                // 100 ticks.
                aiTarget = attacker;
                aiTargetTime = EntityAge;
            }
            if (health > 0)
            {
                PlaySound(SampleHurt(), 1f);
                return true;
            }
            PlaySound(GetDeathSound(), 1f);
            SetDead();
            // Only a player killer gains experience; other attackers get nothing.
            if (attacker is EntityPlayer player)
            {
                player.Experience += GetDeathExperience();
            }
            return true;
        }

        protected virtual float ApplyArmor(EnumDamageSource source, EnumBodyDamage enumBody, float amount) => amount;

        /// <summary>
        /// Whether this attacker may hurt the entity
        /// </summary>
        protected virtual bool AttackCheck(EntityLiving entityAttacks) => true;

        protected virtual AssetsSample SampleHurt() => samplesHurt[World.Rnd.Next(samplesHurt.Length)];

        protected virtual AssetsSample GetDeathSound() => SampleHurt();

        protected virtual int GetDeathExperience() => 0;

        public virtual AssetsSample SampleStep(WorldBase worldIn, BlockBase blockDown) => blockDown.SampleStep(worldIn);

        public void PlaySound(AssetsSample sample, float volume, float pitch = 1f) => World.PlaySound(sample, GetPositionCenter(), volume, pitch);

        public virtual void PlaySoundSay(EnumSoundSay enumSay) { }

        /// <summary>
        /// The direct cast throws unless World is a WorldServer, so this must run on the server
        /// side.
        /// </summary>
        public void SwingItem() => ((WorldServer)World).SendToPlayersNear(Position, "Swing " + Id);

        /// <summary>
        /// Target within maxDistance with no block on the ray from the eyes or centre to its head or centre
        /// </summary>
        public bool IsEntityVisible(EntityLiving target, float maxDistance, bool fromEyes, bool toHead, float distance = -1f)
        {
            // A negative distance means the distance is unknown, so it is computed here; callers
            // that already have it pass it in to skip the work.
            if (distance < 0)
            {
                distance = GetDistanceToEntity(target);
            }
            // An invisible target is never visible. Otherwise the distance must be within
            // maxDistance and the line between the chosen points must be free of blocks.
            return distance <= maxDistance && !target.IsInvisible() && World.IsLineFree(fromEyes ? GetPositionEyes() : GetPositionCenter(),
                toHead ? target.GetPositionEyes() : target.GetPositionCenter());
        }

        public virtual bool CanInteract() => false;

        public virtual void OnInteract(EntityPlayerServer entityPlayer) { }

        /// <summary>
        /// Before it appears in the world
        /// </summary>
        public virtual void BeforeDrop() { }

        public virtual void Calm() { }

        public virtual void Aggressived() { }

        public virtual bool Aggressive() => false;

        public override void Update()
        {
            // Target clearing and AI run only where the world is not remote; the footstep part
            // below runs on both sides.
            if (!World.IsRemote)
            {
                if (attackTarget != null && (attackTarget.IsDead || GetDistanceToEntity(attackTarget) > 48f))
                {
                    attackTarget = null;
                }
                if (aiTarget != null && (aiTarget.IsDead || EntityAge - aiTargetTime > 100))
                {
                    aiTarget = null;
                }
                tasks.OnUpdateTasks();
                navigator.OnUpdateNavigation();
                lookHelper.OnUpdateLook();
            }
            base.Update();
            if (OnGround)
            {
                // Sums horizontal movement as |dx| + |dz|, not straight-line distance. At 0.3 a
                // tick the sum passes 2 on the 7th tick (2.1), and a step sounds.
                distanceWalked += Math.Abs(Position.x - PositionPrev.x) + Math.Abs(Position.z - PositionPrev.z);
                if (distanceWalked > 2f)
                {
                    // Reset to zero, so the part past 2 is not carried into the next step.
                    distanceWalked = 0;
                    // The point one unit below the position is floored into a BlockPos; that block
                    // supplies the step sound, played at volume 0.2.
                    PlaySound(SampleStep(World, World.GetBlockState(new BlockPos(Position - new vec3(0, 1f, 0))).GetBlock()), .2f);
                }
            }
        }

        public override void WriteEntityToNBT(TagCompound nbt)
        {
            base.WriteEntityToNBT(nbt);
            nbt["Health"] = health;
        }

        public override void ReadEntityFromNBT(TagCompound nbt)
        {
            base.ReadEntityFromNBT(nbt);
            // Replaces the health set by the constructor from GetHealthMax() with the saved value.
            health = (float)nbt["Health"];
        }
    }
}
