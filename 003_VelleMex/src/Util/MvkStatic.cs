namespace VelleMex.Util
{
    public static class MvkStatic
    {
        /// <summary>
        /// Радиус в чанках, который сервер держит загруженным вокруг спавна (2..32)
        /// </summary>
        public static int OverviewChunkMaxNet = 4;
    }
}
