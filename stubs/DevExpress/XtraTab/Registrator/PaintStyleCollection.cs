// Stands in for DevExpress.XtraTab.Registrator.PaintStyleCollection: the registered tab paint styles, by view name.
using System.Collections.ObjectModel;

namespace DevExpress.XtraTab.Registrator
{
    public class PaintStyleCollection : Collection<BaseViewInfoRegistrator>
    {
        public static PaintStyleCollection DefaultPaintStyles { get; } = new PaintStyleCollection();

        public BaseViewInfoRegistrator this[string viewName]
        {
            get
            {
                foreach (var r in this) if (r.ViewName == viewName) return r;
                return null;
            }
        }
    }
}
