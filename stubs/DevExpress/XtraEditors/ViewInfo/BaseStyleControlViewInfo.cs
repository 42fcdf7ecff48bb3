// Stands in for DevExpress.XtraEditors.ViewInfo.BaseStyleControlViewInfo: the state a control is drawn in.
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors.ViewInfo
{
    public class BaseStyleControlViewInfo
    {
        public BaseStyleControlViewInfo(Control owner)
        {
            OwnerControl = owner;
        }

        public Control OwnerControl { get; }

        public ObjectState State { get; set; }

        /// <summary>Recalculates the state; returns whether it differs from the one before.</summary>
        protected internal virtual bool UpdateObjectState()
        {
            return true;
        }
    }
}
