/*
 * A TreeList that supplies a ShortcutsFindControl, built with null properties, as its find panel.
 */
namespace telteZo.Shortcuts.Controls
{
    using DevExpress.Utils;
    using DevExpress.XtraTreeList;

    public class ShortcutsTreeList : TreeList
    {
        public ShortcutsTreeList() { }

        protected override IFindPanel CreateFindPanelCore()
        {
            return new ShortcutsFindControl(this, null);
        }
    }
}
