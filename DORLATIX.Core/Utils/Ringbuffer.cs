using System.Collections;
using System.Collections.Generic;

namespace DORLATIX.Utils
{
    /// <summary>
    /// Keeps the last Capacity items added; once full, each Add drops the oldest. Enumerates from
    /// the oldest to the newest.
    /// </summary>
    public class Ringbuffer<T> : IEnumerable<T>
    {
        private readonly T[] items;
        private int start;

        public Ringbuffer(int capacity)
        {
            items = new T[capacity];
        }

        public int Count { get; private set; }

        public void Add(T item)
        {
            if (Count < items.Length)
            {
                items[(start + Count) % items.Length] = item;
                Count++;
            }
            else
            {
                items[start] = item;
                start = (start + 1) % items.Length;
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return items[(start + i) % items.Length];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
