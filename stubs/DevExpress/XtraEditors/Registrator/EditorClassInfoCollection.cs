// Stands in for DevExpress.XtraEditors.Registrator.EditorClassInfoCollection: the registered kinds of editor, by name.
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Registrator
{
    public class EditorClassInfoCollection : Collection<EditorClassInfo>
    {
        public EditorClassInfo this[string name]
        {
            get
            {
                foreach (var i in this) if (i.Name == name) return i;
                return null;
            }
        }

        public bool Contains(string name) => this[name] != null;

        /// <summary>A second registration under a name already known replaces nothing.</summary>
        protected override void InsertItem(int index, EditorClassInfo item)
        {
            if (!Contains(item.Name)) base.InsertItem(index, item);
        }
    }
}
