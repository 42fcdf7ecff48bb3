// Stand-in for Microsoft.Office.Core.DocumentProperties: named values of a presentation.
using System;

namespace Microsoft.Office.Core
{
    public class DocumentProperties : ComCollection<DocumentProperty>
    {
        internal override string NameOf(DocumentProperty item) => item.Name;

        public DocumentProperty Add(string Name, bool LinkToContent, object Type = null, object Value = null, object LinkSource = null)
        {
            var p = new DocumentProperty(Name, Value);
            Items.Add(p);
            return p;
        }

        internal void Clear() => Items.Clear();

        public override DocumentProperty Item(object index)
        {
            if (index is string name && !Items.Exists(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)))
                Items.Add(new DocumentProperty(name, null));
            return base.Item(index);
        }
    }
}
