namespace ForexStrategyBuilder.Core.Entities
{
    /// <summary>
    /// A bar as the data server sends it: time in minutes since 2000-01-01 and prices as scaled
    /// integers. Being a struct, a bar added to a list is a copy.
    /// </summary>
    public struct LightBar
    {
        public int Time { get; set; }
        public int Open { get; set; }
        public int High { get; set; }
        public int Low { get; set; }
        public int Close { get; set; }
        public float Volume { get; set; }
    }
}
