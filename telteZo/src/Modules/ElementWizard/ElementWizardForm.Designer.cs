using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace telteZo.Modules.ElementWizard
{
    partial class ElementWizardForm
    {
        /// <summary>
        /// The view: tree of folders on the left, search row, gallery and tags on the right, paste
        /// choices and buttons at the bottom. Texts and images are set by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ButtonPanel = new FlowLayoutPanel();
            this.CloseButton = new SimpleButton();
            this.OkButton = new SimpleButton();
            this.SlideBackgroundRadio = new CheckEdit();
            this.ReplaceInMasterRadio = new CheckEdit();
            this.PasteElementRadio = new CheckEdit();
            this.InsertSlideRadio = new CheckEdit();
            this.ScalingTrackBar = new TrackBarControl();
            this.ScalingLabel = new LabelControl();
            this.TreeGallerySplit = new SplitContainerControl();
            this.ElementsTree = new DevExpress.XtraTreeList.TreeList();
            this.itemColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.SelectImages = new DevExpress.Utils.ImageCollection(this.components);
            this.ElementsTreeToolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.ActionsPanel = new FlowLayoutPanel();
            this.CreateFolderButton = new SimpleButton();
            this.RenameButton = new SimpleButton();
            this.RemoveButton = new SimpleButton();
            this.AddSelectionButton = new SimpleButton();
            this.AddPresentationButton = new SimpleButton();
            this.AddPicturesButton = new SimpleButton();
            this.ExportButton = new SimpleButton();
            this.ImportButton = new SimpleButton();
            this.AddTeamElementsButton = new SimpleButton();
            this.EditTeamElementsButton = new SimpleButton();
            this.SyncTeamElementsButton = new SimpleButton();
            this.RemoveTeamElementsButton = new SimpleButton();
            this.SearchEdit = new TextEdit();
            this.SearchModeEdit = new ComboBoxEdit();
            this.SearchRangeEdit = new telteZo.Controls.ComboBoxAutoWidth();
            this.ClearFilterButton = new SimpleButton();
            this.AddSelection_HeadingLabel = new LabelControl();
            this.AddSelection_FlowLayoutPanel = new telteZo.Controls.FlickerFreeFlowLayoutPanel();
            this.AddSelection_SlideRadio = new CheckEdit();
            this.AddSelection_ShapeRadio = new CheckEdit();
            this.AddSelection_Table = new TableLayoutPanel();
            this.AddSelection_NameLabel = new LabelControl();
            this.AddSelection_NameEdit = new TextEdit();
            this.AddSelection_TagsLabel = new LabelControl();
            this.AddSelection_TagsEdit = new TextEdit();
            this.AddSelection_HeaderFooterLabel = new LabelControl();
            this.AddSelection_HeaderFooterEdit = new ComboBoxEdit();
            this.AddSelection_DarkBackgroundCheck = new CheckEdit();
            this.ElementsGalleryControl = new telteZo.Controls.SortableGalleryControl();
            this.galleryControlClient1 = new DevExpress.XtraBars.Ribbon.GalleryControlClient();
            this.TagsPanel = new FlowLayoutPanel();
            this.TagsLabel = new LabelControl();
            this.TagValuesLabel = new LabelControl();
            this.TagValuesEdit = new TextEdit();
            this.DisclaimerLabel = new LabelControl();
            this.ProgressBar = new ProgressBarControl();
            this.AdminModeTimer = new Timer(this.components);
            this.SuspendLayout();

            // ButtonPanel: buttons at the right, then the paste choices and the thumbnail scaling
            this.ButtonPanel.Dock = DockStyle.Bottom;
            this.ButtonPanel.FlowDirection = FlowDirection.RightToLeft;
            this.ButtonPanel.Height = 40;
            this.ButtonPanel.Padding = new Padding(6);
            this.ButtonPanel.Controls.AddRange(new Control[] { this.CloseButton, this.OkButton, this.SlideBackgroundRadio, this.ReplaceInMasterRadio, this.PasteElementRadio, this.InsertSlideRadio, this.ScalingTrackBar, this.ScalingLabel });
            this.CloseButton.DialogResult = DialogResult.Cancel;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            foreach (var radio in new[] { this.SlideBackgroundRadio, this.ReplaceInMasterRadio, this.PasteElementRadio, this.InsertSlideRadio })
            {
                radio.Properties.CheckStyle = CheckStyles.Radio;
                radio.Properties.RadioGroupIndex = 1;
                radio.CheckedChanged += new System.EventHandler(this.Radio_CheckedChanged);
            }
            this.ScalingTrackBar.Properties.Minimum = 1;
            this.ScalingTrackBar.Properties.Maximum = 5;
            this.ScalingTrackBar.Width = 120;
            this.ScalingTrackBar.EditValueChanged += new System.EventHandler(this.ScalingTrackBar_EditValueChanged);

            // TreeGallerySplit
            this.TreeGallerySplit.Dock = DockStyle.Fill;
            this.TreeGallerySplit.SplitterPosition = 300;
            this.TreeGallerySplit.Panel1.MinSize = 200;
            this.TreeGallerySplit.Panel1.Controls.Add(this.ElementsTree);
            this.TreeGallerySplit.Panel1.Controls.Add(this.ActionsPanel);
            this.TreeGallerySplit.Panel2.Padding = new Padding(0, 32, 0, 0);
            this.TreeGallerySplit.Panel2.Controls.AddRange(new Control[] { this.ElementsGalleryControl, this.AddSelection_FlowLayoutPanel, this.AddSelection_HeadingLabel, this.TagsPanel, this.SearchEdit, this.SearchModeEdit, this.SearchRangeEdit, this.ClearFilterButton });

            // ElementsTree
            this.itemColumn.FieldName = "Item";
            this.itemColumn.Visible = true;
            this.itemColumn.VisibleIndex = 0;
            this.itemColumn.SortOrder = SortOrder.Ascending;
            this.ElementsTree.Columns.AddRange(new[] { this.itemColumn });
            this.ElementsTree.Dock = DockStyle.Fill;
            this.ElementsTree.AllowDrop = true;
            this.ElementsTree.SelectImageList = this.SelectImages;
            this.ElementsTree.ToolTipController = this.ElementsTreeToolTipController;
            this.ElementsTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.ElementsTree_FocusedNodeChanged);
            this.ElementsTree.GetSelectImage += new DevExpress.XtraTreeList.GetSelectImageEventHandler(this.ElementsTree_GetSelectImage);
            this.ElementsTree.CustomColumnSort += new DevExpress.XtraTreeList.CustomColumnSortEventHandler(this.ElementsTree_CustomColumnSort);
            this.ElementsTree.CalcNodeDragImageIndex += new DevExpress.XtraTreeList.CalcNodeDragImageIndexEventHandler(this.ElementsTree_CalcNodeDragImageIndex);
            this.ElementsTree.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.ElementsTree_ShowingEditor);
            this.ElementsTree.HiddenEditor += new System.EventHandler(this.ElementsTree_HiddenEditor);
            this.ElementsTree.SelectionChanged += new System.EventHandler(this.ElementsTree_SelectionChanged);
            this.ElementsTree.DragDrop += new DragEventHandler(this.ElementsTree_DragDrop);
            this.ElementsTree.DragOver += new DragEventHandler(this.ElementsTree_DragOver);
            this.ElementsTree.MouseDown += new MouseEventHandler(this.ElementsTree_MouseDown);
            this.ElementsTree.MouseMove += new MouseEventHandler(this.ElementsTree_MouseMove);
            this.ElementsTree.Click += new System.EventHandler(this.ElementsTree_Click);
            this.ElementsTree.Enter += new System.EventHandler(this.ElementsTree_Enter);
            this.ElementsTreeToolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.ElementsTreeToolTipController_GetActiveObjectInfo);

            // ActionsPanel: folder and item commands below the tree
            this.ActionsPanel.Dock = DockStyle.Bottom;
            this.ActionsPanel.AutoSize = true;
            this.ActionsPanel.Controls.AddRange(new Control[] { this.CreateFolderButton, this.RenameButton, this.RemoveButton, this.AddSelectionButton, this.AddPresentationButton, this.AddPicturesButton, this.ExportButton, this.ImportButton, this.AddTeamElementsButton, this.EditTeamElementsButton, this.SyncTeamElementsButton, this.RemoveTeamElementsButton });
            foreach (SimpleButton button in this.ActionsPanel.Controls)
                button.Size = new Size(28, 28);
            this.CreateFolderButton.Click += new System.EventHandler(this.CreateFolderButton_Click);
            this.RenameButton.Click += new System.EventHandler(this.RenameButton_Click);
            this.RemoveButton.Click += new System.EventHandler(this.RemoveButton_Click);
            this.AddSelectionButton.Click += new System.EventHandler(this.AddSelectionButton_Click);
            this.AddPresentationButton.Click += new System.EventHandler(this.AddPresentationButton_Click);
            this.AddPicturesButton.Click += new System.EventHandler(this.AddPicturesButton_Click);
            this.ExportButton.Click += new System.EventHandler(this.ExportButton_Click);
            this.ImportButton.Click += new System.EventHandler(this.ImportButton_Click);
            this.AddTeamElementsButton.Click += new System.EventHandler(this.AddTeamElementsButton_Click);
            this.EditTeamElementsButton.Click += new System.EventHandler(this.EditTeamElementsButton_Click);
            this.SyncTeamElementsButton.Click += new System.EventHandler(this.SyncTeamElementsButton_Click);
            this.RemoveTeamElementsButton.Click += new System.EventHandler(this.RemoveTeamElementsButton_Click);

            // Search row above the gallery (the constructor moves the range box and clear button
            // left by what their texts need)
            this.SearchEdit.Location = new Point(4, 4);
            this.SearchEdit.Width = 300;
            this.SearchEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.SearchEdit.EditValueChanged += new System.EventHandler(this.SearchEdit_EditValueChanged);
            this.SearchModeEdit.Location = new Point(310, 4);
            this.SearchModeEdit.Width = 110;
            this.SearchModeEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.SearchModeEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.SearchModeEdit.Properties.Items.AddRange(new object[] { Resources.GetString("SearchModeEdit_Items"), Resources.GetString("SearchModeEdit_Items1"), Resources.GetString("SearchModeEdit_Items2") });
            this.SearchModeEdit.SelectedIndex = 0;
            this.SearchModeEdit.SelectedIndexChanged += new System.EventHandler(this.SearchModeEdit_SelectedIndexChanged);
            this.SearchRangeEdit.Location = new Point(426, 4);
            this.SearchRangeEdit.Width = 120;
            this.SearchRangeEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.SearchRangeEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.SearchRangeEdit.SelectedIndexChanged += new System.EventHandler(this.SearchRangeEdit_SelectedIndexChanged);
            this.ClearFilterButton.Location = new Point(552, 4);
            this.ClearFilterButton.Width = 80;
            this.ClearFilterButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ClearFilterButton.Click += new System.EventHandler(this.ClearFilterButton_Click);

            // Add mode: heading, what to add, name, tags, headers and footers, background
            this.AddSelection_HeadingLabel.Dock = DockStyle.Top;
            this.AddSelection_HeadingLabel.Visible = false;
            this.AddSelection_FlowLayoutPanel.Dock = DockStyle.Top;
            this.AddSelection_FlowLayoutPanel.AutoSize = true;
            this.AddSelection_FlowLayoutPanel.Visible = false;
            this.AddSelection_FlowLayoutPanel.Controls.AddRange(new Control[] { this.AddSelection_SlideRadio, this.AddSelection_ShapeRadio, this.AddSelection_Table });
            this.AddSelection_FlowLayoutPanel.Layout += new LayoutEventHandler(this.AddSelection_FlowLayoutPanel_Layout);
            this.AddSelection_SlideRadio.Properties.CheckStyle = CheckStyles.Radio;
            this.AddSelection_SlideRadio.Properties.RadioGroupIndex = 2;
            this.AddSelection_SlideRadio.CheckedChanged += new System.EventHandler(this.AddSelection_SlideRadio_CheckedChanged);
            this.AddSelection_ShapeRadio.Properties.CheckStyle = CheckStyles.Radio;
            this.AddSelection_ShapeRadio.Properties.RadioGroupIndex = 2;
            this.AddSelection_ShapeRadio.CheckedChanged += new System.EventHandler(this.AddSelection_ShapeRadio_CheckedChanged);
            this.AddSelection_Table.ColumnCount = 2;
            this.AddSelection_Table.AutoSize = true;
            this.AddSelection_Table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.AddSelection_Table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.AddSelection_Table.Controls.Add(this.AddSelection_NameLabel, 0, 0);
            this.AddSelection_Table.Controls.Add(this.AddSelection_NameEdit, 1, 0);
            this.AddSelection_Table.Controls.Add(this.AddSelection_TagsLabel, 0, 1);
            this.AddSelection_Table.Controls.Add(this.AddSelection_TagsEdit, 1, 1);
            this.AddSelection_Table.Controls.Add(this.AddSelection_HeaderFooterLabel, 0, 2);
            this.AddSelection_Table.Controls.Add(this.AddSelection_HeaderFooterEdit, 1, 2);
            this.AddSelection_Table.Controls.Add(this.AddSelection_DarkBackgroundCheck, 1, 3);
            this.AddSelection_NameEdit.Dock = DockStyle.Fill;
            this.AddSelection_TagsEdit.Dock = DockStyle.Fill;
            this.AddSelection_HeaderFooterEdit.Dock = DockStyle.Fill;
            this.AddSelection_HeaderFooterEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;

            // ElementsGalleryControl
            this.ElementsGalleryControl.Dock = DockStyle.Fill;
            this.ElementsGalleryControl.AllowDragDropSort = true;
            this.ElementsGalleryControl.Gallery.ShowItemText = true;
            this.ElementsGalleryControl.Gallery.ItemCheckMode = DevExpress.XtraBars.Ribbon.Gallery.ItemCheckMode.SingleRadio;
            this.ElementsGalleryControl.Gallery.ItemClick += new DevExpress.XtraBars.Ribbon.GalleryItemClickEventHandler(this.ElementsGallery_ItemClick);
            this.ElementsGalleryControl.Gallery.ItemDoubleClick += new DevExpress.XtraBars.Ribbon.GalleryItemClickEventHandler(this.ElementsGallery_ItemDoubleClick);
            this.ElementsGalleryControl.Gallery.ItemCheckedChanged += new DevExpress.XtraBars.Ribbon.GalleryItemClickEventHandler(this.ElementsGallery_ItemCheckedChanged);
            this.ElementsGalleryControl.Gallery.GetThumbnailImage += new DevExpress.XtraBars.Ribbon.GalleryThumbnailImageEventHandler(this.ElementsGalleryControl_Gallery_GetThumbnailImage);
            this.ElementsGalleryControl.ItemsMoved += new System.EventHandler<telteZo.Controls.ItemsMovedEventArgs>(this.ElementsGalleryControl_ItemsMoved);
            this.ElementsGalleryControl.Enter += new System.EventHandler(this.ElementsGalleryControl_Enter);
            this.galleryControlClient1.GalleryControl = this.ElementsGalleryControl;
            this.components.Add(this.galleryControlClient1);

            // TagsPanel: tags of the checked items below the gallery
            this.TagsPanel.Dock = DockStyle.Bottom;
            this.TagsPanel.AutoSize = true;
            this.TagsPanel.Controls.AddRange(new Control[] { this.TagsLabel, this.TagValuesLabel, this.TagValuesEdit });
            this.TagsPanel.Layout += new LayoutEventHandler(this.TagsPanel_Layout);
            this.TagValuesLabel.Visible = false;
            this.TagValuesEdit.Visible = false;
            this.TagValuesEdit.Validated += new System.EventHandler(this.TagValuesEdit_Validated);

            // DisclaimerLabel (shown when the setting holds a text) and ProgressBar (shown while
            // the form works; it stays enabled while the other controls are disabled)
            this.DisclaimerLabel.Dock = DockStyle.Bottom;
            this.DisclaimerLabel.Visible = false;
            this.ProgressBar.Dock = DockStyle.Bottom;
            this.ProgressBar.Visible = false;

            this.AdminModeTimer.Interval = 1000;
            this.AdminModeTimer.Tick += new System.EventHandler(this.AdminModeTimer_Tick);

            // ElementWizardForm
            this.CancelButton = this.CloseButton;
            this.ClientSize = new Size(1000, 640);
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Controls.Add(this.TreeGallerySplit);
            this.Controls.Add(this.DisclaimerLabel);
            this.Controls.Add(this.ProgressBar);
            this.Controls.Add(this.ButtonPanel);
            this.Load += new System.EventHandler(this.ElementWizardForm_Load);
            this.Shown += new System.EventHandler(this.ElementWizardForm_Shown);
            this.FormClosing += new FormClosingEventHandler(this.ElementWizardForm_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.ElementWizardForm_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
