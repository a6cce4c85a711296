/*
 * Implements a musket as one item class shared by the unloaded Musket and the loaded MusketLoaded
 * kinds. Right-clicking the unloaded kind with a Charge available starts a use of duration 32.
 * When that use finishes on the server, a Charge is spent and the held stack is replaced by
 * MusketLoaded with the same amount and damage. Left-clicking the loaded kind on the server fires
 * through the static Shot method, adds one point of wear, and, depending on DamageItemTool's
 * result, swaps back to the unloaded kind, with each swap sent on through SendSetSlotPlayer.
 */
using VelleMex.Entity;
using VelleMex.Entity.List;
using VelleMex.Glm;
using VelleMex.Resource;
using VelleMex.Util;
using VelleMex.World;
using VelleMex.World.Item;

namespace VelleMex.Item.List
{
    /// <summary>
    /// Мушкет
    /// </summary>
    public class ItemMusket : ItemBase
    {
        /// <param name="enumItem">Перечисление предмета</param>
        /// <param name="numberTexture">Номер текстурной карты</param>
        public ItemMusket(EnumItem enumItem, int numberTexture) : base(enumItem, numberTexture, 1)
        {
            // MaxDamage is 500; each shot adds one point through DamageItemTool in
            // OnItemLeftClick.
            this.MaxDamage = 500;
            this.itemUseAction = EnumItemAction.Musket;

            IsRenderQuadSide = true;

            // The model uses the texture entry after numberTexture, and the sixteen quads below
            // build the body, the barrel and the stock from it.
            int indexTexture = numberTexture + 1;
            Quads = new ItemQuadSide[] {
                //Корпус
                new ItemQuadSide(indexTexture, 0, 0, 32, 4, 1).SetSide(Pole.East, false, -2, 0, 0, 2, 32, 4),
                new ItemQuadSide(indexTexture, 0, 0, 32, 4, 1).SetSide(Pole.West, false, -2, 0, 0, 2, 32, 4),
                new ItemQuadSide(indexTexture, 0, 0, 32, 4, 1).SetSide(Pole.South, false, -2, 0, 0, 2, 32, 4),
                new ItemQuadSide(indexTexture, 0, 4, 32, 8, 1).SetSide(Pole.North, false, -2, 0, 0, 2, 32, 4),

                new ItemQuadSide(indexTexture, 0, 8, 4, 12, 1).SetSide(Pole.Up, false, -2, 0, 0, 2, 32, 4),
                new ItemQuadSide(indexTexture, 4, 8, 8, 12, 1).SetSide(Pole.Down, false, -2, 0, 0, 2, 32, 4),

                //Ружье
                new ItemQuadSide(indexTexture, 0, 12, 20, 16, 1).SetSide(Pole.East, false, -2, 0, -4, 2, 20, 0),
                new ItemQuadSide(indexTexture, 0, 12, 20, 16, 1).SetSide(Pole.West, false, -2, 0, -4, 2, 20, 0),
                new ItemQuadSide(indexTexture, 0, 12, 20, 16, 1).SetSide(Pole.North, false, -2, 0, -4, 2, 20, 0),
                new ItemQuadSide(indexTexture, 8, 8, 12, 12, 1).SetSide(Pole.Up, false, -2, 0, -4, 2, 20, 0),

                //Приклад
                new ItemQuadSide(indexTexture, 0, 16, 12, 24, 1).SetSide(Pole.East, false, -2, -12, -8, 2, 0, 0),
                new ItemQuadSide(indexTexture, 0, 16, 12, 24, 1).SetSide(Pole.West, false, -2, -12, -8, 2, 0, 0),
                new ItemQuadSide(indexTexture, 0, 12, 12, 16, 1).SetSide(Pole.North, false, -2, -12, -8, 2, 0, 0),
                new ItemQuadSide(indexTexture, 0, 12, 12, 16, 1).SetSide(Pole.South, false, -2, -12, -8, 2, 0, 0),

                new ItemQuadSide(indexTexture, 8, 8, 12, 12, 1).SetSide(Pole.Up, false, -2, -12, -8, 2, 0, -4),
                new ItemQuadSide(indexTexture, 12, 12, 16, 16, 1).SetSide(Pole.Down, false, -2, -12, -8, 2, 0, 0),
            };
        }

