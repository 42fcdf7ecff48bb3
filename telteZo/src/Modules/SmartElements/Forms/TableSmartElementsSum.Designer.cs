namespace telteZo.Modules.SmartElements.Forms {
    partial class TableSmartElementsSum {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            NumberFormatLabel = new DevExpress.XtraEditors.LabelControl();
            Logo = new System.Windows.Forms.PictureBox();
            HorizontalRtlCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            CloseButton = new DevExpress.XtraEditors.SimpleButton();
            OkButton = new DevExpress.XtraEditors.SimpleButton();
            ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            HorizontalCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            VerticalCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            NumberFormatEdit = new telteZo.Controls.ComboBoxAutoWidth();
            TablePanel = new System.Windows.Forms.TableLayoutPanel();
            VerticalPanel = new System.Windows.Forms.TableLayoutPanel();
            HorizontalRtlPanel = new System.Windows.Forms.TableLayoutPanel();
            Cell1Label = new DevExpress.XtraEditors.LabelControl();
            Cell2Label = new DevExpress.XtraEditors.LabelControl();
            Cell3Label = new DevExpress.XtraEditors.LabelControl();
            Cell4Label = new DevExpress.XtraEditors.LabelControl();
            HorizontalPanel = new System.Windows.Forms.TableLayoutPanel();
            GrandTotalRtlPanel = new System.Windows.Forms.TableLayoutPanel();
            GrandTotalPanel = new System.Windows.Forms.TableLayoutPanel();
            GrandTotalCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            GrandTotalRtlCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)Logo).BeginInit();
            ((System.ComponentModel.ISupportInitialize)HorizontalRtlCheckEdit.Properties).BeginInit();
            ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)HorizontalCheckEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)VerticalCheckEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)NumberFormatEdit.Properties).BeginInit();
            TablePanel.SuspendLayout();
            VerticalPanel.SuspendLayout();
            HorizontalRtlPanel.SuspendLayout();
            HorizontalPanel.SuspendLayout();
            GrandTotalRtlPanel.SuspendLayout();
            GrandTotalPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)GrandTotalCheckEdit.Properties).BeginInit();
            flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)GrandTotalRtlCheckEdit.Properties).BeginInit();
            SuspendLayout();
            // 
            // NumberFormatLabel
            // 
            NumberFormatLabel.Location = new System.Drawing.Point(0, 6);
            NumberFormatLabel.Margin = new System.Windows.Forms.Padding(0, 6, 3, 3);
            NumberFormatLabel.Name = "NumberFormatLabel";
            NumberFormatLabel.Size = new System.Drawing.Size(76, 13);
            NumberFormatLabel.TabIndex = 100;
            NumberFormatLabel.Text = "Number format:";
            // 
            // Logo
            // 
            Logo.Image = Properties.Resources.Logo32;
            Logo.Location = new System.Drawing.Point(9, 9);
            Logo.Margin = new System.Windows.Forms.Padding(0);
            Logo.Name = "Logo";
            Logo.Size = new System.Drawing.Size(32, 32);
            Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            Logo.TabIndex = 96;
            Logo.TabStop = false;
            // 
            // HorizontalRtlCheckEdit
            // 
            HorizontalRtlCheckEdit.Anchor = System.Windows.Forms.AnchorStyles.None;
            HorizontalRtlCheckEdit.Location = new System.Drawing.Point(7, 13);
            HorizontalRtlCheckEdit.Margin = new System.Windows.Forms.Padding(0);
            HorizontalRtlCheckEdit.Name = "HorizontalRtlCheckEdit";
            HorizontalRtlCheckEdit.Properties.Caption = "Σ";
            HorizontalRtlCheckEdit.Size = new System.Drawing.Size(25, 19);
            HorizontalRtlCheckEdit.TabIndex = 101;
            // 
            // CloseButton
            // 
            CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            CloseButton.Location = new System.Drawing.Point(176, 0);
            CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            CloseButton.Name = "CloseButton";
            CloseButton.Size = new System.Drawing.Size(62, 23);
            CloseButton.TabIndex = 8;
            CloseButton.Text = "&Cancel";
            CloseButton.Click += CloseButton_Click;
            // 
            // OkButton
            // 
            OkButton.Location = new System.Drawing.Point(66, 0);
            OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            OkButton.Name = "OkButton";
            OkButton.Size = new System.Drawing.Size(100, 23);
            OkButton.TabIndex = 7;
            OkButton.Text = "&Apply";
            OkButton.Click += OkButton_Click;
            // 
            // ButtonPanel
            // 
            ButtonPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            ButtonPanel.Controls.Add(CloseButton);
            ButtonPanel.Controls.Add(OkButton);
            ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            ButtonPanel.Location = new System.Drawing.Point(9, 121);
            ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            ButtonPanel.Name = "ButtonPanel";
            ButtonPanel.Size = new System.Drawing.Size(238, 23);
            ButtonPanel.TabIndex = 102;
            // 
            // HorizontalCheckEdit
            // 
            HorizontalCheckEdit.Anchor = System.Windows.Forms.AnchorStyles.None;
            HorizontalCheckEdit.Location = new System.Drawing.Point(7, 13);
            HorizontalCheckEdit.Margin = new System.Windows.Forms.Padding(0);
            HorizontalCheckEdit.Name = "HorizontalCheckEdit";
            HorizontalCheckEdit.Properties.Caption = "Σ";
            HorizontalCheckEdit.Size = new System.Drawing.Size(25, 19);
            HorizontalCheckEdit.TabIndex = 103;
            // 
            // VerticalCheckEdit
            // 
            VerticalCheckEdit.Anchor = System.Windows.Forms.AnchorStyles.None;
            VerticalCheckEdit.Location = new System.Drawing.Point(40, 0);
            VerticalCheckEdit.Margin = new System.Windows.Forms.Padding(0);
            VerticalCheckEdit.Name = "VerticalCheckEdit";
            VerticalCheckEdit.Properties.Caption = "Σ";
            VerticalCheckEdit.Size = new System.Drawing.Size(25, 19);
            VerticalCheckEdit.TabIndex = 104;
            // 
            // NumberFormatEdit
            // 
            NumberFormatEdit.EditValue = "";
            NumberFormatEdit.Location = new System.Drawing.Point(82, 3);
            NumberFormatEdit.Name = "NumberFormatEdit";
            NumberFormatEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            NumberFormatEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            NumberFormatEdit.Properties.DropDownRows = 9;
            NumberFormatEdit.Properties.EditFormat.FormatString = "##0.#";
            NumberFormatEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            NumberFormatEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            NumberFormatEdit.Size = new System.Drawing.Size(99, 20);
            NumberFormatEdit.TabIndex = 99;
            // 
            // TablePanel
            // 
            TablePanel.ColumnCount = 4;
            TablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            TablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            TablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            TablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            TablePanel.Controls.Add(VerticalPanel, 1, 2);
            TablePanel.Controls.Add(HorizontalRtlPanel, 0, 0);
            TablePanel.Controls.Add(Cell1Label, 1, 0);
            TablePanel.Controls.Add(Cell2Label, 2, 0);
            TablePanel.Controls.Add(Cell3Label, 1, 1);
            TablePanel.Controls.Add(Cell4Label, 2, 1);
            TablePanel.Controls.Add(HorizontalPanel, 3, 0);
            TablePanel.Controls.Add(GrandTotalRtlPanel, 0, 2);
            TablePanel.Controls.Add(GrandTotalPanel, 3, 2);
            TablePanel.Location = new System.Drawing.Point(49, 9);
            TablePanel.Name = "TablePanel";
            TablePanel.RowCount = 3;
            TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            TablePanel.Size = new System.Drawing.Size(198, 72);
            TablePanel.TabIndex = 105;
            // 
            // VerticalPanel
            // 
            VerticalPanel.BackColor = System.Drawing.Color.MistyRose;
            TablePanel.SetColumnSpan(VerticalPanel, 2);
            VerticalPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            VerticalPanel.Controls.Add(VerticalCheckEdit);
            VerticalPanel.Location = new System.Drawing.Point(46, 52);
            VerticalPanel.Name = "VerticalPanel";
            VerticalPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            VerticalPanel.Size = new System.Drawing.Size(106, 20);
            VerticalPanel.TabIndex = 106;
            // 
            // HorizontalRtlPanel
            // 
            HorizontalRtlPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            HorizontalRtlPanel.BackColor = System.Drawing.Color.MistyRose;
            HorizontalRtlPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            HorizontalRtlPanel.Controls.Add(HorizontalRtlCheckEdit);
            HorizontalRtlPanel.Location = new System.Drawing.Point(0, 0);
            HorizontalRtlPanel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            HorizontalRtlPanel.Name = "HorizontalRtlPanel";
            TablePanel.SetRowSpan(HorizontalRtlPanel, 2);
            HorizontalRtlPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            HorizontalRtlPanel.Size = new System.Drawing.Size(40, 46);
            HorizontalRtlPanel.TabIndex = 106;
            // 
            // Cell1Label
            // 
            Cell1Label.Appearance.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            Cell1Label.Appearance.Options.UseBackColor = true;
            Cell1Label.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            Cell1Label.Location = new System.Drawing.Point(46, 0);
            Cell1Label.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            Cell1Label.Name = "Cell1Label";
            Cell1Label.Size = new System.Drawing.Size(50, 20);
            Cell1Label.TabIndex = 106;
            // 
            // Cell2Label
            // 
            Cell2Label.Appearance.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            Cell2Label.Appearance.Options.UseBackColor = true;
            Cell2Label.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            Cell2Label.Location = new System.Drawing.Point(102, 0);
            Cell2Label.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            Cell2Label.Name = "Cell2Label";
            Cell2Label.Size = new System.Drawing.Size(50, 20);
            Cell2Label.TabIndex = 106;
            // 
            // Cell3Label
            // 
            Cell3Label.Appearance.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            Cell3Label.Appearance.Options.UseBackColor = true;
            Cell3Label.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            Cell3Label.Location = new System.Drawing.Point(46, 26);
            Cell3Label.Name = "Cell3Label";
            Cell3Label.Size = new System.Drawing.Size(50, 20);
            Cell3Label.TabIndex = 106;
            // 
            // Cell4Label
            // 
            Cell4Label.Appearance.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            Cell4Label.Appearance.Options.UseBackColor = true;
            Cell4Label.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            Cell4Label.Location = new System.Drawing.Point(102, 26);
            Cell4Label.Name = "Cell4Label";
            Cell4Label.Size = new System.Drawing.Size(50, 20);
            Cell4Label.TabIndex = 106;
            // 
            // HorizontalPanel
            // 
            HorizontalPanel.BackColor = System.Drawing.Color.MistyRose;
            HorizontalPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            HorizontalPanel.Controls.Add(HorizontalCheckEdit);
            HorizontalPanel.Location = new System.Drawing.Point(158, 0);
            HorizontalPanel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
            HorizontalPanel.Name = "HorizontalPanel";
            TablePanel.SetRowSpan(HorizontalPanel, 2);
            HorizontalPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            HorizontalPanel.Size = new System.Drawing.Size(40, 46);
            HorizontalPanel.TabIndex = 106;
            // 
            // GrandTotalRtlPanel
            // 
            GrandTotalRtlPanel.BackColor = System.Drawing.Color.MistyRose;
            GrandTotalRtlPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            GrandTotalRtlPanel.Controls.Add(GrandTotalRtlCheckEdit);
            GrandTotalRtlPanel.Location = new System.Drawing.Point(0, 52);
            GrandTotalRtlPanel.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            GrandTotalRtlPanel.Name = "GrandTotalRtlPanel";
            GrandTotalRtlPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            GrandTotalRtlPanel.Size = new System.Drawing.Size(40, 20);
            GrandTotalRtlPanel.TabIndex = 106;
            // 
            // GrandTotalPanel
            // 
            GrandTotalPanel.BackColor = System.Drawing.Color.MistyRose;
            GrandTotalPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            GrandTotalPanel.Controls.Add(GrandTotalCheckEdit);
            GrandTotalPanel.Location = new System.Drawing.Point(158, 52);
            GrandTotalPanel.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            GrandTotalPanel.Name = "GrandTotalPanel";
            GrandTotalPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            GrandTotalPanel.Size = new System.Drawing.Size(40, 20);
            GrandTotalPanel.TabIndex = 106;
            // 
            // GrandTotalCheckEdit
            // 
            GrandTotalCheckEdit.Anchor = System.Windows.Forms.AnchorStyles.None;
            GrandTotalCheckEdit.Location = new System.Drawing.Point(7, 0);
            GrandTotalCheckEdit.Margin = new System.Windows.Forms.Padding(0);
            GrandTotalCheckEdit.Name = "GrandTotalCheckEdit";
            GrandTotalCheckEdit.Properties.Caption = "Σ";
            GrandTotalCheckEdit.Size = new System.Drawing.Size(25, 19);
            GrandTotalCheckEdit.TabIndex = 101;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Controls.Add(NumberFormatLabel);
            flowLayoutPanel1.Controls.Add(NumberFormatEdit);
            flowLayoutPanel1.Location = new System.Drawing.Point(49, 87);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(198, 28);
            flowLayoutPanel1.TabIndex = 106;
            // 
            // GrandTotalRtlCheckEdit
            // 
            GrandTotalRtlCheckEdit.Anchor = System.Windows.Forms.AnchorStyles.None;
            GrandTotalRtlCheckEdit.Location = new System.Drawing.Point(7, 0);
            GrandTotalRtlCheckEdit.Margin = new System.Windows.Forms.Padding(0);
            GrandTotalRtlCheckEdit.Name = "GrandTotalRtlCheckEdit";
            GrandTotalRtlCheckEdit.Properties.Caption = "Σ";
            GrandTotalRtlCheckEdit.Size = new System.Drawing.Size(25, 19);
            GrandTotalRtlCheckEdit.TabIndex = 101;
            // 
            // TableSmartElementsSum2
            // 
            AcceptButton = OkButton;
            Appearance.BackColor = System.Drawing.Color.White;
            Appearance.Options.UseBackColor = true;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            CancelButton = CloseButton;
            ClientSize = new System.Drawing.Size(256, 153);
            Controls.Add(flowLayoutPanel1);
            Controls.Add(TablePanel);
            Controls.Add(ButtonPanel);
            Controls.Add(Logo);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "TableSmartElementsSum2";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "TableSmartElementsSum";
            ((System.ComponentModel.ISupportInitialize)Logo).EndInit();
            ((System.ComponentModel.ISupportInitialize)HorizontalRtlCheckEdit.Properties).EndInit();
            ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)HorizontalCheckEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)VerticalCheckEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)NumberFormatEdit.Properties).EndInit();
            TablePanel.ResumeLayout(false);
            TablePanel.PerformLayout();
            VerticalPanel.ResumeLayout(false);
            HorizontalRtlPanel.ResumeLayout(false);
            HorizontalPanel.ResumeLayout(false);
            GrandTotalRtlPanel.ResumeLayout(false);
            GrandTotalPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)GrandTotalCheckEdit.Properties).EndInit();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)GrandTotalRtlCheckEdit.Properties).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.LabelControl NumberFormatLabel;
        private telteZo.Controls.ComboBoxAutoWidth NumberFormatEdit;
        private System.Windows.Forms.PictureBox Logo;
        private DevExpress.XtraEditors.CheckEdit HorizontalRtlCheckEdit;
        private DevExpress.XtraEditors.SimpleButton CloseButton;
        private DevExpress.XtraEditors.SimpleButton OkButton;
        private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
        private DevExpress.XtraEditors.CheckEdit HorizontalCheckEdit;
        private DevExpress.XtraEditors.CheckEdit VerticalCheckEdit;
        private System.Windows.Forms.TableLayoutPanel TablePanel;
        private DevExpress.XtraEditors.LabelControl Cell1Label;
        private DevExpress.XtraEditors.LabelControl Cell2Label;
        private DevExpress.XtraEditors.LabelControl Cell3Label;
        private DevExpress.XtraEditors.LabelControl Cell4Label;
        private System.Windows.Forms.TableLayoutPanel VerticalPanel;
        private System.Windows.Forms.TableLayoutPanel HorizontalRtlPanel;
        private System.Windows.Forms.TableLayoutPanel HorizontalPanel;
        private System.Windows.Forms.TableLayoutPanel GrandTotalRtlPanel;
        private System.Windows.Forms.TableLayoutPanel GrandTotalPanel;
        private DevExpress.XtraEditors.CheckEdit GrandTotalCheckEdit;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private DevExpress.XtraEditors.CheckEdit GrandTotalRtlCheckEdit;
    }
}
