/*
 * Saves and loads arrays of item stacks in a TagCompound as a list of (slot index, stack) pairs.
 * Writing skips empty slots and stores copies; reading yields copies.
 */
using System.Collections.Generic;
using VelleMex.Item;

namespace VelleMex.NBT
{
    public static class NBTTools
    {
        /// <summary>
        /// Writes the non-empty stacks with their slot
        /// </summary>
        public static void ItemStacksWriteToNBT(TagCompound nbt, string name, ItemStack[] stacks)
        {
            var list = new List<KeyValuePair<int, ItemStack>>();
            for (int i = 0; i < stacks.Length; i++)
            {
                if (stacks[i] != null)
                {
                    // Stores a copy, so later changes to the live stack do not alter the saved
                    // data; [null, A, null, B] saves as (1, A), (3, B).
                    list.Add(new KeyValuePair<int, ItemStack>(i, stacks[i].Copy()));
                }
            }
            nbt[name] = list;
        }

        public static IEnumerable<KeyValuePair<int, ItemStack>> ItemStacksReadFromNBT(TagCompound nbt, string name)
        {
            // Lazy: the tag is read and cast only when the result is enumerated, and each pass
            // yields fresh copies.
            foreach (var pair in (List<KeyValuePair<int, ItemStack>>)nbt[name])
            {
                yield return new KeyValuePair<int, ItemStack>(pair.Key, pair.Value.Copy());
            }
        }
    }
}
