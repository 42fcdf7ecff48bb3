/*
 * Declares StyleSelectorMode with three members numbered implicitly from 0: Selection = 0, Slide =
 * 1, Presentation = 2.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Forms = System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils.UI.Touch;
using telteZo.Modules.SmartElements.Elements;
using SE = telteZo.Modules.SmartElements;
using Office = Microsoft.Office.Core;
using telteZo.Properties;
using telteZo.Shortcuts;
using DevExpress.XtraBars.Docking;
using System.Drawing.Drawing2D;
using DevExpress.Internal;

namespace telteZo.Modules.SmartElements.Controls
{
    public enum StyleSelectorMode
    {
        /// <summary>
        /// Because Selection is 0, it is what default(StyleSelectorMode) and any unassigned field
        /// of this type hold; reordering the members changes every stored number.
        /// </summary>
        Selection,
        Slide,
        Presentation
    }
}
