/*
 * Shared definition of a block kind: its enum value, its own material object and the light it
 * gives. By default only Solid material stops movement, whatever the meta value. Every block steps
 * with the Step sound, and activation does nothing and returns false.
 */
using VelleMex.Entity.List;
using VelleMex.Glm;
using VelleMex.Sound;
using VelleMex.Util;

namespace VelleMex.World.Block
{
    public class BlockBase
    {
        public EnumBlock EBlock { get; }
        public MaterialBase Material { get; }
        /// <summary>
        /// Light the block gives, 0..1
        /// </summary>
        public float LightValue { get; }

        public BlockBase(EnumBlock eBlock, EnumMaterial eMaterial, float lightValue = 0f)
        {
            EBlock = eBlock;
            Material = new MaterialBase(eMaterial);
            LightValue = lightValue;
        }

        /// <summary>
        /// Whether the block stops movement
        /// </summary>
        public virtual bool IsCollidable(int met) => Material.EMaterial == EnumMaterial.Solid;

        public AssetsSample SampleStep(WorldBase worldIn) => AssetsSample.Step;

        public virtual bool OnBlockActivated(WorldBase worldIn, EntityPlayer entityPlayer, BlockPos blockPos, BlockState state, Pole side, vec3 facing) => false;
    }
}
