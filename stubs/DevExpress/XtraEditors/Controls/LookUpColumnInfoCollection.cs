// Stands in for DevExpress.XtraEditors.Controls.LookUpColumnInfoCollection: the columns of a LookUpEdit's list.
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    public class LookUpColumnInfoCollection : Collection<LookUpColumnInfo>
    {
        public LookUpColumnInfo this[string fieldName]
        {
            get
            {
                foreach (var c in this) if (c.FieldName == fieldName) return c;
                return null;
            }
        }

        public void AddRange(LookUpColumnInfo[] columns)
        {
            foreach (var c in columns) Add(c);
        }
    }
}
