// Stand-in helper for the Office interop collections: 1-based, enumerable, items found by index or name.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public abstract class ComCollection<T> : IEnumerable<T>
    {
        internal readonly List<T> Items = new List<T>();

        public int Count => Items.Count;

        public dynamic Parent { get; internal set; }

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public T this[object index] => Item(index);

        public virtual T Item(object index)
        {
            if (index is string name)
            {
                foreach (var item in Items)
                    if (string.Equals(NameOf(item), name, StringComparison.OrdinalIgnoreCase))
                        return item;
                throw new System.Runtime.InteropServices.COMException("Item not found: " + name);
            }
            int i = Convert.ToInt32(index);
            if (i < 1 || i > Items.Count)
                throw new System.Runtime.InteropServices.COMException("Index out of range: " + i);
            return Items[i - 1];
        }

        internal virtual string NameOf(T item) => null;

        /// <summary>Walks a copy, as a COM enumeration survives items deleted on the way.</summary>
        public IEnumerator<T> GetEnumerator() => new List<T>(Items).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
