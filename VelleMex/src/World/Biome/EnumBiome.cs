/*
 * Biome ids; the generator compares the biome layer's integers against these explicit values.
 */
namespace VelleMex.World.Biome
{
    public enum EnumBiome
    {
        Sea = 0, Plain = 2, Mountains = 10
    }
}
