/*
 * Dictionary of loaded entities keyed by id; Get yields null for an unknown id, where the indexer
 * would throw.
 */
using System.Collections.Generic;
using VelleMex.Entity;

namespace VelleMex.World
{
    /// <summary>
    /// Loaded entities by id
    /// </summary>
    public class ListEntity : Dictionary<ushort, EntityBase>
    {
        public EntityBase Get(ushort id)
        {
            TryGetValue(id, out EntityBase entity);
            return entity;
        }
    }
}
