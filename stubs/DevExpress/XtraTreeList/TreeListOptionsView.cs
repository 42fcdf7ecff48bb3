// Stands in for the OptionsView object of DevExpress.XtraTreeList.TreeList.
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsView
    {
        private readonly TreeList treeList;

        internal TreeListOptionsView(TreeList treeList)
        {
            this.treeList = treeList;
        }

        public bool ShowCheckBoxes
        {
            get { return treeList.CheckBoxes; }
            set { treeList.CheckBoxes = value; }
        }

        public bool ShowRoot
        {
            get { return treeList.ShowRootLines; }
            set { treeList.ShowRootLines = value; }
        }

        /// <summary>
        /// Only stored; DevExpress draws what these switch on.
        /// </summary>
        public bool ShowColumns { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public bool AutoWidth { get; set; } = true;
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowPreview { get; set; }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
    }
}
