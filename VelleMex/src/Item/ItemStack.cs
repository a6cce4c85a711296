/*
 * A number of one item kind with accumulated wear. The ItemBase is shared, while Amount and
 * ItemDamage belong to this stack; Copy makes an independent stack with the same three values.
 * DamageItemTool adds wear and, once wear reaches the item's MaxDamage, breaks the tool out of the
 * player's hand.
 */
using VelleMex.Entity.List;
using VelleMex.Glm;
using VelleMex.World;
using VelleMex.World.Item;

namespace VelleMex.Item
{
    public class ItemStack
    {
        public ItemBase Item { get; }
        public int Amount { get; set; }
        public int ItemDamage { get; set; }

        public ItemStack(ItemBase item) : this(item, 1, 0) { }

        public ItemStack(ItemBase item, int amount, int itemDamage)
        {
            Item = item;
            Amount = amount;
            ItemDamage = itemDamage;
        }

        public ItemStack Copy() => new ItemStack(Item, Amount, ItemDamage);

        /// <summary>
        /// Wears the tool; true when it broke and left the hand
        /// </summary>
        public bool DamageItemTool(WorldServer world, int amount, EntityPlayer player, vec3 pos, bool creative)
        {
            // Creative play adds no wear, so the tool never breaks.
            if (creative)
            {
                return false;
            }
            ItemDamage += amount;
            // Breaks when wear reaches MaxDamage: at 999 of 1000, one more point gives 1000, which
            // is not below the limit, so the tool breaks.
            if (ItemDamage < Item.MaxDamage)
            {
                return false;
            }
            // Spawns 10 particles at pos with the item's enum value as an int, then clears the
            // player's held item and calls SendSetSlotPlayer.
            world.SpawnParticle(EnumParticle.ItemPart, 10, pos, new vec3(.5f), .1f, new int[] { (int)Item.EItem });
            player.Inventory.SetCurrentItem(null);
            player.InventPlayer.SendSetSlotPlayer();
            return true;
        }

        /// <summary>
        /// Gives, for example, "Musket x1 wear 3"; the wear part is left out at 0.
        /// </summary>
        public override string ToString() => Item.GetAlias() + " x" + Amount + (ItemDamage > 0 ? " wear " + ItemDamage : "");
    }
}
