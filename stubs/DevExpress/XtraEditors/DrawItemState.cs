// Stands in for DevExpress.XtraEditors.DrawItemState.
using System;

namespace DevExpress.XtraEditors
{
    [Flags]
    public enum DrawItemState { None = 0, Selected = 1, Disabled = 2, Focused = 4, Hot = 8 }
}