        public override int GetMaxItemUseDuration(ItemStack stack)
        {
            // Matches the duration 32 passed to SetItemInUse in OnItemRightClick.
            return 32;
        }

        /// <summary>
        /// Вызывается, когда ItemStack нажимается
        /// </summary>
        public override ItemStack OnItemRightClick(ItemStack itemStackIn, WorldBase worldIn, EntityPlayer playerIn)
        {
            // Use starts only for the unloaded kind and only when SpendItemToInventory succeeds
            // for a Charge with its second argument false; OnItemUseFinish repeats the call with
            // true.
            if(EItem == EnumItem.Musket && playerIn.InventPlayer.SpendItemToInventory(Items.GetItemCache(EnumItem.Charge), false))
            {
                playerIn.SetItemInUse(itemStackIn, 32);
            }
            return itemStackIn;
        }

        /// <summary>
        /// вызывается, когда игрок перестает использовать ItemStack
        /// </summary>
        public override ItemStack OnItemUseFinish(ItemStack stack, WorldBase worldIn, EntityPlayer playerIn)
        {
            // Runs only on a server world; if the Charge call with true fails, the musket stays
            // unloaded and no sound plays.
            if (!worldIn.IsRemote && worldIn is WorldServer && stack.Item.EItem == EnumItem.Musket
                && playerIn.InventPlayer.SpendItemToInventory(Items.GetItemCache(EnumItem.Charge), true))
            {
                worldIn.PlaySoundFireIgnite(playerIn.GetPositionCenter(), false);
                // The new stack keeps amount and damage, so wear carries over to the loaded form.
                playerIn.Inventory.SetCurrentItem(new ItemStack(Items.GetItemCache(EnumItem.MusketLoaded), stack.Amount, stack.ItemDamage));
                playerIn.InventPlayer.SendSetSlotPlayer();
            }
            return stack;
        }

        /// <summary>
        /// Callback для предметов, когда игрок атакует с предметом в руке
        /// </summary>
        public override bool OnItemLeftClick(ItemStack stack, EntityPlayer playerIn, WorldBase worldIn)
        {
            // Only the loaded kind fires and only on the server, while the method returns true in
            // every case.
            if (!worldIn.IsRemote && worldIn is WorldServer worldServer && this.EItem == EnumItem.MusketLoaded)
            {
                var posParticle = Shot(worldServer, playerIn);
                // The shot point doubles as the particle position for DamageItemTool; when that
                // call returns false the stack reverts to the unloaded Musket.
                if (!stack.DamageItemTool(worldServer, 1, playerIn, posParticle, false))
                {
                    playerIn.Inventory.SetCurrentItem(new ItemStack(Items.GetItemCache(EnumItem.Musket), stack.Amount, stack.ItemDamage));
                    playerIn.InventPlayer.SendSetSlotPlayer();
                }
            }
            return true;
        }

        public static vec3 Shot(WorldServer worldServer, EntityLiving entityLiving)
        {
            // Accepts any EntityLiving as shooter; the projectile is moved 3 units along its
            // normalized motion before spawning, so the 0.25 explosion sound and the 20 smoke
            // particles appear at that point ahead of the shooter, which is also returned.
            var entityPiece = new EntityPiece(worldServer, entityLiving);
            entityPiece.SetItem(EnumItem.Shot);
            var posParticle = entityPiece.Position + entityPiece.Motion.normalize() * 3f;
            entityPiece.SetPosition(posParticle);
            worldServer.SpawnEntityInWorld(entityPiece);

            worldServer.PlaySoundExplosion(posParticle, 0.25f);
            worldServer.SpawnParticle(EnumParticle.Smoke, 20, posParticle, new vec3(1f), 0f, new int[] { 40 });

            return posParticle;
        }
    }
}
