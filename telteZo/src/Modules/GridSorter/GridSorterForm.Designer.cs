using DevExpress.XtraEditors;
using telteZo.Modules.GridSorter.Controls;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace telteZo.Modules.GridSorter
{
    public partial class GridSorterForm
    {
        private System.ComponentModel.IContainer components = null;
        private GridSorterControl GridSorter;
        private LabelControl WaitLabel;
        private FlowLayoutPanel ButtonPanel;
        private SimpleButton CloseButton;
        private SimpleButton OkButton;
        private LabelControl WaitInfoLabel;
        private SimpleButton GridSlideShowButton;
        private LabelControl StatusLabel;
        private System.Windows.Forms.FlowLayoutPanel ActionsPanel;
        private SimpleButton ExportButton;
        private CheckEdit NavigationArrowsCheck;
        private CheckEdit ClientFriendlyCheck;
        private ContextMenuStrip contextMenuStrip1;

        protected override void Dispose(bool disposing)
        {
            if (this.pptx != null)
            {
                Marshal.ReleaseComObject(this.pptx);
            }

            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridSorterForm));
            this.GridSorter = new telteZo.Modules.GridSorter.Controls.GridSorterControl();
            this.WaitLabel = new DevExpress.XtraEditors.LabelControl();
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.WaitInfoLabel = new DevExpress.XtraEditors.LabelControl();
            this.GridSlideShowButton = new DevExpress.XtraEditors.SimpleButton();
            this.StatusLabel = new DevExpress.XtraEditors.LabelControl();
            this.ExportButton = new DevExpress.XtraEditors.SimpleButton();
            this.ActionsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.NavigationArrowsCheck = new DevExpress.XtraEditors.CheckEdit();
            this.ClientFriendlyCheck = new DevExpress.XtraEditors.CheckEdit();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ButtonPanel.SuspendLayout();
            this.ActionsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NavigationArrowsCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientFriendlyCheck.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // GridSorter
            // 
            this.GridSorter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GridSorter.Appearance.BackColor = System.Drawing.Color.White;
            this.GridSorter.Appearance.Options.UseBackColor = true;
            this.GridSorter.ApplyChangesConfirmation = null;
            this.GridSorter.DeleteButtonCaption = "&Delete";
            this.GridSorter.Location = new System.Drawing.Point(0, 0);
            this.GridSorter.Margin = new System.Windows.Forms.Padding(0);
            this.GridSorter.MinimumSize = new System.Drawing.Size(68, 68);
            this.GridSorter.Name = "GridSorter";
            this.GridSorter.Presentation = null;
            this.GridSorter.ScaleFactor = 0.25F;
            this.GridSorter.Size = new System.Drawing.Size(806, 526);
            this.GridSorter.Style = null;
            this.GridSorter.TabIndex = 0;
            this.GridSorter.Visible = false;
            this.GridSorter.Zoom = 100;
            // 
            // WaitLabel
            // 
            this.WaitLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.WaitLabel.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 24F);
            this.WaitLabel.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(42)))), ((int)(((byte)(38)))));
            this.WaitLabel.Appearance.Options.UseFont = true;
            this.WaitLabel.Appearance.Options.UseForeColor = true;
            this.WaitLabel.Appearance.Options.UseTextOptions = true;
            this.WaitLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.WaitLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.WaitLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.WaitLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.WaitLabel.Location = new System.Drawing.Point(0, 111);
            this.WaitLabel.Name = "WaitLabel";
            this.WaitLabel.Padding = new System.Windows.Forms.Padding(20, 0, 20, 0);
            this.WaitLabel.Size = new System.Drawing.Size(806, 120);
            this.WaitLabel.TabIndex = 1;
            this.WaitLabel.Text = "Please wait, preview images are being created...";
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.Controls.Add(this.OkButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(569, 537);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(220, 23);
            this.ButtonPanel.TabIndex = 15;
            this.ButtonPanel.Visible = false;
            // 
            // CloseButton
            // 
            this.CloseButton.AllowFocus = false;
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(158, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(62, 23);
            this.CloseButton.TabIndex = 8;
            this.CloseButton.Text = "&Close";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.AllowFocus = false;
            this.OkButton.Location = new System.Drawing.Point(48, 0);
            this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(100, 23);
            this.OkButton.TabIndex = 7;
            this.OkButton.Text = "&Apply Changes";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // WaitInfoLabel
            // 
            this.WaitInfoLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.WaitInfoLabel.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 16F);
            this.WaitInfoLabel.Appearance.ForeColor = System.Drawing.Color.DarkGray;
            this.WaitInfoLabel.Appearance.Options.UseFont = true;
            this.WaitInfoLabel.Appearance.Options.UseForeColor = true;
            this.WaitInfoLabel.Appearance.Options.UseTextOptions = true;
            this.WaitInfoLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.WaitInfoLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.WaitInfoLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.WaitInfoLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.WaitInfoLabel.Location = new System.Drawing.Point(0, 237);
            this.WaitInfoLabel.Name = "WaitInfoLabel";
            this.WaitInfoLabel.Padding = new System.Windows.Forms.Padding(20, 0, 20, 0);
            this.WaitInfoLabel.Size = new System.Drawing.Size(806, 129);
            this.WaitInfoLabel.TabIndex = 1;
            this.WaitInfoLabel.Text = "This may take a few seconds or even minutes for very long decks.\r\nIf PowerPoint i" +
    "s \"not responding\" just give it a bit more time.";
            // 
            // GridSlideShowButton
            // 
            this.GridSlideShowButton.AllowFocus = false;
            this.GridSlideShowButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.GridSlideShowButton.Location = new System.Drawing.Point(0, 0);
            this.GridSlideShowButton.Margin = new System.Windows.Forms.Padding(0);
            this.GridSlideShowButton.Name = "GridSlideShowButton";
            this.GridSlideShowButton.Size = new System.Drawing.Size(135, 23);
            this.GridSlideShowButton.TabIndex = 16;
            this.GridSlideShowButton.Text = "Grid Slide Show";
            this.GridSlideShowButton.Click += new System.EventHandler(this.GridSlideShowButton_Click);
            // 
            // StatusLabel
            // 
            this.StatusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.StatusLabel.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 16F);
            this.StatusLabel.Appearance.ForeColor = System.Drawing.Color.DarkGray;
            this.StatusLabel.Appearance.Options.UseFont = true;
            this.StatusLabel.Appearance.Options.UseForeColor = true;
            this.StatusLabel.Appearance.Options.UseTextOptions = true;
            this.StatusLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.StatusLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.StatusLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.StatusLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.StatusLabel.Location = new System.Drawing.Point(0, 372);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Padding = new System.Windows.Forms.Padding(20, 0, 20, 0);
            this.StatusLabel.Size = new System.Drawing.Size(806, 76);
            this.StatusLabel.TabIndex = 17;
            this.StatusLabel.Text = "Saving preview images...";
            // 
            // ExportButton
            // 
            this.ExportButton.AllowFocus = false;
            this.ExportButton.Location = new System.Drawing.Point(145, 0);
            this.ExportButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.ExportButton.Name = "ExportButton";
            this.ExportButton.Size = new System.Drawing.Size(100, 23);
            this.ExportButton.TabIndex = 7;
            this.ExportButton.Text = "&Export";
            this.ExportButton.Click += new System.EventHandler(this.ExportButton_Click);
            // 
            // ActionsPanel
            // 
            this.ActionsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ActionsPanel.Controls.Add(this.GridSlideShowButton);
            this.ActionsPanel.Controls.Add(this.ExportButton);
            this.ActionsPanel.Controls.Add(this.NavigationArrowsCheck);
            this.ActionsPanel.Controls.Add(this.ClientFriendlyCheck);
            this.ActionsPanel.Location = new System.Drawing.Point(17, 537);
            this.ActionsPanel.Name = "ActionsPanel";
            this.ActionsPanel.Size = new System.Drawing.Size(549, 23);
            this.ActionsPanel.TabIndex = 18;
            this.ActionsPanel.Visible = false;
            // 
            // NavigationArrowsCheck
            // 
            this.NavigationArrowsCheck.Location = new System.Drawing.Point(255, 3);
            this.NavigationArrowsCheck.Margin = new System.Windows.Forms.Padding(10, 3, 0, 0);
            this.NavigationArrowsCheck.Name = "NavigationArrowsCheck";
            this.NavigationArrowsCheck.Properties.Caption = "Navigation Arrows";
            this.NavigationArrowsCheck.Size = new System.Drawing.Size(110, 19);
            this.NavigationArrowsCheck.TabIndex = 17;
            // 
            // ClientFriendlyCheck
            // 
            this.ClientFriendlyCheck.Location = new System.Drawing.Point(375, 3);
            this.ClientFriendlyCheck.Margin = new System.Windows.Forms.Padding(10, 3, 0, 0);
            this.ClientFriendlyCheck.Name = "ClientFriendlyCheck";
            this.ClientFriendlyCheck.Properties.Caption = "Client Friendly";
            this.ClientFriendlyCheck.Size = new System.Drawing.Size(98, 19);
            this.ClientFriendlyCheck.TabIndex = 17;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // GridSorterForm
            // 
            this.AcceptButton = this.OkButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(806, 569);
            this.Controls.Add(this.ActionsPanel);
            this.Controls.Add(this.StatusLabel);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.WaitInfoLabel);
            this.Controls.Add(this.WaitLabel);
            this.Controls.Add(this.GridSorter);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(20, 20);
            this.MinimumSize = new System.Drawing.Size(816, 601);
            this.Name = "GridSorterForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Grid Slide Sorter";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GridSorterForm_FormClosed);
            this.Shown += new System.EventHandler(this.GridSorterForm_Shown);
            this.ButtonPanel.ResumeLayout(false);
            this.ActionsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.NavigationArrowsCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientFriendlyCheck.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
