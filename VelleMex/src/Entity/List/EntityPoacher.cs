/*
 * Defines the poacher mob: its server-side AI tasks, starting gear, sounds and a calm or
 * aggressive mode. Calm and Aggressived only set flagAggressive. Update compares that with
 * aggressive, and UpCalm or UpAggressived then remove or add the collision-attack, musket and
 * follow-player tasks and hold the item from slot 2 or slot 3. Update also trades a worn cloth
 * item for health when health is low. Box wears, takes or adds items in a storage tile, and
 * loading from NBT rebuilds the calm state.
 */
using VelleMex.Entity.AI;
using VelleMex.Entity.AI.PathFinding;
using VelleMex.Glm;
using VelleMex.Inventory;
using VelleMex.Item;
using VelleMex.Item.List;
using VelleMex.NBT;
using VelleMex.Sound;
using VelleMex.TileEntity.List;
using VelleMex.Util;
using VelleMex.World;
using VelleMex.World.Block;
using VelleMex.World.Chunk;
using System.Collections.Generic;

namespace VelleMex.Entity.List
{
	/// <summary>
	/// Браконьер
	/// </summary>
	public class EntityPoacher : EntityInventory
	{
		/// <summary>
		/// Агрессия
		/// </summary>
		private bool aggressive;

		/// <summary>
		/// Состояние агрессяи
		/// </summary>
		private bool flagAggressive;

		/// <summary>
		/// Время запуска процесса внутреннего здоровья
		/// </summary>
		private int timeHealth;

		/// <summary>
		/// Передвижение и атака
		/// </summary>
		private readonly EntityAIAttackOnCollide attackOnCollide;

		/// <summary>
		/// Передвижение к игроку
		/// </summary>
		private readonly EntityAIFollowPlayer followPlayer;

		/// <summary>
		/// Атака мушкетом
		/// </summary>
		private readonly EntityAIAttackMusket attackMusket;

		/// <summary>
		/// Звуки
		/// </summary>
		private static readonly AssetsSample[] samplesSay = {
			AssetsSample.MobPoacherAttack,
			AssetsSample.MobPoacherStand,
			AssetsSample.MobPoacherComeOver,
			AssetsSample.MobPoacherDoNotHide,
			AssetsSample.MobPoacherWillFindYou,
			AssetsSample.MobPoacherListen,
			AssetsSample.MobPoacherTell,
			AssetsSample.MobPoacherInteresting,
			AssetsSample.MobPoacherDestroy,
			AssetsSample.MobPoacherChicken,
			AssetsSample.MobPoacherSing,
			AssetsSample.MobPoacherDontTouchMe,
		};

		/// <summary>
		/// Предметы и вероятности
		/// </summary>
		private readonly EItemAmount[] eItems = new EItemAmount[8];

		/// <summary>
		/// Вещи которые могут быть надеты
		/// </summary>
		private static readonly EnumItem[] enumItems = { EnumItem.Block, EnumItem.CapLeather,
			EnumItem.BackpackLeather, EnumItem.JacketLeather, EnumItem.Block,
			EnumItem.Block, EnumItem.ShoesLeather, EnumItem.TrousersLeather };



