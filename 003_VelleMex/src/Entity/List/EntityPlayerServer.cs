using System.Collections.Generic;
using VelleMex.Item;
using VelleMex.World;

namespace VelleMex.Entity.List
{
    /// <summary>
    /// Игрок на сервере: действия клиента приходят его методами, отправленное ему копится в Packets
    /// </summary>
    public class EntityPlayerServer : EntityPlayer
    {
        /// <summary>
        /// Что сервер отправил игроку, по порядку
        /// </summary>
        public List<string> Packets { get; } = new List<string>();

        public EntityPlayerServer(WorldServer world) : base(world) { }

        public void SendPacket(string packet) => Packets.Add(packet);

        /// <summary>
        /// Правый клик предметом в руке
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
        /// Левый клик предметом в руке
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
        /// Взаимодействие с сущностью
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
