/*
 * Lets the user pick one of the styles that StyleManager reports as selectable for the active
 * presentation, shown as a flat list in a tree where a state icon marks user styles. The
 * constructor localizes texts and widens buttons; the Shown event fills the tree and grows the
 * form so the rows fit, capped by the screen's working area. Focusing a node enables OK and shows
 * that style's description, and OK hides the form. The import and wizard buttons rebuild the list
 * after adding styles. The wizard path then focuses the last node. Closing is blocked both by
 * removing Close from the system menu and by a window class style.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Resources.Styles;
using telteZo.Properties;
using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Styles
{
    /// <summary>
    /// This form shows all available styles for a presentation. It 
    /// allows the user to pick a style. The style is then applied to 
    /// the current presentation.
    /// </summary>
    public partial class SelectStyleForm : XtraForm
    {
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Styles.SelectStyleForm));

        /// <summary>
        /// Create form
        /// </summary>
        public SelectStyleForm()
        {
            InitializeComponent();

            // get logo
            Logo.Image = UiHelpers.GetLogo(Handle, false);

            // remove the close button from the window (to prevent closing with alt-f4/system menu etc.)
            WindowHelpers.RemoveCloseFromSystemMenu(this);

            // AddImage appends after any images loaded from the designer's image stream;
            // PopulateTree uses state index 1 for user styles and 0 for the rest, so those indices
            // name the first two images in the collection.
            StyleImages.AddImage(Resources.Styles.StyleManager.CustomizationStyle_Image);
            StyleImages.AddImage(Resources.Styles.StyleManager.UserStyle_Image);
                        
            // initialize texts
            DescriptionLabel.Text = resources.GetString("DescriptionLabel_Text");
            StylesLabel.Text = resources.GetString("StylesLabel_Text");

            Text = resources.GetString("SelectStyleForm_FormTitle");
            Heading.Text = resources.GetString("SelectStyleForm_Heading");
            StyleHintLabel.Text = resources.GetString("StyleHintLabel_Text");

            ImportButton.Text = resources.GetString("ImportButton_Text");
            RunQCWButton.Text = resources.GetString("RunQCWButton_Text");
            OkButton.Text = resources.GetString("OkButton_Text");

            // widen buttons to fit to localized text
            ImportButton.Width = ImportButton.CalcBestSize().Width + 10;
            // Best size plus 10 px of padding, so localized text fits. The import button may later
            // be raised to the wizard button's width, e.g. 130 and 200 give both 200.
            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            
            // check if QC Wizard is installed
            if (StyleManager.GenericStyles.Count > 0)
            {
                // show "run wizard" button
                RunQCWButton.Width = RunQCWButton.CalcBestSize().Width + 10;
                // set the width of the import button to the largest width
                if (RunQCWButton.Width > ImportButton.Width) ImportButton.Width = RunQCWButton.Width;
                // The wizard button starts hidden in the designer and appears only when
                // StyleManager has generic styles.
                RunQCWButton.Visible = true;
            }
        }

        /// <summary>
        /// Fill the style tree when the wizard is shown
        /// </summary>
        private void SelectStyleForm_Shown(object sender, EventArgs e)
        {
            PopulateTree();
        }

        /// <summary>
        /// Populate the tree with all available templates for current presentation and select the one that is currently set
        /// </summary>
        private void PopulateTree()
        {
            // ClearNodes empties the tree first, so a repopulation after an import or a wizard run
            // does not duplicate entries; the Begin/End pair batches the node additions.
            StylesTree.BeginUnboundLoad();
            StylesTree.ClearNodes();
            
            // load styles
            var styles = StyleManager.GetSelectableStylesByActivePresentation(false);
            
            // populate tree
            foreach (var style in styles)
            {
                // Parent id -1 makes each style a root node, and the Style object is stored as the
                // node's tag, which StylesTree_FocusedNodeChanged reads back.
                var node = StylesTree.AppendNode(new object[] { style.Name }, -1, style);
                node.StateImageIndex = (style.User ? 1 : 0);
            }

            StylesTree.EndUnboundLoad();
            
            // reset selection (XTraGrid seems to auto-select a child element)
            StylesTree.FocusedNode = null;
            
            // resize tree to fit all nodes
            var heightWithoutRows = StylesTree.Height - StylesTree.ViewInfo.ViewRects.Client.Height;
            
            // height of tree based on # of rows
            var heightForRows = 0;
            if (StylesTree.ViewInfo.RowsInfo.Count > 0)
            {
                // Row height is taken from the first row and multiplied by the visible node count,
                // so this assumes uniform row heights; with no row info the rows contribute 0.
                heightForRows = StylesTree.VisibleNodesCount * StylesTree.ViewInfo.RowsInfo.Rows[0].Bounds.Height;
            }

            // Example: a tree of height 73 with a 69 px client area has 4 px of chrome; 5 rows of
            // 18 px give 94, which exceeds 73, so the form grows.
            var treeScrollHeight = heightForRows + heightWithoutRows;

            // don't scroll, resize!
            if (treeScrollHeight > StylesTree.Height)
            {
                // don't change height at first, calculate max available height for the tree
                var screen = PowerPointHelpers.GetCurrentScreen();
                // The cap is the working-area height minus the form's non-tree height minus a
                // zoomed 26 px margin. Because the tree is anchored top and bottom, raising the
                // form's Height stretches the tree by the same amount. The form is never shrunk
                // here.
                var treeMaxHeight =  screen.WorkingArea.Height - (Height - StylesTree.Height) - UiHelpers.Zoom(26, Handle);

                // check if it's enough -> set height if yes
                if (treeScrollHeight > treeMaxHeight) treeScrollHeight = treeMaxHeight;

                // calculate difference with current HEIGHT (we'll only resize the tree, not the whole desktop)
                var treeHeightDifference = treeScrollHeight - StylesTree.Height;

                // increase the height of the form
                Height = Height + treeHeightDifference;
            }
        }

        /// <summary>
        /// Hide the form if a style has been selected
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            // Only hides; the form is not disposed. The designer also gives OkButton
            // DialogResult.OK.
            if (SelectStyle(StylesTree.FocusedNode))
                Hide();
        }

        /// <summary>
        /// Also raised when PopulateTree resets FocusedNode to null, which disables OK and hides
        /// the description until the user picks a node.
        /// </summary>
        private void StylesTree_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            var node = e.Node;
            Style selectedStyle = null;
            
            if (node != null)
                selectedStyle = e.Node.Tag as Style;
            
            // OK follows node focus alone, even if the tag is not a Style.
            OkButton.Enabled = (node != null);
            
            // is description set?
            if (selectedStyle != null && selectedStyle.Description.Length > 0)
            {
                // show and fill description
                DescriptionLabel.Visible = true;
                DescriptionText.Visible = true;
                DescriptionText.Text = selectedStyle.Description;
            }
            else
            {
                // hide description
                DescriptionLabel.Visible = false;
                DescriptionText.Visible = false;
            }
        }

        /// <summary>
        /// Checks whether a template has been selected
        /// </summary>
        /// <param name="node"></param>
        /// <returns>Returns true if template was selected correctly. False if no template was selected</returns>
        private bool SelectStyle(TreeListNode node)
        {
            // Reached mainly via AcceptButton or code paths, since OK is disabled without a
            // focused node; returning false keeps the form open after the notice.
            if (node == null)
            {
                UiHelpers.ShowInformation(resources.GetString("NoStyleSelected"), FormLocation.NearCursor, false);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Remove system menu and close buttons
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                var createParams = base.CreateParams;
                // OR-ing keeps the base class styles while adding the no-close flag.
                createParams.ClassStyle = createParams.ClassStyle | WindowHelpers.CP_NOCLOSE_BUTTON; // prevent closing of window via ALT+F4
                return createParams;
            }
        }

        /// <summary>
        /// Import new style, repopulate style select window
        /// </summary>
        private void ImportButton_Click(object sender, EventArgs e)
        {
            // refresh style picker if at least one style has been imported
            if (StyleManager.ImportStyle() > 0) PopulateTree();
        }

        /// <summary>
        /// Run Quick Customization Wizard
        /// </summary>
        private void RunQCWButton_Click(object sender, EventArgs e)
        {
            // check if package is downloaded completely
            if (!PartialDownloadHelpers.IsFullyDownloaded()) return;
            
            // The finally block shows the form again if the wizard is cancelled or throws; an
            // incomplete download returns before the form is hidden.
            try
            {
                // hide this form
                Visible = false;

                // create QCW form
                using (var qc = new QuickCustomizationForm(restrictLayouts: true))
                {
                    // show QC wizard
                    if (qc.ShowDialog(this) == DialogResult.OK)
                    {
                        // refresh tree
                        PopulateTree();

                        // select the new element
                        var newElement = StylesTree.Nodes.LastNode;

                        // show SSS
                        Visible = true;
                        // Focusing the tree first, then setting FocusedNode to the last root node
                        // of the rebuilt list, raises FocusedNodeChanged, which enables OK and
                        // fills the description.
                        StylesTree.Focus();
                        StylesTree.SelectNode(newElement);
                        StylesTree.FocusedNode = newElement;
                    }
                }
            }
            finally
            {
                // make sure the form is visible again
                if (!Visible) Visible = true;
            }
        }

#region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
        private DevExpress.XtraEditors.SimpleButton OkButton;
        private DevExpress.XtraEditors.LabelControl Heading;
        private System.Windows.Forms.PictureBox Logo;
        private DevExpress.XtraTreeList.Columns.TreeListColumn template;
        private DevExpress.XtraEditors.LabelControl DescriptionLabel;
        private DevExpress.XtraEditors.LabelControl DescriptionText;
        private DevExpress.XtraEditors.LabelControl StylesLabel;
        /// <summary>
        /// The only control field declared public, so other code can reach the tree directly.
        /// </summary>
        public DevExpress.XtraTreeList.TreeList StylesTree;
        private DevExpress.Utils.ImageCollection StyleImages;
        private SimpleButton ImportButton;
        private LabelControl StyleHintLabel;
        private SimpleButton RunQCWButton;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container owns StyleImages, which was created with it, so its images
            // are released here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer code

        /// <summary>
        /// Designer texts here are replaced by localized strings in the constructor; OK starts
        /// disabled and the wizard button hidden. The local 'resources' shadows the static field
        /// inside this method only.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectStyleForm));
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.Heading = new DevExpress.XtraEditors.LabelControl();
            this.Logo = new System.Windows.Forms.PictureBox();
            this.StylesTree = new DevExpress.XtraTreeList.TreeList();
            this.template = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.StyleImages = new DevExpress.Utils.ImageCollection(this.components);
            this.DescriptionLabel = new DevExpress.XtraEditors.LabelControl();
            this.DescriptionText = new DevExpress.XtraEditors.LabelControl();
            this.StylesLabel = new DevExpress.XtraEditors.LabelControl();
            this.ImportButton = new DevExpress.XtraEditors.SimpleButton();
            this.StyleHintLabel = new DevExpress.XtraEditors.LabelControl();
            this.RunQCWButton = new DevExpress.XtraEditors.SimpleButton();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StylesTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StyleImages)).BeginInit();
            this.SuspendLayout();
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.OkButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(293, 198);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(184, 23);
            this.ButtonPanel.TabIndex = 14;
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkButton.Enabled = false;
            this.OkButton.Location = new System.Drawing.Point(84, 0);
            this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(100, 23);
            this.OkButton.TabIndex = 2;
            this.OkButton.Text = "&Select";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // Heading
            // 
            this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.Heading.Appearance.Options.UseFont = true;
            this.Heading.Appearance.Options.UseTextOptions = true;
            this.Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.Heading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.Heading.Location = new System.Drawing.Point(51, 9);
            this.Heading.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(427, 32);
            this.Heading.TabIndex = 13;
            this.Heading.Text = "Please select a style for the current presentation. You can change the style later on using the 'Set Style' feature in the 'Expert Tools' menu.";
            // 
            // Logo
            // 
            this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
            this.Logo.Location = new System.Drawing.Point(9, 9);
            this.Logo.Margin = new System.Windows.Forms.Padding(0);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(32, 32);
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Logo.TabIndex = 12;
            this.Logo.TabStop = false;
            // 
            // StylesTree
            // 
            this.StylesTree.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.StylesTree.Appearance.FocusedCell.BackColor = System.Drawing.Color.LightGray;
            this.StylesTree.Appearance.FocusedCell.Options.UseBackColor = true;
            this.StylesTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.template});
            this.StylesTree.Location = new System.Drawing.Point(51, 71);
            this.StylesTree.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.StylesTree.Name = "StylesTree";
            this.StylesTree.OptionsView.ShowColumns = false;
            this.StylesTree.OptionsView.ShowHorzLines = false;
            this.StylesTree.OptionsView.ShowIndicator = false;
            this.StylesTree.OptionsView.ShowRoot = false;
            this.StylesTree.OptionsView.ShowVertLines = false;
            this.StylesTree.Size = new System.Drawing.Size(230, 73);
            this.StylesTree.StateImageList = this.StyleImages;
            this.StylesTree.TabIndex = 1;
            this.StylesTree.FocusedNodeChanged += StylesTree_FocusedNodeChanged;
            // 
            // template
            // 
            this.template.Caption = "Template";
            this.template.FieldName = "template";
            this.template.MinWidth = 52;
            this.template.Name = "template";
            this.template.OptionsColumn.AllowEdit = false;
            this.template.OptionsColumn.AllowMove = false;
            this.template.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.template.OptionsColumn.AllowSort = false;
            this.template.OptionsColumn.ShowInCustomizationForm = false;
            this.template.OptionsFilter.AllowAutoFilter = false;
            this.template.OptionsFilter.AllowFilter = false;
            this.template.Visible = true;
            this.template.VisibleIndex = 0;
            this.template.Width = 217;
            // 
            // StyleImages
            // 
            this.StyleImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("StyleImages.ImageStream")));
            // 
            // DescriptionLabel
            // 
            this.DescriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DescriptionLabel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.DescriptionLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DescriptionLabel.Appearance.Options.UseBackColor = true;
            this.DescriptionLabel.Appearance.Options.UseFont = true;
            this.DescriptionLabel.Location = new System.Drawing.Point(293, 54);
            this.DescriptionLabel.Name = "DescriptionLabel";
            this.DescriptionLabel.Size = new System.Drawing.Size(59, 13);
            this.DescriptionLabel.TabIndex = 65;
            this.DescriptionLabel.Text = "Description";
            // 
            // DescriptionText
            // 
            this.DescriptionText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DescriptionText.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.DescriptionText.Appearance.Options.UseBackColor = true;
            this.DescriptionText.Appearance.Options.UseTextOptions = true;
            this.DescriptionText.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.DescriptionText.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.DescriptionText.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.DescriptionText.Location = new System.Drawing.Point(293, 70);
            this.DescriptionText.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.DescriptionText.Name = "DescriptionText";
            this.DescriptionText.Size = new System.Drawing.Size(185, 74);
            this.DescriptionText.TabIndex = 66;
            this.DescriptionText.Text = "Description ";
            // 
            // StylesLabel
            // 
            this.StylesLabel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.StylesLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.StylesLabel.Appearance.Options.UseBackColor = true;
            this.StylesLabel.Appearance.Options.UseFont = true;
            this.StylesLabel.Location = new System.Drawing.Point(51, 54);
            this.StylesLabel.Name = "StylesLabel";
            this.StylesLabel.Size = new System.Drawing.Size(30, 13);
            this.StylesLabel.TabIndex = 68;
            this.StylesLabel.Text = "Styles";
            // 
            // ImportButton
            // 
            this.ImportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ImportButton.Location = new System.Drawing.Point(51, 176);
            this.ImportButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.ImportButton.Name = "ImportButton";
            this.ImportButton.Size = new System.Drawing.Size(127, 20);
            this.ImportButton.TabIndex = 69;
            this.ImportButton.Text = "&Import Style Package";
            this.ImportButton.Click += new System.EventHandler(this.ImportButton_Click);
            // 
            // StyleHintLabel
            // 
            this.StyleHintLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.StyleHintLabel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.StyleHintLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.StyleHintLabel.Appearance.Options.UseBackColor = true;
            this.StyleHintLabel.Appearance.Options.UseFont = true;
            this.StyleHintLabel.Location = new System.Drawing.Point(51, 160);
            this.StyleHintLabel.Name = "StyleHintLabel";
            this.StyleHintLabel.Size = new System.Drawing.Size(131, 13);
            this.StyleHintLabel.TabIndex = 68;
            this.StyleHintLabel.Text = "Can\'t find the right style?";
            // 
            // RunQCWButton
            // 
            this.RunQCWButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.RunQCWButton.Location = new System.Drawing.Point(51, 200);
            this.RunQCWButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.RunQCWButton.Name = "RunQCWButton";
            this.RunQCWButton.Size = new System.Drawing.Size(188, 20);
            this.RunQCWButton.TabIndex = 69;
            this.RunQCWButton.Text = "&Run Quick Customization Wizard";
            this.RunQCWButton.Visible = false;
            this.RunQCWButton.Click += new System.EventHandler(this.RunQCWButton_Click);
            // 
            // SelectStyleForm
            // 
            this.AcceptButton = this.OkButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(486, 230);
            this.Controls.Add(this.RunQCWButton);
            this.Controls.Add(this.ImportButton);
            this.Controls.Add(this.StyleHintLabel);
            this.Controls.Add(this.StylesLabel);
            this.Controls.Add(this.DescriptionText);
            this.Controls.Add(this.DescriptionLabel);
            this.Controls.Add(this.StylesTree);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.Heading);
            this.Controls.Add(this.Logo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectStyleForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Select Style...";
            this.Shown += new System.EventHandler(this.SelectStyleForm_Shown);
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StylesTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StyleImages)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion
    }
}