		/// <summary>
		/// Only the settings above the IsRemote test apply on a client; the task list, the three
		/// aggression tasks and the gear are set up only on the server. So attackMusket,
		/// attackOnCollide and followPlayer stay null on a remote world.
		/// </summary>
		public EntityPoacher(WorldBase world) : base(world)
		{
			type = EnumEntities.Poacher;
			Inventory = new InventoryHuman(this);
			StepHeight = 2.01f;
			samplesHurt = new[] { AssetsSample.DamageHit1, AssetsSample.DamageHit2, AssetsSample.DamageHit3 };
			previousEquipment = new ItemStack[9];
			speed = 0.1f;
			persistenceRequired = true;
			if (!world.IsRemote)
			{
				tasks.AddTask(0, new EntityAISwimming(this));
				tasks.AddTask(0, new EntityAIDoorOpen(this));
				tasks.AddTask(1, new EntityAINoAggressionRunHome(this, 0.02f, 2.5f, 160f));
				tasks.AddTask(1, new EntityAIAggressivedPoacher(this, 0.2f));
				tasks.AddTask(3, new EntityAIFollowItem(this));
				tasks.AddTask(3, new EntityAIFindTorch(this));
				tasks.AddTask(3, new EntityAIFindFurnace(this));
				tasks.AddTask(3, new EntityAIFindBox(this, 0.02f, 1f));
				tasks.AddTask(3, new EntityAIFollowHome(this, 0.008f, 2f));
				tasks.AddTask(3, new EntityAIFollowAndSay(this, 0.008f, 2f));
				tasks.AddTask(3, new EntityAIFindDoor(this));
				tasks.AddTask(4, new EntityAIWander(this));
				tasks.AddTask(5, new EntityAIWatchClosest(this, 10f, 0.02f));
				tasks.AddTask(6, new EntityAIIncreaseHealth(this));
				tasks.AddTask(6, new EntityAILookIdle(this));
				tasks.AddTask(6, new EntityAISing(this, 0.002f, false));
				// These three tasks are created once here and enter the task list only through
				// LoadAggressived; UpCalm removes them again.
				attackMusket = new EntityAIAttackMusket(this);
				attackOnCollide = new EntityAIAttackOnCollide(this, 7f, 20);
				followPlayer = new EntityAIFollowPlayer(this, 1.8f, false, 10, 16f, ChunkBase.EnumEntityClassAABB.EntityPlayer);
				// The held item and slot 2 get a steel pickaxe, and slot 3 gets a loaded musket;
				// UpCalm and UpAggressived hold these slots. The third ItemStack argument, which
				// Box names itemDamage, ranges from 190 to 489.
				Inventory.SetCurrentItem(new ItemStack(Items.GetItemCache(EnumItem.PickaxeSteel)));
				Inventory.SetInventorySlotContents(2, new ItemStack(Items.GetItemCache(EnumItem.PickaxeSteel)));
				Inventory.SetInventorySlotContents(3, new ItemStack(Items.GetItemCache(EnumItem.MusketLoaded), 1, 190 + rand.Next(300)));
				// enumItems is indexed by cloth slot, and Block marks a slot that is never filled.
				// So slots 1, 2, 3, 6 and 7 get a cap, backpack, jacket, shoes and trousers.
				for (int i = 1; i < 8; i++)
				{
					if (enumItems[i] != EnumItem.Block)
					{
						Inventory.SetClothInventory(i, new ItemStack(Items.GetItemCache(enumItems[i]), 1, 190 + rand.Next(300)));
					}
				}
				// Box overwrites entries before reading them; the eight entries bound how many
				// items one Box call can queue.
				for (int i = 0; i < 8; i++)
				{
					eItems[i] = new EItemAmount { eItem = EnumItem.Block, amount = 0 };
				}
				SetPosHomeNull();
			}
		}

		/// <summary>
		/// Makes the current block the home and, if aggressive, switches to calm, removing the
		/// aggression tasks.
		/// </summary>
		public override void BeforeDrop()
		{
			SetPosHome(new BlockPos(Position));
			UpCalm();
		}

		/// <summary>
		/// Создание навигатора для перемещения по земле
		/// </summary>
		protected override PathNavigate InitNavigate(WorldBase worldIn)
		{
			PathNavigateGround pathNavigateGround = new PathNavigateGround(this, worldIn);
			pathNavigateGround.CanSwim(true);
			pathNavigateGround.SetAvoidWater(false);
			pathNavigateGround.SetThroughDoor(true);
			return pathNavigateGround;
		}

		/// <summary>
		/// Returns the maximum HP of this entity
		/// </summary>
		protected override float GetHealthMax()
		{
			return 50.0f;
		}

		public override void Update()
		{
			// PositionPrev is set before base.Update moves the poacher, so it keeps the position
			// the tick started from.
			PositionPrev = Position;
			base.Update();
			// A mode change takes effect here, after base.Update, because Calm and Aggressived
			// only set flagAggressive; until then Aggressive() reports the old mode.
			if (aggressive != flagAggressive)
			{
				if (flagAggressive)
				{
					UpAggressived();
				}
				else
				{
					UpCalm();
				}
			}
			// Below 25 health, up to 11 random picks among cloth slots 1 to 7 look for a worn
			// item. The first one found is dropped and cleared, and 25 goes to HealthAdd. The
			// early return leaves timeHealth at or below zero, so the next tick may trade another
			// item. If nothing is found, the check rests 20 ticks. Example: a poacher wearing only
			// trousers picks until slot 7 comes up or 11 picks miss.
			if (timeHealth <= 0)
			{
				if (GetHealth() < 25.0f)
				{
					int i = rand.Next(7) + 1;
					for (int j = 0; Inventory.GetClothInventory(i) == null && j < 10; j++)
					{
						i = rand.Next(7) + 1;
					}
					if (Inventory.GetClothInventory(i) != null)
					{
						Inventory.DropEquipment(i);
						Inventory.SetClothInventory(i, null);
						HealthAdd(25);
						return;
					}
					timeHealth = 20;
				}
			}
			else
			{
				timeHealth--;
			}
		}

