/*
 * Declares and lays out the controls only: no code here loads a page into the browser or reads the
 * check box, which starts checked. A two-row table spans the browser over both columns of the top
 * row above a bottom row fixed at 30 pixels.
 */
using DevExpress.XtraEditors;
using System.ComponentModel;
using System.Windows.Forms;

namespace telteZo.Forms
{
    /// <summary>
    /// News dialog: a browser above a row holding the "show at startup" check box and a button that
    /// closes with OK.
    /// </summary>
    public class Info : XtraForm
    {
        public Info()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        private TableLayoutPanel Table;
        private WebBrowser Browser;
        private CheckEdit ShowAtStartup;
        private SimpleButton Button;

        /// <summary>
        /// Enter also closes with OK, because the button is the form's AcceptButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.Table = new System.Windows.Forms.TableLayoutPanel();
            this.ShowAtStartup = new DevExpress.XtraEditors.CheckEdit();
            this.Button = new DevExpress.XtraEditors.SimpleButton();
            this.Browser = new System.Windows.Forms.WebBrowser();
            this.Table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ShowAtStartup.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // Table
            // 
            this.Table.ColumnCount = 2;
            this.Table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.Table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.Table.Controls.Add(this.ShowAtStartup, 0, 1);
            this.Table.Controls.Add(this.Button, 1, 1);
            this.Table.Controls.Add(this.Browser, 0, 0);
            this.Table.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Table.Location = new System.Drawing.Point(0, 0);
            this.Table.Margin = new System.Windows.Forms.Padding(0);
            this.Table.Name = "Table";
            this.Table.RowCount = 2;
            this.Table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.Table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.Table.Size = new System.Drawing.Size(469, 351);
            this.Table.TabIndex = 1;
            // 
            // ShowAtStartup
            // 
            this.ShowAtStartup.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ShowAtStartup.EditValue = true;
            this.ShowAtStartup.Location = new System.Drawing.Point(10, 295);
            this.ShowAtStartup.Margin = new System.Windows.Forms.Padding(10);
            this.ShowAtStartup.Name = "ShowAtStartup";
            this.ShowAtStartup.Properties.Caption = "Show News at Startup";
            this.ShowAtStartup.Size = new System.Drawing.Size(192, 19);
            this.ShowAtStartup.TabIndex = 4;
            // 
            // Button
            // 
            this.Button.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.Button.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Button.Location = new System.Drawing.Point(395, 293);
            this.Button.Margin = new System.Windows.Forms.Padding(10, 10, 16, 10);
            this.Button.Name = "Button";
            this.Button.Size = new System.Drawing.Size(58, 23);
            this.Button.TabIndex = 3;
            this.Button.Text = "Next";
            // 
            // Browser
            // 
            this.Table.SetColumnSpan(this.Browser, 2);
            this.Browser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Browser.IsWebBrowserContextMenuEnabled = false;
            this.Browser.Location = new System.Drawing.Point(0, 0);
            this.Browser.Margin = new System.Windows.Forms.Padding(0);
            this.Browser.MinimumSize = new System.Drawing.Size(20, 20);
            this.Browser.Name = "Browser";
            this.Browser.ScriptErrorsSuppressed = true;
            this.Browser.Size = new System.Drawing.Size(469, 259);
            this.Browser.TabIndex = 1;
            // 
            // Info
            // 
            this.AcceptButton = this.Button;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(469, 351);
            this.Controls.Add(this.Table);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = global::telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Info";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Info";
            this.Table.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ShowAtStartup.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
