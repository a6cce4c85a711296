namespace VelleMex.Util
{
    public static class MvkStatic
    {
        /// <summary>
        /// Chunk radius a new world keeps loaded around the spawn (2..32)
        /// </summary>
        public static int OverviewChunkMaxNet = 4;
    }
}