		/// <summary>
		/// Переключение в спокойное
		/// </summary>
		public override void Calm()
		{
			flagAggressive = false;
		}

		/// <summary>
		/// Переключение в агрессию
		/// </summary>
		public override void Aggressived()
		{
			flagAggressive = true;
		}

		public override bool Aggressive()
		{
			return aggressive;
		}

		/// <summary>
		/// Переключение в состояние спокойное
		/// </summary>
		private void UpCalm()
		{
			// Acts only while aggressive: it removes the three aggression tasks, clears the path
			// and holds the slot 2 item, either the pickaxe or a tool CanWear stored there.
			if (aggressive)
			{
				aggressive = false;
				tasks.RemoveTask(attackMusket);
				tasks.RemoveTask(attackOnCollide);
				tasks.RemoveTask(followPlayer);
				GetNavigator().ClearPathEntity();
				Inventory.SetCurrentItem(Inventory.GetStackInSlot(2));
			}
		}

		/// <summary>
		/// Переключение в состояние агрессивное
		/// </summary>
		private void UpAggressived()
		{
			// Adds the collision attack at priority 1 and the musket and follow-player tasks at 2,
			// clears the old path and holds the slot 3 item.
			if (!aggressive)
			{
				LoadAggressived();
				GetNavigator().ClearPathEntity();
				Inventory.SetCurrentItem(Inventory.GetStackInSlot(3));
			}
		}

		/// <summary>
		/// Подключение задач агрессия
		/// </summary>
		private void LoadAggressived()
		{
			aggressive = true;
			tasks.AddTask(1, attackOnCollide);
			tasks.AddTask(2, attackMusket);
			tasks.AddTask(2, followPlayer);
		}

		public override AssetsSample SampleStep(WorldBase worldIn, BlockBase blockDown)
		{
			return blockDown.SampleStep(worldIn);
		}

		public override void PlaySoundSay(EnumSoundSay enumSay)
		{
			// The EnumSoundSay value is used as an index into samplesSay, so the enum order must
			// match that array.
			PlaySound(samplesSay[(int)enumSay], 1.0f, 1.0f);
		}

		protected override AssetsSample SampleHurt()
		{
			if (!World.Rnd.NextBool())
			{
				return AssetsSample.MobPoacherDamage2;
			}
			return AssetsSample.MobPoacherDamage1;
		}

		protected override AssetsSample GetDeathSound()
		{
			return AssetsSample.MobPoacherDeath;
		}

		public override bool CanInteract()
		{
			return true;
		}

		/// <summary>
		/// При взаимодействии
		/// </summary>
		/// <param name="entityPlayer">Сущьность игрока</param>
		public override void OnInteract(EntityPlayerServer entityPlayer)
		{
			PlaySoundSay(EnumSoundSay.DontTouchMe);
		}

		/// <summary>
		/// Возвращает, сколько опыта на смерти
		/// </summary>
		protected override int GetDeathExperience()
		{
			return 100;
		}

