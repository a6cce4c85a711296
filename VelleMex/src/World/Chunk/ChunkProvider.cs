/*
 * Keeps loaded chunks by chunk coordinate and creates them on demand. GetChunk only looks,
 * returning null for an unloaded chunk. LoadChunk returns the stored chunk, or builds, generates
 * and stores a new one, so each coordinate is generated at most once.
 */
using System.Collections.Generic;
using VelleMex.Glm;
using VelleMex.World.Gen;

namespace VelleMex.World.Chunk
{
    /// <summary>
    /// Loaded chunks of the world; new ones are generated
    /// </summary>
    public class ChunkProvider
    {
        private readonly Dictionary<vec2i, ChunkBase> chunks = new Dictionary<vec2i, ChunkBase>();

        public ChunkProviderGenerateBase ChunkGenerate { get; }

        public int Count => chunks.Count;

        public ChunkProvider(ChunkProviderGenerateBase chunkGenerate) => ChunkGenerate = chunkGenerate;

        public bool IsChunkLoaded(vec2i pos) => chunks.ContainsKey(pos);

        public ChunkBase GetChunk(int x, int z)
        {
            chunks.TryGetValue(new vec2i(x, z), out ChunkBase chunk);
            return chunk;
        }

        public ChunkBase LoadChunk(int x, int z)
        {
            ChunkBase chunk = GetChunk(x, z);
            if (chunk == null)
            {
                chunk = new ChunkBase(x, z);
                // The chunk is generated before it is stored, so if generation throws, nothing is
                // added and the next LoadChunk tries again.
                ChunkGenerate.Generate(chunk);
                chunks.Add(new vec2i(x, z), chunk);
            }
            return chunk;
        }
    }
}
