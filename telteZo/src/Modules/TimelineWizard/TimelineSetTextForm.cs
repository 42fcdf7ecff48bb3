/*
 * A borderless popup that edits the rich formatting of a timeline text item. The constructor loads
 * the plain text and installs a system-wide low-level mouse hook. Shown then applies the parsed
 * formatting and selects all of the text. Toolbar check buttons toggle formatting on the
 * selection, and SelectionChanged mirrors the selection's state back into those buttons. A left
 * click outside the form, with no editor context menu open, sets DialogResult to OK, closes the
 * form, and fills TextRes and LineCountChanged. FormClosing removes the hook.
 */
namespace telteZo.Modules.TimelineWizard
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;

    public class TimelineSetTextForm : XtraForm
    {
        /// <summary>
        /// Kept in a field so the delegate stays reachable while unmanaged code holds the callback
        /// pointer given to SetWindowsHookEx.
        /// </summary>
        private HookProc MouseHookProcedure;
        /// <summary>
        /// Hook handle from SetWindowsHookEx; zero means installation failed, and FormClosing then
        /// skips unhooking.
        /// </summary>
        private IntPtr mouseHandle;
        /// <summary>
        /// Screen coordinates of the most recent left-button press, copied from MSLLHOOKSTRUCT in
        /// MouseHookProc.
        /// </summary>
        private int mouseX;
        private int mouseY;
        /// <summary>
        /// Its Text is the starting markup, read in the constructor, in Shown and for the
        /// line-count comparison.
        /// </summary>
        private TimelineText inputTextObject;
        /// <summary>
        /// Low-level mouse hook id; such a hook sees mouse input for the whole desktop, not only
        /// this form.
        /// </summary>
        private const int WH_MOUSE_LL = 14;
        private const int WM_LBUTTONDOWN = 513;
        /// <summary>
        /// Window style bit cleared in CreateParams.
        /// </summary>
        private const int WS_SYSMENU = 0x80000;
        private IContainer components;
        private CheckButton Bold;
        private CheckButton Italic;
        private CheckButton Underline;
        private CheckButton Bullet;
        private telteZo.Controls.RichTextBoxEx TextEdit;
        private CheckButton Superscript;
        private CheckButton Subscript;
        private PanelControl TextEditPanel;
        /// <summary>
        /// Supplies the localized captions for the bold, italic and underline buttons.
        /// </summary>
        private static telteZo.Resources.CustomizableResourceManager resources = new telteZo.Resources.CustomizableResourceManager(typeof(telteZo.Resources.Modules.TimelineWizard.TimeLineSetTextForm));
        private static telteZo.Resources.CustomizableResourceManager resourcesCM = new telteZo.Resources.CustomizableResourceManager(typeof(telteZo.Resources.Modules.TimelineWizard.TimelineFormContextMenu));
        private static telteZo.Resources.CustomizableResourceManager resourcesTW = new telteZo.Resources.CustomizableResourceManager(typeof(telteZo.Resources.Modules.TimelineWizard.TimelineWizard));

        public TimelineSetTextForm(TimelineText text)
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.inputTextObject = text;
            // Starts false, so a form closed with Escape reports no line-count change.
            this.LineCountChanged = false;
            this.Bold.Text = resources.GetString("CheckButton_Bold");
            this.Italic.Text = resources.GetString("CheckButton_Italic");
            this.Underline.Text = resources.GetString("CheckButton_Underline");
            MouseHookProcedure = new HookProc(MouseHookProc);
            // A zero module and thread id make the hook global rather than tied to one thread.
            mouseHandle = SetWindowsHookEx(WH_MOUSE_LL, MouseHookProcedure, (IntPtr)0, 0);
            // Only plain text is loaded here; the formatting is applied in Shown.
            TextEdit.Text = !string.IsNullOrEmpty(text.Text) ? Helpers.HtmlHelpers.HtmlToPlainText(text.Text) : "";
        }

        private void TimeLineSetTextForm_Shown(object sender, EventArgs e)
        {
            this.TextEdit.Visible = true;
            TextEdit.SetTextProperties(Helpers.HtmlHelpers.ParseText(this.inputTextObject.Text));
            // Focus followed by SelectAll means the first keystroke replaces the whole text.
            TextEdit.Focus();
            TextEdit.SelectAll();
        }
        /// <summary>
        /// Set only when an outside click closes the form; otherwise it stays null.
        /// </summary>
        public string TextRes { get; private set; }

        public bool LineCountChanged { get; private set; }

        private void TimeLineSetTextForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (mouseHandle != IntPtr.Zero)
            {
                UnhookWindowsHookEx(mouseHandle);
            }
        }
        private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;
        }
        /// <summary>
        /// C# structs are sequential by default, so field order must keep matching the Win32 layout
        /// read by PtrToStructure.
        /// </summary>
        public struct MSLLHOOKSTRUCT
        {
            public POINT pt;
            public int mouseData;
            public int flags;
            public int time;
            public IntPtr dwExtraInfo;
        }
        [DllImport("user32.dll", EntryPoint = "SetWindowsHookEx")]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);
        [DllImport("user32.dll", EntryPoint = "CallNextHookEx")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", EntryPoint = "UnhookWindowsHookEx")]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        private void Bold_Click(object sender, EventArgs e)
        {
            // Toggles relative to the state the selection reports now.
            this.TextEdit.SelectionBold = !this.TextEdit.SelectionBold;
        }

        private void Italic_Click(object sender, EventArgs e)
        {
            this.TextEdit.SelectionItalic = !this.TextEdit.SelectionItalic;
        }

        private void Underline_Click(object sender, EventArgs e)
        {
            this.TextEdit.SelectionUnderline = !this.TextEdit.SelectionUnderline;
        }

        private void Superscript_Click(object sender, EventArgs e)
        {
            this.TextEdit.SelectionSuperscript = !this.TextEdit.SelectionSuperscript;
        }

        private void Subscript_Click(object sender, EventArgs e)
        {
            this.TextEdit.SelectionSubscript = !this.TextEdit.SelectionSubscript;
        }

        private void Bullet_Click(object sender, EventArgs e)
        {
            this.TextEdit.SelectionBullet = !this.TextEdit.SelectionBullet;
        }

        private void TextEdit_SelectionChanged(object sender, EventArgs e)
        {
            // RichTextBox returns a null SelectionFont when the selection mixes fonts, leaving
            // these three buttons unchanged.
            if (this.TextEdit.SelectionFont != null)
            {
                // Checked if the font reports the style or the selected RTF contains the control
                // word, so partly formatted selections also show as checked.
                this.Bold.Checked = (this.TextEdit.SelectionFont.Bold || (this.TextEdit.SelectedRtf.IndexOf(@"\b") > -1));
                this.Italic.Checked = (this.TextEdit.SelectionFont.Italic || (this.TextEdit.SelectedRtf.IndexOf(@"\i") > -1));
                this.Underline.Checked = (this.TextEdit.SelectionFont.Underline || (this.TextEdit.SelectedRtf.IndexOf(@"\ul") > -1));
            }
            this.Superscript.Checked = (this.TextEdit.SelectionSuperscript || (this.TextEdit.SelectedRtf.IndexOf(@"\up") > -1));
            this.Subscript.Checked = (this.TextEdit.SelectionSubscript || (this.TextEdit.SelectedRtf.IndexOf(@"\dn") > -1));
            this.Bullet.Checked = this.TextEdit.SelectionBullet;
        }

        private void TextEdit_ContentsResized(object sender, ContentsResizedEventArgs e)
        {
            // Width follows the preferred size within MaximumSize, height follows the new content
            // rectangle; e.g. if Zoom returns its input, content height 17 gives a panel of 23 and
            // a client height of 57.
            Size prefSize = this.TextEdit.GetPreferredSize(this.TextEdit.MaximumSize);
            this.TextEditPanel.Height = e.NewRectangle.Height + Helpers.UiHelpers.Zoom(6, this.Handle );
            this.TextEditPanel.Width = prefSize.Width + Helpers.UiHelpers.Zoom(12, this.Handle);
            this.ClientSize = new Size(this.TextEditPanel.Width + Helpers.UiHelpers.Zoom(12, this.Handle), this.TextEditPanel.Height + Helpers.UiHelpers.Zoom(34, this.Handle));
            this.UpdateBounds();
        }

        private void TextEdit_KeyDown(object sender, KeyEventArgs e)
        {
            // Closes without setting DialogResult, TextRes or LineCountChanged.
            if (e.KeyCode == Keys.Escape) this.Close();
        }

        private void TextEditPanel_Paint(object sender, PaintEventArgs e)
        {
            using (Pen p = new Pen(Color.FromArgb(171, 171, 171)))
            {
                // The minus 1 keeps the right and bottom edges inside the drawn area.
                e.Graphics.DrawRectangle(p, e.ClipRectangle.X, e.ClipRectangle.Y, e.ClipRectangle.Width - 1, e.ClipRectangle.Height - 1);
            }
        }

        /// <summary>
        /// Global low-level mouse hook callback. A negative nCode is not handled here, only passed
        /// on to CallNextHookEx.
        /// </summary>
        private IntPtr MouseHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                uint i;
                if (8 == IntPtr.Size)
                {
                    // On a 64-bit process wParam is read as Int64; Convert.ToUInt32 throws if the
                    // value does not fit.
                    i = Convert.ToUInt32(wParam.ToInt64());
                }
                else
                {
                    i = (uint)wParam;
                }

                // Determine which button was pressed
                switch (i)
                {
                    case WM_LBUTTONDOWN:
                        MSLLHOOKSTRUCT mouse = (MSLLHOOKSTRUCT)Marshal.PtrToStructure(lParam, typeof(MSLLHOOKSTRUCT));
                        this.mouseX = mouse.pt.x;
                        this.mouseY = mouse.pt.y;
                        // With the context menu closed, an outside click commits the edit; with it
                        // open, a click outside the menu closes only the menu.
                        if (!this.TextEdit.ContextMenuIsOpen)
                        {
                            // A top-level form's Bounds and the hook point are both in screen
                            // coordinates, so they compare directly.
                            if (!this.Bounds.Contains(new Point(mouseX, mouseY)))
                            {
                                this.DialogResult = DialogResult.OK;
                                this.Close();
                                // The results are filled after Close returns, for the caller to
                                // read from the properties.
                                TextRes = this.TextEdit.GetHtml();
                                // For example, input with one line and a result with two lines
                                // gives true.
                                this.LineCountChanged = (TimelineHelpers.LinesCount(this.inputTextObject.Text) != TimelineHelpers.LinesCount(TextRes));
                                // A nonzero return from a low-level hook swallows the click, so it
                                // does not reach the window under the cursor.
                                return new IntPtr(1);
                            }
                        }
                        else
                        {
                            if (!this.TextEdit.ContextMenuBounds().Contains(new Point(mouseX,mouseY)))
                            {
                                this.TextEdit.ContextMenuClose();
                            }
                        }
                        break;
                }

                // All other messages, and clicks not swallowed, continue down the hook chain.
                return CallNextHookEx(mouseHandle, nCode, wParam, lParam);
            }
            else
                return CallNextHookEx(mouseHandle, nCode, wParam, lParam);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Removing the system menu also removes the close button, leaving outside clicks
                // and Escape as the form's own ways to close.
                cp.Style &= ~WS_SYSMENU;   // Disable close button
                return cp;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // A paint failure is logged instead of propagating out of OnPaint.
            try
            {
                using (Pen p = new Pen(Core.Constants.CORPORATE_RED))
                {
                    e.Graphics.DrawRectangle(p, 0, 0, Size.Width - 1, Size.Height - 1);
                }
            }
            catch (Exception ex)
            {
                Helpers.UiHelpers.LogError(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The toolbar buttons have AllowFocus off, so clicking one leaves focus and selection in
        /// the editor; HideSelection off keeps the selection visible, and ContentsResized drives
        /// the form's size.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Bold = new DevExpress.XtraEditors.CheckButton();
            this.Italic = new DevExpress.XtraEditors.CheckButton();
            this.Underline = new DevExpress.XtraEditors.CheckButton();
            this.Bullet = new DevExpress.XtraEditors.CheckButton();
            this.TextEdit = new telteZo.Controls.RichTextBoxEx();
            this.Superscript = new DevExpress.XtraEditors.CheckButton();
            this.Subscript = new DevExpress.XtraEditors.CheckButton();
            this.TextEditPanel = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.TextEditPanel)).BeginInit();
            this.TextEditPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // Bold
            // 
            this.Bold.AllowFocus = false;
            this.Bold.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Bold.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.Bold.Appearance.Options.UseFont = true;
            this.Bold.Location = new System.Drawing.Point(6, 29);
            this.Bold.Name = "Bold";
            this.Bold.Size = new System.Drawing.Size(20, 20);
            this.Bold.TabIndex = 2;
            this.Bold.Text = "B";
            this.Bold.Click += new System.EventHandler(Bold_Click);
            // 
            // Italic
            // 
            this.Italic.AllowFocus = false;
            this.Italic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Italic.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Italic);
            this.Italic.Appearance.Options.UseFont = true;
            this.Italic.Location = new System.Drawing.Point(28, 29);
            this.Italic.Name = "Italic";
            this.Italic.Size = new System.Drawing.Size(20, 20);
            this.Italic.TabIndex = 3;
            this.Italic.Text = "I";
            this.Italic.Click += new System.EventHandler(this.Italic_Click);
            // 
            // Underline
            // 
            this.Underline.AllowFocus = false;
            this.Underline.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Underline.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Underline);
            this.Underline.Appearance.Options.UseFont = true;
            this.Underline.Location = new System.Drawing.Point(50, 29);
            this.Underline.Name = "Underline";
            this.Underline.Size = new System.Drawing.Size(20, 20);
            this.Underline.TabIndex = 4;
            this.Underline.Text = "U";
            this.Underline.Click += new System.EventHandler(this.Underline_Click);
            // 
            // Bullet
            // 
            this.Bullet.AllowFocus = false;
            this.Bullet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Bullet.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.Bullet.Appearance.Options.UseFont = true;
            this.Bullet.ImageOptions.Image = global::telteZo.Resources.Modules.TimelineWizard.TimelineWizard.SetBullet;
            this.Bullet.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.Bullet.Location = new System.Drawing.Point(116, 29);
            this.Bullet.Name = "Bullet";
            this.Bullet.Size = new System.Drawing.Size(20, 20);
            this.Bullet.TabIndex = 5;
            this.Bullet.Click += new System.EventHandler(this.Bullet_Click);
            // 
            // TextEdit
            // 
            this.TextEdit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TextEdit.BulletIndent = 10;
            this.TextEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TextEdit.HideSelection = false;
            this.TextEdit.Location = new System.Drawing.Point(2, 2);
            this.TextEdit.Margin = new System.Windows.Forms.Padding(0);
            this.TextEdit.Name = "TextEdit";
            this.TextEdit.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.TextEdit.Size = new System.Drawing.Size(126, 17);
            this.TextEdit.TabIndex = 6;
            this.TextEdit.Text = "";
            this.TextEdit.ContentsResized += new System.Windows.Forms.ContentsResizedEventHandler(this.TextEdit_ContentsResized);
            this.TextEdit.SelectionChanged += new System.EventHandler(this.TextEdit_SelectionChanged);
            this.TextEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextEdit_KeyDown);
            // 
            // Superscript
            // 
            this.Superscript.AllowFocus = false;
            this.Superscript.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Superscript.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Italic);
            this.Superscript.Appearance.Options.UseFont = true;
            this.Superscript.ImageOptions.Image = global::telteZo.Resources.Modules.TimelineWizard.TimelineWizard.Superscript;
            this.Superscript.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.Superscript.Location = new System.Drawing.Point(72, 29);
            this.Superscript.Name = "Superscript";
            this.Superscript.Size = new System.Drawing.Size(20, 20);
            this.Superscript.TabIndex = 7;
            this.Superscript.Text = "Sp";
            this.Superscript.Click += new System.EventHandler(this.Superscript_Click);
            // 
            // Subscript
            // 
            this.Subscript.AllowFocus = false;
            this.Subscript.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Subscript.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Italic);
            this.Subscript.Appearance.Options.UseFont = true;
            this.Subscript.ImageOptions.Image = global::telteZo.Resources.Modules.TimelineWizard.TimelineWizard.Subscript;
            this.Subscript.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.Subscript.Location = new System.Drawing.Point(94, 29);
            this.Subscript.Name = "Subscript";
            this.Subscript.Size = new System.Drawing.Size(20, 20);
            this.Subscript.TabIndex = 8;
            this.Subscript.Text = "Sb";
            this.Subscript.Click += new System.EventHandler(this.Subscript_Click);
            // 
            // TextEditPanel
            // 
            this.TextEditPanel.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.TextEditPanel.Appearance.Options.UseBackColor = true;
            this.TextEditPanel.Controls.Add(this.TextEdit);
            this.TextEditPanel.Location = new System.Drawing.Point(6, 6);
            this.TextEditPanel.MinimumSize = new System.Drawing.Size(130, 21);
            this.TextEditPanel.Name = "TextEditPanel";
            this.TextEditPanel.Size = new System.Drawing.Size(130, 21);
            this.TextEditPanel.TabIndex = 9;
            this.TextEditPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.TextEditPanel_Paint);
            // 
            // TimelineSetTextForm
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(142, 55);
            this.Controls.Add(this.Subscript);
            this.Controls.Add(this.Superscript);
            this.Controls.Add(this.Bullet);
            this.Controls.Add(this.Underline);
            this.Controls.Add(this.Italic);
            this.Controls.Add(this.Bold);
            this.Controls.Add(this.TextEditPanel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(142, 55);
            this.Name = "TimelineSetTextForm";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TimeLineSetTextForm_FormClosing);
            this.Shown += new System.EventHandler(this.TimeLineSetTextForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.TextEditPanel)).EndInit();
            this.TextEditPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
