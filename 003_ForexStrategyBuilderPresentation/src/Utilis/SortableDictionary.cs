using System.Collections;
using System.Collections.Generic;

namespace ForexStrategyBuilder.Presentation.Utilis
{
    /// <summary>
    /// A dictionary that keeps its pairs in the order they were added until Sort puts them in the
    /// order of their keys.
    /// </summary>
    public class SortableDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        private readonly Dictionary<TKey, TValue> values = new Dictionary<TKey, TValue>();
        private readonly List<TKey> keys = new List<TKey>();

        public int Count
        {
            get { return keys.Count; }
        }

        /// <summary>
        /// Setting a new key adds it at the end.
        /// </summary>
        public TValue this[TKey key]
        {
            get { return values[key]; }
            set
            {
                if (!values.ContainsKey(key))
                    keys.Add(key);
                values[key] = value;
            }
        }

        public void Add(TKey key, TValue value)
        {
            values.Add(key, value);
            keys.Add(key);
        }

        public bool ContainsKey(TKey key)
        {
            return values.ContainsKey(key);
        }

        public void Sort()
        {
            keys.Sort();
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            foreach (TKey key in keys)
                yield return new KeyValuePair<TKey, TValue>(key, values[key]);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
