/*
 * A DevExpress label used as a dark gray group caption, with its height and side margins scaled
 * for the control's window.
 */
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors;
using telteZo.Helpers;

namespace telteZo.Controls
{
    public class TaskPaneGroupHeading : LabelControl
    {
        private const int GROUP_MARGIN = 2;
        private const int GROUP_HEIGHT = 13;

        #region Constructor

        public TaskPaneGroupHeading()
        {
            // Vertical autosizing lets the height grow for wrapped text, and disabling mnemonics
            // makes an ampersand show literally.
            AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            UseMnemonic = false;
            Height = UiHelpers.Zoom(GROUP_HEIGHT, Handle);
            int groupMargin = UiHelpers.Zoom(GROUP_MARGIN, Handle);
            Margin = new Padding(groupMargin, 0, groupMargin, 0);
            this.ForeColor = Color.DarkGray;
        }

        #endregion
    }
}
