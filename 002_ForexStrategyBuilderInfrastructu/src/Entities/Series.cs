namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// A read-only series of values, one per bar, in bar order.
    /// </summary>
    public class Series<T>
    {
        private readonly T[] values;

        /// <summary> Creates a series over the given values </summary>
        public Series(T[] values)
        {
            this.values = values;
        }

        /// <summary> The value at the given bar </summary>
        public T this[int index]
        {
            get { return values[index]; }
        }

        /// <summary> Copies all values into the array, starting at the given index </summary>
        public void CopyTo(T[] array, int index)
        {
            values.CopyTo(array, index);
        }
    }
}
