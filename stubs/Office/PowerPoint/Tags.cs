// Stand-in for Microsoft.Office.Interop.PowerPoint.Tags: name/value pairs, names kept upper-case as PowerPoint does.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Tags
    {
        internal readonly List<KeyValuePair<string, string>> Items = new List<KeyValuePair<string, string>>();

        public int Count => Items.Count;
        public dynamic Parent { get; internal set; }

        public string this[string Name] => Find(Name);

        public void Add(string Name, string Value)
        {
            string key = Name.ToUpperInvariant();
            int i = Items.FindIndex(p => p.Key == key);
            var pair = new KeyValuePair<string, string>(key, Value);
            if (i >= 0)
                Items[i] = pair;
            else
                Items.Add(pair);
        }

        public void Delete(string Name)
        {
            string key = Name.ToUpperInvariant();
            Items.RemoveAll(p => p.Key == key);
        }

        /// <summary>The value of the tag, or "" when there is none.</summary>
        public string Find(string Name)
        {
            string key = Name.ToUpperInvariant();
            foreach (var p in Items)
                if (p.Key == key)
                    return p.Value;
            return "";
        }

        public string Name(int Index) => Items[Index - 1].Key;

        public string Value(int Index) => Items[Index - 1].Value;

        internal void CopyTo(Tags other)
        {
            foreach (var p in Items)
                other.Add(p.Key, p.Value);
        }
    }
}
