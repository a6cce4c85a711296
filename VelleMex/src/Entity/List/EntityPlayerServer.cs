using System.Collections.Generic;
using VelleMex.Item;
using VelleMex.World;

namespace VelleMex.Entity.List
{
    /// <summary>
    /// Server side of a player: the client's actions arrive as its methods, what is sent to it is kept in Packets
    /// </summary>
    public class EntityPlayerServer : EntityPlayer
    {
        /// <summary>
        /// What the server sent the player, in order
        /// </summary>
        public List<string> Packets { get; } = new List<string>();

        public EntityPlayerServer(WorldServer world) : base(world) { }

        public void SendPacket(string packet) => Packets.Add(packet);

        /// <summary>
        /// Right click with the held item
        /// </summary>
        public void ItemRightClick()
        {
            ItemStack stack = Inventory.GetCurrentItem();
            if (stack != null)
            {
                stack.Item.OnItemRightClick(stack, World, this);
            }
        }

        /// <summary>
        /// Left click with the held item
        /// </summary>
        public void ItemLeftClick()
        {
            ItemStack stack = Inventory.GetCurrentItem();
            if (stack != null)
            {
                stack.Item.OnItemLeftClick(stack, this, World);
            }
        }

        /// <summary>
        /// Use an entity
        /// </summary>
        public void UseEntity(ushort id)
        {
            if (World.LoadedEntityList.Get(id) is EntityLiving entity && entity.CanInteract())
            {
                entity.OnInteract(this);
            }
        }
    }
}
