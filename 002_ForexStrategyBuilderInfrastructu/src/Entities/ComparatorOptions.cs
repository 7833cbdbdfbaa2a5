namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// Options of the comparator. IsMethodCheck holds one flag for each interpolation method,
    /// indexed by its InterpolationMethod value: 0 pessimistic, 1 shortest, 2 nearest,
    /// 3 optimistic, 4 random.
    /// </summary>
    public class ComparatorOptions
    {
        /// <summary> Count of the interpolation methods the comparator runs </summary>
        private const int MethodsCount = 5;

        /// <summary>
        /// A fresh instance checks every method and the mean line, with 20 random lines.
        /// </summary>
        public ComparatorOptions()
        {
            IsMethodCheck = new bool[MethodsCount];
            for (int i = 0; i < MethodsCount; i++)
                IsMethodCheck[i] = true;
            IsMeanBalanceCheck = true;
            RandomLines = 20;
        }

        /// <summary> Whether each interpolation method is calculated </summary>
        public bool[] IsMethodCheck { get; set; }
        /// <summary> Whether the mean balance line is shown </summary>
        public bool IsMeanBalanceCheck { get; set; }
        /// <summary> Count of the random method tests </summary>
        public int RandomLines { get; set; }

        /// <summary> Returns a copy with its own method flags. </summary>
        public ComparatorOptions GetClone()
        {
            return new ComparatorOptions
            {
                IsMethodCheck = (bool[]) IsMethodCheck.Clone(),
                IsMeanBalanceCheck = IsMeanBalanceCheck,
                RandomLines = RandomLines
            };
        }
    }
}
