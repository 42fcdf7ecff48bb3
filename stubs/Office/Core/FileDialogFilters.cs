// Stand-in for Microsoft.Office.Core.FileDialogFilters.
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
    public class FileDialogFilters
    {
        private readonly List<KeyValuePair<string, string>> filters = new List<KeyValuePair<string, string>>();

        public int Count => filters.Count;

        public void Add(string Description, string Extensions, object Position = null) => filters.Add(new KeyValuePair<string, string>(Description, Extensions));

        public void Clear() => filters.Clear();

        internal string ToFilter() => filters.Count == 0 ? "All files|*.*" : string.Join("|", filters.Select(f => f.Key + "|" + f.Value.Replace(",", ";").Replace(" ", "")));
    }
}
