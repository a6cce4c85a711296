/*
 * A tool that wears: stack size 1, a wear limit, and the damage it adds to attacks.
 */
namespace VelleMex.Item
{
    public class ItemTool : ItemBase
    {
        public ItemTool(EnumItem eItem, int numberTexture, int maxDamage, float damage) : base(eItem, numberTexture, 1)
        {
            MaxDamage = maxDamage;
            damageToAttack = damage;
        }

        public override bool IsTool() => true;
    }
}