		/// <summary>
		/// Проверка ящика на интересные вещи одеть или сюда добавить
		/// </summary>
		public void Box(WorldServer world, TileEntityStorage tileEntityStorage)
		{
			// These flags choose the single phrase played at the end. Wear comes first, then
			// destroy (items were added), then theft or interesting (items were taken).
			bool wear = false; // Надет
			bool theftPossible = false; // Возможен грабеж
			bool destroy = false; // Ушел и испортил
			bool interesting = false; // Положил что то интересное

			AvailableBox availableBox = new AvailableBox();
			Rand rand = world.Rnd;
			// length indexes the last queued eItems entry, with -1 meaning none; plus is the next
			// entry to place into an empty box slot.
			int length = -1;
			int plus = 0;
			// A player within 20 blocks changes the whole visit: no missing clothes are queued,
			// every stored item not worn is taken, and nothing is added.
			bool playerNear = World.GetEntitiesWithinAABB(ChunkBase.EnumEntityClassAABB.EntityPlayer, BoundingBox.Expand(new vec3(20.0f)), Id).Count > 0;
			if (!playerNear)
			{
				// Each clothing kind the poacher lacks is queued first with amount 0, giving at
				// most five entries, from slots 1, 2, 3, 6 and 7.
				for (int i = 1; i < 8; i++)
				{
					if (enumItems[i] != EnumItem.Block && Inventory.GetClothInventory(i) == null)
					{
						eItems[++length] = new EItemAmount { eItem = enumItems[i] };
					}
				}
			}
			// First pass: the first item CanWear accepts is removed, with CanWear given a copy.
			// With a player near, every other item is removed too; otherwise at most one
			// non-musket item is removed, on a coin flip.
			for (int i = 0; i < 8; i++)
			{
				ItemStack itemStack = tileEntityStorage.GetStackInSlot(i);
				if (itemStack != null && itemStack.Item != null)
				{
					if (!wear && CanWear(itemStack.Copy()))
					{
						wear = true;
						tileEntityStorage.SetStackInSlot(i, null);
						continue;
					}
					if (playerNear)
					{
						interesting = true;
						tileEntityStorage.SetStackInSlot(i, null);
						continue;
					}
					if (!theftPossible && itemStack.Item.EItem != EnumItem.Musket && rand.NextBool())
					{
						theftPossible = true;
						tileEntityStorage.SetStackInSlot(i, null);
						continue;
					}
				}
			}
			if (!playerNear)
			{
				// Second pass records which of the five tracked kinds are still in the box, so
				// none of them is queued again.
				for (int i = 0; i < 8; i++)
				{
					ItemStack itemStack = tileEntityStorage.GetStackInSlot(i);
					if (itemStack != null && itemStack.Item != null)
					{
						EnumItem itemInEnumItem = itemStack.Item.EItem;
						if (itemInEnumItem == EnumItem.Shot)
						{
							availableBox.shot = true;
						}
						else if (itemInEnumItem == EnumItem.Charge)
						{
							availableBox.charge = true;
						}
						else if (itemInEnumItem == EnumItem.Leather)
						{
							availableBox.leather = true;
						}
						else if (itemInEnumItem == EnumItem.Musket)
						{
							availableBox.musket = true;
						}
						else if (itemInEnumItem == EnumItem.CannedFood)
						{
							availableBox.cannedFood = true;
						}
					}
				}
				// A musket is queued on a coin flip and each other kind on a 1 in 3 roll; the
				// length < 7 tests keep the 8-entry array from overflowing. Example: five missing
				// clothes bring length to 4, and a musket, shot and leather raise it to 7, so
				// canned food and charge are skipped.
				if (!availableBox.musket && rand.NextBool())
				{
					eItems[++length] = new EItemAmount
					{
						eItem = EnumItem.Musket,
					};
				}
				// Amounts: shot 4 to 53, leather 1 to 10, canned food 1 to 5, charge 1 to 20.
				if (!availableBox.shot && rand.Next(3) == 0)
				{
					eItems[++length] = new EItemAmount
					{
						eItem = EnumItem.Shot,
						amount = rand.Next(50) + 4,
					};
				}
				if (!availableBox.leather && rand.Next(3) == 0)
				{
					eItems[++length] = new EItemAmount
					{
						eItem = EnumItem.Leather,
						amount = rand.Next(10) + 1,
					};
				}
				if (length < 7 && !availableBox.cannedFood && rand.Next(3) == 0)
				{
					eItems[++length] = new EItemAmount
					{
						eItem = EnumItem.CannedFood,
						amount = rand.Next(5) + 1,
					};
				}
				if (length < 7 && !availableBox.charge && rand.Next(3) == 0)
				{
					eItems[++length] = new EItemAmount
					{
						eItem = EnumItem.Charge,
						amount = rand.Next(20) + 1,
					};
				}
				if (length > -1)
				{
					// Queued entries fill empty box slots in order, and an entry with amount 0
					// becomes one item with itemDamage 190 to 489. The loop stops once every entry
					// is placed; entries still left when the free slots run out are not added.
					// Each placement sets destroy.
					for (int i = 0; i < 8; i++)
					{
						ItemStack itemStack = tileEntityStorage.GetStackInSlot(i);
						if (itemStack == null || itemStack.Item == null)
						{
							EItemAmount eItemAmount = eItems[plus++];
							int amount = eItemAmount.amount;
							int itemDamage = 0;
							if (amount == 0)
							{
								itemDamage = 190 + rand.Next(300);
								amount = 1;
							}
							tileEntityStorage.SetStackInSlot(i, new ItemStack(Items.GetItemCache(eItemAmount.eItem), amount, itemDamage));
							destroy = true;
							if (plus > length)
							{
								break;
							}
						}
					}
				}
			}
			if (wear)
			{
				PlaySoundSay(EnumSoundSay.Interesting);
			}
			else if (destroy)
			{
				PlaySoundSay(EnumSoundSay.Chicken);
			}
			else if (theftPossible || interesting)
			{
				PlaySoundSay(EnumSoundSay.Destroy);
			}
		}

