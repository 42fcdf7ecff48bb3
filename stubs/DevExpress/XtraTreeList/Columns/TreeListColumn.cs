// Stands in for DevExpress.XtraTreeList.Columns.TreeListColumn: one column of a TreeList.
using System.ComponentModel;
using DevExpress.Utils;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn : Component
    {
        private int visibleIndex = -1;
        private bool visible;

        public TreeList TreeList { get; internal set; }
        public string Name { get; set; }
        public string Caption { get; set; } = "";
        public string FieldName { get; set; } = "";
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; } = 20;
        public object ColumnEdit { get; set; }
        public string ToolTip { get; set; }
        public TreeListColumnFilterInfo FilterInfo { get; } = new TreeListColumnFilterInfo();
        public FormatInfo Format { get; } = new FormatInfo();
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public DevExpress.XtraGrid.ColumnSortMode SortMode { get; set; }
        public System.Windows.Forms.SortOrder SortOrder { get; set; }

        /// <summary>
        /// Here this just sets Width to MinWidth; DevExpress sizes the column to fit its content.
        /// </summary>
        public void BestFit() { Width = MinWidth; }
        public object Tag { get; set; }
        public DevExpress.XtraTreeList.Data.UnboundColumnType UnboundType { get; set; }
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public TreeListOptionsColumnFilter OptionsFilter { get; } = new TreeListOptionsColumnFilter();
        public int AbsoluteIndex => TreeList == null ? -1 : TreeList.Columns.IndexOf(this);

        public int VisibleIndex
        {
            get { return visible ? visibleIndex : -1; }
            set { visibleIndex = value; visible = value >= 0; TreeList?.RefreshTexts(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; if (value && visibleIndex < 0) visibleIndex = 0; TreeList?.RefreshTexts(); }
        }
    }
}
