namespace telteZo.Shortcuts.Controls
{
    using DevExpress.XtraLayout.Utils;
    using DevExpress.XtraTreeList;

    public class ShortcutsFindControl : FindControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShortcutsFindControl"/> class.
        /// </summary>
        /// <param name="client">The client.</param>
        /// <param name="properties">The properties.</param>
        public ShortcutsFindControl(TreeList client, object properties) : base(client, properties)
        {
            // Customize the control.
            lciFind.Padding = new Padding(0);
            lciFind.Spacing = new Padding(0);
            lcGroupMain.Padding = new Padding(0);
            lcGroupMain.Spacing = new Padding(0);

            this.Padding = new System.Windows.Forms.Padding(1, 1, 0, 2);

            // Five pixels over the edit height leave room for the padding set above.
            this.Height = FindEdit.Height + 5;
        }
    }
}