		/// <summary>
		/// Подобрать предмет
		/// </summary>
		/// <param name="entityItem">Сущьность предмета</param>
		public override void PickUpAnItem(EntityItem entityItem)
		{
			// Only tries to wear the stack and plays the phrase on success; nothing else stores
			// the item here.
			ItemStack itemStack = entityItem.GetEntityItemStack();
			if (CanWear(itemStack))
			{
				PlaySoundSay(EnumSoundSay.Interesting);
			}
		}

		/// <summary>
		/// Можно ли одеть эту вещь
		/// </summary>
		private bool CanWear(ItemStack itemStack)
		{
			// A tool is accepted on a coin flip into slot 2 and held at once only when calm. While
			// aggressive, the slot 3 item set by UpAggressived stays in hand, and UpCalm holds the
			// new tool later. The stack passed in is stored itself.
			if (itemStack.Item != null)
			{
				if (itemStack.Item.IsTool() && rand.NextBool())
				{
					Inventory.SetInventorySlotContents(2, itemStack);
					if (!aggressive)
					{
						Inventory.SetCurrentItem(itemStack);
					}
					return true;
				}
				if (itemStack.Item.IsCloth())
				{
					ItemUniCloth itemUniCloth = itemStack.Item as ItemUniCloth;
					if (itemUniCloth != null)
					{
						// The Cloth value is used directly as the cloth slot index into enumItems,
						// so it must lie in 0 to 7. A slot marked Block is refused, and an
						// occupied slot is replaced only on a coin flip.
						int slot = (int)itemUniCloth.Cloth;
						if (enumItems[slot] != EnumItem.Block)
						{
							if (Inventory.GetClothInventory(slot) == null || rand.NextBool())
							{
								Inventory.SetClothInventory(slot, itemStack);
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Может ли сущьность быть атакована
		/// </summary>
		protected override bool AttackCheck(EntityLiving entityAttacks)
		{
			// Returns false only when the other entity is also a poacher.
			return !(entityAttacks.GetEntityType() == EnumEntities.Poacher);
		}

		/// <summary>
		/// (abstract) Protected helper method to write subclass entity data to NBT.
		/// </summary>
		public override void WriteEntityToNBT(TagCompound nbt)
		{
			base.WriteEntityToNBT(nbt);
			Inventory.WriteToNBT(nbt);
		}

		/// <summary>
		/// (abstract) Protected helper method to read subclass entity data from NBT.
		/// </summary>
		public override void ReadEntityFromNBT(TagCompound nbt)
		{
			base.ReadEntityFromNBT(nbt);
			Inventory.ReadFromNBT(nbt);
			// aggressive is forced true so that UpCalm runs its full body, removing any aggression
			// tasks and holding the loaded slot 2 item.
			aggressive = true;
			UpCalm();
		}

		/// <summary>
		/// Описывает доступные предметы
		/// </summary>
		private struct AvailableBox
		{
			/// <summary>
			/// Доступность мушкета
			/// </summary>
			public bool musket;

			/// <summary>
			/// Доступность пуль
			/// </summary>
			public bool shot;

			/// <summary>
			/// Доступность зарядов
			/// </summary>
			public bool charge;

			/// <summary>
			/// Доступность кожи
			/// </summary>
			public bool leather;

			/// <summary>
			/// Доступность консервов
			/// </summary>
			public bool cannedFood;
		}

		/// <summary>
		/// Описывает доступный предмет
		/// </summary>
		private struct EItemAmount
		{
			/// <summary>
			/// Предмет
			/// </summary>
			public EnumItem eItem;

			/// <summary>
			/// Количество
			/// </summary>
			public int amount;
		}
	}
}
