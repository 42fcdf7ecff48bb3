// Stands in for DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo.
using System.Collections.Generic;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
    public class ButtonEditViewInfo : TextEditViewInfo
    {
        public ButtonEditViewInfo(RepositoryItem item) : base(item)
        {
            if (item is RepositoryItemButtonEdit b)
                foreach (var button in b.Buttons) RightButtons.Add(new EditorButtonObjectInfoArgs(button));
        }

        public List<EditorButtonObjectInfoArgs> RightButtons { get; } = new List<EditorButtonObjectInfoArgs>();
    }
}
