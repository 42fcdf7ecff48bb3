/*
 * Shows a PowerPoint element picker: a tree of sources (the element library, optional team element
 * locations and the user's own elements) beside a thumbnail gallery, with buttons to add, rename,
 * import and sync elements. The constructor localizes the controls, reads saved settings and may
 * switch on admin mode, which widens what the tree loads and subscribes to sync events. SwitchMode
 * swaps the whole layout between a normal and an add-selection ModeConfiguration, saving the
 * normal layout and restoring the focused tree position after the tree is rebuilt. PopulateTree
 * clears the tree and gallery and reloads every root from XML, calling PopulateTeamElements for
 * team locations. When admin mode stops, the handler returns to the UI thread, turns admin mode
 * off and rebuilds the tree and buttons.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Design;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Gallery;
using DevExpress.XtraBars.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using telteZo.Controls;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.ElementWizard.TeamElements;
using telteZo.Resources.Core;
using telteZo.Resources.Modules.ElementWizard;
using telteZo.Styles;
using telteZo.Sync;
using talraNex;
using talraNex.SharePoint;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using Point = System.Drawing.Point;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
using System.Xml;
using CoreResources = telteZo.Resources.Core.Core;
using FormResources = telteZo.Resources.Modules.ElementWizard.ElementWizardForm;

namespace telteZo.Modules.ElementWizard
{
    public partial class ElementWizardForm : XtraForm
    {
        /// <summary>
        /// Passing null for module, id, sender and tag makes the main constructor set convertSlide,
        /// so a form built this way opens in convert mode.
        /// </summary>
        public ElementWizardForm() : this(null, null, null, null, false) { }

        /// <summary>
        /// Holds SyncSettings.Mode only when admin mode starts in the constructor; otherwise it
        /// stays 0.
        /// </summary>
        private int sync = 0;
        /// <summary>
        /// Set once in the constructor and cleared by SyncManager_AdminModeStopped; while true,
        /// PopulateTree always loads the element library root.
        /// </summary>
        private bool adminMode = false;
        private Client syncClient = null;
        /// <summary>
        /// True only when the form is built with module, id, sender and tag all null; it changes
        /// the title, the OK text and which roots PopulateTree loads.
        /// </summary>
        private bool convertSlide = false;
        private bool elementWizardCurrentFolderOnly = false;
        private bool sortFolders = false;
        private bool inserting = false;
        private bool headerFooter = false;

        private int scalingTrackBarDefault = 0;
        private SelectionType addSelectionType = 0;
        private Control lastFocusedControl = null;
        private Styles.Style style;
        private Module module;
        private string id;
        private object sender;
        private string tag;
        private string firstSlideTitle = null;
        private TreeListNode nElementWizard;
        private TreeListNode nMyElements;
        private TreeListNode nTeamElements;
        private TreeListNode nTeamElementsAddLocation;
        private TreeListHitInfo treeDragItemHitInfo;
        private SafeXmlDocument xmlElementWizard;
        private SafeXmlDocument xmlMyElements;
        private List<XmlElement> elementWizardFindings;
        private List<XmlElement> myElementsFindings;
        private List<XmlElement> teamElementsFindings;

        private float currentScaleFactor = 1.0f;

        private ConcurrentDictionary<string, Bitmap> thumbsCache = new ConcurrentDictionary<string, Bitmap>();

        /// <summary>
        /// activeMode always refers to one of these two objects, and SwitchMode tells them apart by
        /// reference comparison.
        /// </summary>
        private ModeConfiguration normalModeConfig;
        private ModeConfiguration addModeConfig;
        private ModeConfiguration activeMode;
        private ElementWizardTreeItem currentItem;
        private PasteMode currentPasteMode;

        bool updatingPasteMode = false;

        DateTime lastTreeClick = DateTime.MinValue;
        TreeListNode lastTreeClickNode = null;
        TreeListNode lastFocusedNode = null;

        private IContainer components;
        private FlowLayoutPanel ButtonPanel;
        private SimpleButton CloseButton;
        private SimpleButton OkButton;
        private TreeList ElementsTree;
        private DevExpress.XtraTreeList.Columns.TreeListColumn itemColumn;
        private SplitContainerControl TreeGallerySplit;
        private SortableGalleryControl ElementsGalleryControl;
        private GalleryControlClient galleryControlClient1;
        private TextEdit SearchEdit;
        private ImageCollection SelectImages;
        private CheckEdit InsertSlideRadio;
        private CheckEdit PasteElementRadio;
        private FlowLayoutPanel ActionsPanel;
        private SimpleButton RemoveButton;
        private SimpleButton CreateFolderButton;
        private SimpleButton AddSelectionButton;
        private SimpleButton AddPresentationButton;
        private SimpleButton RenameButton;
        private SimpleButton ExportButton;
        private SimpleButton ImportButton;
        private SimpleButton AddPicturesButton;
        private FlowLayoutPanel TagsPanel;
        private LabelControl TagsLabel;
        private LabelControl TagValuesLabel;
        private TextEdit TagValuesEdit;
        private ProgressBarControl ProgressBar;
        private CheckEdit ReplaceInMasterRadio;
        private LabelControl DisclaimerLabel;
        private CheckEdit SlideBackgroundRadio;
        private System.Windows.Forms.Timer AdminModeTimer;
        private TrackBarControl ScalingTrackBar;
        private LabelControl ScalingLabel;
        private ComboBoxEdit SearchModeEdit;
        private SimpleButton AddTeamElementsButton;
        private SimpleButton EditTeamElementsButton;
        private SimpleButton RemoveTeamElementsButton;
        private SimpleButton SyncTeamElementsButton;
        private ToolTipController ElementsTreeToolTipController;
        private LabelControl AddSelection_HeaderFooterLabel;
        private ComboBoxEdit AddSelection_HeaderFooterEdit;
        private CheckEdit AddSelection_DarkBackgroundCheck;
        private LabelControl AddSelection_HeadingLabel;
        private TextEdit AddSelection_NameEdit;
        private TableLayoutPanel AddSelection_Table;
        private TextEdit AddSelection_TagsEdit;
        private LabelControl AddSelection_TagsLabel;
        private LabelControl AddSelection_NameLabel;
        private CheckEdit AddSelection_SlideRadio;
        private CheckEdit AddSelection_ShapeRadio;
        private FlickerFreeFlowLayoutPanel AddSelection_FlowLayoutPanel;
        private ComboBoxAutoWidth SearchRangeEdit;
        private SimpleButton ClearFilterButton;

        /// <summary>
        /// Maps track bar steps to a percentage in 25-point steps, for example value 1 gives 100
        /// and value 3 gives 100 + 2 * 25 = 150.
        /// </summary>
        public int CurrentScaling
        {
            get => 100 + ((ScalingTrackBar.Value - 1) * 25);
        }

        public ElementWizardForm(Module module, string id, object sender, string tag = null, bool addMode = false)
        {
            InitializeComponent();
            HandleCreated += ElementWizardForm_HandleCreated;
            this.module = module;
            this.id = id;
            this.sender = sender;
            // Returns the stored auto-open tag, or null when none is saved.
            var autoOpenTag = Settings.Read("ElementWizardAutoOpen", (string)null, false);
            // The literal "AutoOpen" tag is replaced only when a stored tag exists; otherwise
            // "AutoOpen" itself is kept as the tag.
            if (tag == "AutoOpen" && autoOpenTag != null)
            {
                this.tag = autoOpenTag;
            }
            else
            {
                this.tag = tag;
            }
            // Both configurations are created for every form, and the addMode flag only decides
            // which one starts active.
            addModeConfig = new ModeConfiguration();
            normalModeConfig = new ModeConfiguration();
            activeMode = addMode ? addModeConfig : normalModeConfig;
            TeamElementsCore.SetMutex();
            // Each paste radio carries its PasteMode in Tag, so code handling a radio can read the
            // mode from the control itself.
            PasteElementRadio.Tag = PasteMode.PasteElement;
            InsertSlideRadio.Tag = PasteMode.InsertSlide;
            ReplaceInMasterRadio.Tag = PasteMode.ReplaceInMaster;
            SlideBackgroundRadio.Tag = PasteMode.SlideBackground;

            // Uses the raw tag parameter, not this.tag, so a resolved auto-open tag does not
            // affect convert mode.
            convertSlide = (module == null && id == null && sender == null && tag == null);
            style = StyleManager.GetOrSelectStyle();
            Text = convertSlide ? Resources.GetString("Form_Text_Convert") : Resources.GetString("Form_Text");
            SearchEdit.Properties.NullValuePrompt = Resources.GetString("SearchEdit_NullValuePrompt");
            ClearFilterButton.Text = Resources.GetString("ClearFilterButton_Text");
            CreateFolderButton.ToolTip = Resources.GetString("CreateFolderButton_ToolTip");
            AddSelectionButton.ToolTip = Resources.GetString("AddSelectionButton_ToolTip");
            AddPresentationButton.ToolTip = Resources.GetString("AddPresentationButton_ToolTip");
            AddPicturesButton.ToolTip = Resources.GetString("AddPicturesButton_ToolTip");
            RenameButton.ToolTip = Resources.GetString("RenameButton_ToolTip");
            RemoveButton.ToolTip = Resources.GetString("RemoveButton_ToolTip");
            ExportButton.ToolTip = Resources.GetString("ExportButton_ToolTip");
            ImportButton.ToolTip = Resources.GetString("ImportButton_ToolTip");
            AddTeamElementsButton.ToolTip = Resources.GetString("AddTeamElementsButton_ToolTip");
            EditTeamElementsButton.ToolTip = Resources.GetString("EditTeamElementsButton_ToolTip");
            SyncTeamElementsButton.ToolTip = Resources.GetString("SyncTeamElementsButton_ToolTip");
            RemoveTeamElementsButton.ToolTip = Resources.GetString("RemoveTeamElementsButton_ToolTip");
            SlideBackgroundRadio.Text = Resources.GetString("SlideBackgroundRadio_Text");
            ReplaceInMasterRadio.Text = Resources.GetString("PasteMasterRadio_Text");
            PasteElementRadio.Text = Resources.GetString("PasteElementRadio_Text");
            PasteElementRadio.ToolTip = Resources.GetString("PasteElementRadio_ToolTip");
            InsertSlideRadio.Text = Resources.GetString("InsertSlideRadio_Text");
            InsertSlideRadio.ToolTip = Resources.GetString("InsertSlideRadio_ToolTip");
            TagsLabel.Text = Resources.GetString("TagsLabel_Text");
            OkButton.Text = convertSlide ? Resources.GetString("OkButton_Text_Convert") : Resources.GetString("OkButton_Text");
            CloseButton.Text = Resources.GetString("CloseButton_Text");
            AddSelection_NameLabel.Text = Resources.GetString("AddSelection_NameLabel_Text");
            AddSelection_DarkBackgroundCheck.Text = Resources.GetString("AddSelection_DarkBackgroundCheck_Text");
            AddSelection_HeaderFooterLabel.Text = Resources.GetString("AddSelection_HeaderFooterLabel_Text");
            AddSelection_TagsLabel.Text = Resources.GetString("AddSelection_TagsLabel_Text");
            // The order of these three items defines the indices stored under
            // ElementWizardSearchRange: 0 is global, 1 is the current folder with subfolders, and
            // 2 is the current folder only.
            SearchRangeEdit.Properties.Items.Add(Resources.GetString("SearchRange_Global"));
            SearchRangeEdit.Properties.Items.Add(Resources.GetString("SearchRange_CurrentFolderRecursive"));
            SearchRangeEdit.Properties.Items.Add(Resources.GetString("SearchRange_CurrentFolderOnly"));
            SearchRangeEdit.SelectedIndex = Settings.Read("ElementWizardSearchRange", 0);

            // Each image's position in the collection is its image index, so the order of these
            // calls matters; a failed load is logged and the form still opens.
            try
            {
                SelectImages.AddImage(UiHelpers.GetImage(CoreResources.ResourceManager, "Folder", Handle));
                SelectImages.AddImage(FormResources.Search);
                SelectImages.AddImage(FormResources.ElementWizard);
                SelectImages.AddImage(FormResources.MyElements);
                SelectImages.AddImage(FormResources.TeamElements);
                SelectImages.AddImage(FormResources.TeamElementsNetworkShare);
                SelectImages.AddImage(FormResources.TeamElementsSharePoint);
                SelectImages.AddImage(FormResources.TeamElementsThirdPartySync);
                SelectImages.AddImage(FormResources.TeamElementsOneDrive);
                SelectImages.AddImage(FormResources.AddTeamElementsLocation);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            try
            {
                // Replaces the tree's default drag markers with three images for dropping a node
                // as a child, above, or below the target.
                ImageCollection dragImages = ElementsTree.Painter.NodeDragImages;
                dragImages.Clear();
                dragImages.AddImage(FormResources.DropAsChild);
                dragImages.AddImage(FormResources.DropAbove);
                dragImages.AddImage(FormResources.DropBelow);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            CreateFolderButton.ImageOptions.Image = UiHelpers.GetImage(CoreResources.ResourceManager, "Folder", Handle);

            // The stored integer is cast straight to PasteMode; 0 is used when nothing has been
            // saved.
            currentPasteMode = (PasteMode)Settings.Read("ElementWizardMode", 0);

            // Widths are captured before autosizing so the growth can be shifted left and the
            // right edge of the search row stays fixed.
            int sra = ClearFilterButton.Width;
            int srb = SearchRangeEdit.Width;

            ClearFilterButton.Width = ClearFilterButton.CalcBestSize().Width;
            SearchRangeEdit.Width = SearchRangeEdit.CalcBestSize().Width;

            ReplaceInMasterRadio.Width = ReplaceInMasterRadio.CalcBestSize().Width;
            PasteElementRadio.Width = PasteElementRadio.CalcBestSize().Width;
            InsertSlideRadio.Width = InsertSlideRadio.CalcBestSize().Width;
            SlideBackgroundRadio.Width = SlideBackgroundRadio.CalcBestSize().Width;
            // The extra 10 pixels pad the autosized OK and Close buttons; SwitchMode repeats the
            // same padding when it changes their text.
            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;

            // Example: if SearchRangeEdit grows from 120 to 150 and the clear button from 60 to
            // 70, the range box moves 30 left, the button moves 40 left and the search box shrinks
            // by 40; controls that shrink give negative values and move right instead.
            int srdiff = SearchRangeEdit.Width - srb;
            int sradiff = ClearFilterButton.Width - sra;
            SearchRangeEdit.Left -= srdiff;
            ClearFilterButton.Left -= srdiff + sradiff;
            SearchEdit.Width -= srdiff + sradiff;

            // Admin mode needs a non-user style, a form that is not in convert mode, and
            // SyncManager reporting admin mode.
            adminMode = !style.User && !convertSlide && SyncManager.AdminMode;
            if (adminMode)
            {
                sync = SyncSettings.Mode;
                syncClient = SyncManager.Client;
                SyncManager.Retry = false;
                // Only a SharePoint client exposes the REST retry event, which is hooked here so
                // each retry attempt is logged.
                if (syncClient is SharePointClient spClient)
                {
                    spClient.RestClient.IncrementalRetry += RestClient_IncrementalRetry;
                }
                UpdateButtons();
                // The handler unsubscribes itself when it runs, so it reacts to admin mode
                // stopping only once.
                SyncManager.AdminModeStopped += SyncManager_AdminModeStopped;
                AdminModeTimer.Enabled = true;
            }

            // Index 0 is the control's default, so only stored values from 1 to Count - 1 are
            // applied and out-of-range values are ignored.
            int sm = Settings.Read("ElementWizardSearchMode", 0);
            if (sm > 0 && sm < SearchModeEdit.Properties.Items.Count)
            {
                SearchModeEdit.SelectedIndex = sm;
            }

            // The settings key is the field's own name through nameof, so renaming the field
            // changes which stored value is read.
            elementWizardCurrentFolderOnly = Settings.Read(nameof(elementWizardCurrentFolderOnly), false);
            sortFolders = Settings.Read("elementWizardSortFolders", true);
        }

        /// <summary>
        /// Saves the normal layout when leaving normal mode, applies every visual setting of the
        /// target mode, rebuilds the tree, then re-focuses the node at the same path under the same
        /// kind of root.
        /// </summary>
        private void SwitchMode(ModeConfiguration mode)
        {
            try
            {
                SuspendLayout();
                if (activeMode == normalModeConfig)
                {
                    // The normal layout is saved only while normal mode is active, so switching
                    // back restores the splitter, size, position, window state and drag-sort flag
                    // that were in use before.
                    normalModeConfig.SplitPanelSplitterPosition = TreeGallerySplit.SplitterPosition;
                    normalModeConfig.FormSize = Size;
                    normalModeConfig.FormPosition = new Point(Left, Top);
                    normalModeConfig.WindowState = WindowState;
                    normalModeConfig.GalleryAllowDragDropSort = ElementsGalleryControl.AllowDragDropSort;
                    // Centers the add-mode window on the current form, for example Left 100 and
                    // Width 1000 with an add-mode width of 400 gives 100 + 500 - 200 = 400.
                    addModeConfig.FormPosition = new Point(Left + (Width / 2) - (addModeConfig.FormSize.Width / 2), Top + (Height / 2) - (addModeConfig.FormSize.Height / 2));
                }
                activeMode = mode;
                var tn = ElementsTree.FocusedNode;
                var path = new List<int>();
                // Walks up to the root and builds the child index path from the top down; for a
                // node that is the third child of the first child of a root, path becomes [0, 2]
                // and tn ends on that root, or stays null if nothing is focused.
                while (tn?.ParentNode != null)
                {
                    path.Insert(0, ElementsTree.GetNodeIndex(tn));
                    tn = tn.ParentNode;
                }
                // The root's item tells which of the three sources held the focus, because
                // PopulateTree creates new root nodes and the old ones cannot be reused.
                var nFocused = tn?[itemColumn] as ElementWizardTreeItem;
                var ewTreeSelected = nFocused?.IsElementWizard ?? false;
                var tesTreeSelected = nFocused?.IsTeamElements ?? false;
                var mesTreeSelected = nFocused?.IsMyElements ?? false;
                WindowState = mode.WindowState;
                Size = mode.FormSize;

                Text = mode.FormText;
                OkButton.Text = mode.OkButtonText;
                OkButton.Width = OkButton.CalcBestSize().Width + 10;
                CloseButton.Text = mode.CloseButtonText;
                CloseButton.Width = CloseButton.CalcBestSize().Width + 10;
                CloseButton.DialogResult = mode.CloseButtonDialogResult;
                TreeGallerySplit.Panel1.MinSize = mode.SplitPanel1MinSize;
                TreeGallerySplit.SplitterPosition = mode.SplitPanelSplitterPosition;
                ScalingTrackBar.Value = mode.ScalingTrackBarValue;
                ControlBox = mode.ControlBoxVisible;
                TagsPanel.Visible = mode.TagsPanelVisible;
                SearchEdit.Visible = mode.SearchEditVisible;
                ClearFilterButton.Visible = mode.SearchEditVisible;
                SearchRangeEdit.Visible = mode.SearchEditVisible;
                SearchModeEdit.Visible = mode.SearchEditVisible;
                AddSelection_HeadingLabel.Visible = mode.AddSelection_HeadingLabelVisible;
                AddSelection_FlowLayoutPanel.Visible = mode.AddSelection_PanelVisible;
                ScalingTrackBar.Visible = mode.ScalingTrackbarVisible;
                ScalingLabel.Visible = mode.ScalingTrackbarVisible;
                DisclaimerLabel.Visible = mode.DisclaimerLabelVisible;
                TreeGallerySplit.Panel2.Padding = new Padding(TreeGallerySplit.Panel2.Padding.Left, TreeGallerySplit.Panel2.Padding.Top, TreeGallerySplit.Panel2.Padding.Right, mode.SplitPanel2BottomPadding);
                // Clearing the search text happens before PopulateTree so the rebuilt tree is not
                // filtered by an old query.
                SearchEdit.Text = "";
                PopulateTree();
                UpdateButtons();

                if (nTeamElementsAddLocation != null) nTeamElementsAddLocation.Visible = mode.AddTeamElementsButtonVisible;

                // Focus is restored only under a library, team or My Elements root; any other
                // focused root leaves focus as PopulateTree set it.
                TreeListNode nSelect = ewTreeSelected ? nElementWizard : tesTreeSelected ? nTeamElements : mesTreeSelected ? nMyElements : null;

                if (nSelect != null)
                {
                    // Replays the saved index path from the new root, descending one child level
                    // per entry.
                    foreach (var i in path)
                    {
                        nSelect = nSelect.Nodes[i];
                    }
                    ElementsTree.FocusedNode = nSelect;
                    ElementsTree.SelectNode(ElementsTree.FocusedNode);
                }

                // Read-only mode turns off hover, drag sorting and item checking; otherwise the
                // mode's saved drag-sort flag is applied with single-radio checking.
                if (mode.MakeGalleryReadOnly)
                {
                    ElementsGalleryControl.Gallery.DisableItemHover = true;
                    ElementsGalleryControl.AllowDragDropSort = false;
                    ElementsGalleryControl.Gallery.ItemCheckMode = ItemCheckMode.None;
                }
                else
                {
                    ElementsGalleryControl.Gallery.DisableItemHover = false;
                    ElementsGalleryControl.AllowDragDropSort = activeMode.GalleryAllowDragDropSort;
                    ElementsGalleryControl.Gallery.ItemCheckMode = ItemCheckMode.SingleRadio;
                }

                //Adjust Location - so title bar stays visible
                var windowBounds = Screen.FromHandle(this.Handle).Bounds;
                Location = activeMode.FormPosition;
                // Only modes other than normal are clamped to the screen; if the right edge passes
                // the screen, Left becomes screen right minus Width, and the same is done for the
                // bottom edge.
                if (activeMode != normalModeConfig)
                {
                    if (Left < windowBounds.Left) Left = windowBounds.Left;
                    if (Right > windowBounds.Right) Left = windowBounds.Right - Width;
                    if (Top < windowBounds.Top) Top = windowBounds.Top;
                    if (Bottom > windowBounds.Bottom) Top = windowBounds.Bottom - Height;
                }
            }
            finally
            {
                // Layout resumes in finally, so an exception during the switch does not leave the
                // form with layout suspended.
                ResumeLayout();
            }
        }

        /// <summary>
        /// Logs the attempt number and delay for each incremental REST retry during sync.
        /// </summary>
        private void RestClient_IncrementalRetry(object sender, talraNex.Helpers.IncrementalRetryEventArgs e)
        {
            UiHelpers.LogError($"EE Sync incremental retry attempt {e.Attempt} after {e.RetryAfter} seconds.");
        }

        /// <summary>
        /// The stop event can be raised on another thread, so the call is re-made on the UI thread
        /// through Invoke; if the form has already been disposed the call is dropped.
        /// </summary>
        private void SyncManager_AdminModeStopped(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                try
                {
                    Invoke(new Action<object, EventArgs>(SyncManager_AdminModeStopped), new object[] { sender, e });
                }
                catch (ObjectDisposedException) { }
                return;
            }
            // Unsubscribing first keeps the message and rebuild from running again if the event
            // fires once more.
            SyncManager.AdminModeStopped -= SyncManager_AdminModeStopped;
            UiHelpers.ShowInformation(Resources.GetString("AdminModeStopped"), FormLocation.NearCursor, false);

            adminMode = false;
            PopulateTree();
            UpdateButtons();
        }


        /// <summary>
        /// Rebuilds the tree from scratch: the library root when allowed, then either nothing else
        /// in convert mode or the team and My Elements roots, and finally chooses which node gets
        /// focus.
        /// </summary>
        private void PopulateTree(string tag = null)
        {
            // The library root is loaded when the active mode does not set
            // PopulateTreeWithEditableOnly, or in admin mode regardless of the mode.
            bool populateEditableOnly = !activeMode.PopulateTreeWithEditableOnly || adminMode;
            ElementsTree.BeginUnboundLoad();
            // Tree nodes and gallery groups are cleared together, and nElementWizard is reset so
            // later branches can tell whether the library root was added in this pass.
            ElementsTree.ClearNodes();
            ElementsGalleryControl.Gallery.Groups.Clear();
            nElementWizard = null;

            if (populateEditableOnly)
            {
                nElementWizard = ElementsTree.AppendNode(new object[] { new ElementWizardTreeItem(Resources.GetString("ElementWizard_Label"), ItemType.ElementWizard) }, null);
                xmlElementWizard = telteZo.Modules.ElementWizard.ElementWizard.GetElementWizardXml(adminMode);
                if (xmlElementWizard != null)
                {
                    // The tag parameter, not the field, is split on '|' with empty parts dropped,
                    // so "a||b" gives ["a", "b"]; a null tag passes a null list.
                    var tagArray = tag == null ? null : tag.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    AddElementWizardXml(nElementWizard, xmlElementWizard.DocumentElement, tagArray);
                }
                nElementWizard.Expanded = true;
            }

            // In convert mode with the library loaded, only the library is shown, fully expanded,
            // with its first child focused; team and My Elements roots are not added.
            if (convertSlide && populateEditableOnly)
            {
                if (nElementWizard.Nodes.Count > 0)
                {
                    nElementWizard.ExpandAll();
                    ElementsTree.FocusedNode = nElementWizard.FirstNode;
                }
            }
            else
            {
                // The team root exists only when TeamElements.xml is present in the customization
                // folder, read through the long-path file API.
                bool hasTeamElementsLocations = Alphaleonis.Win32.Filesystem.File.Exists(Alphaleonis.Win32.Filesystem.Path.Combine(Core.Paths.Customization, "TeamElements.xml"));
                if (hasTeamElementsLocations)
                {
                    nTeamElements = ElementsTree.AppendNode(new object[] { new ElementWizardTreeItem(Resources.GetString("TeamElements_Label"), ItemType.TeamElements) }, null);
                    PopulateTeamElements();
                    nTeamElements.Expanded = true;
                }
                xmlMyElements = telteZo.Modules.ElementWizard.ElementWizard.GetMyElementsXml();
                nMyElements = ElementsTree.AppendNode(new object[] { new ElementWizardTreeItem(Resources.GetString("MyElements_Label"), ItemType.MyElements) }, null);
                // An empty My Elements document gets one default folder with a localized name and
                // a new GUID id, and it is saved at once so the folder persists.
                if (!xmlMyElements.DocumentElement.HasChildNodes)
                {
                    var group = xmlMyElements.CreateElement("group");
                    group.SetAttributeInCurrentCulture("name", Resources.GetString("CreateFolder_DefaultName"));
                    group.SetAttribute("id", Guid.NewGuid().ToString());
                    xmlMyElements.DocumentElement.AppendChild(group);
                    SaveMyElements();
                }

                if (xmlMyElements != null) AddMyElementsXml(nMyElements, xmlMyElements.DocumentElement);
                nMyElements.Expanded = true;

                // Focus order: the "TeamElements" tag picks the team root when it exists,
                // "MyElements" or a missing library root picks My Elements, and otherwise the
                // library's first child is focused if nothing or the first root was focused.
                if (tag == "TeamElements" && nTeamElements != null)
                {
                    ElementsTree.FocusedNode = nTeamElements;
                    nTeamElements.ExpandAll();
                }
                else if (tag == "MyElements" || nElementWizard == null)
                {
                    ElementsTree.FocusedNode = nMyElements;
                    nMyElements.ExpandAll();
                }
                else if (ElementsTree.FocusedNode == null || ElementsTree.FocusedNode == ElementsTree.Nodes[0])
                {
                    if (nElementWizard.HasChildren)
                    {
                        ElementsTree.FocusedNode = nElementWizard.FirstNode;
                        ElementsTree.MakeNodeVisible(nElementWizard);
                        if (!ElementsTree.FocusedNode.Visible) ElementsTree.MakeNodeVisible(ElementsTree.FocusedNode);
                    }
                }
            }

            // If the view is scrolled down by exactly one row, it is reset so the first root stays
            // visible.
            if (ElementsTree.TopVisibleNodeIndex == 1) ElementsTree.TopVisibleNodeIndex = 0;
            ElementsTree.EndUnboundLoad();
        }

        /// <summary>
        /// Adds one child node per team location under the team root and then appends a final node
        /// for adding a new location.
        /// </summary>
        private void PopulateTeamElements()
        {
            foreach (var l in TeamElementsCore.TeamElementsLocations.Values)
            {
                try
                {
                    // A location whose provider needs a rebuild is synced first; a failed sync
                    // sets LastSyncSuccess to false, and the node is still built from the
                    // location's current XML.
                    if (l.Provider.RebuildRequired())
                    {
                        try
                        {
                            l.Sync(false, false);
                        }
                        catch (Exception ex)
                        {
                            l.LastSyncSuccess = false;
                            UiHelpers.LogError(ex);
                        }
                    }

                    // Each location is wrapped in its own try so a failure in one is logged and
                    // does not stop the remaining locations.
                    var n = nTeamElements.Nodes.Add(new object[] { new ElementWizardTreeItem(l.Xml, ItemType.TeamElements, l) });
                    AddTeamElementsXml(n, l, l.TeamElementsXml.DocumentElement);
                    // Locations with content are expanded; an empty customization location is
                    // removed, while an empty location of another kind stays visible.
                    if (n.HasChildren)
                    {
                        n.Expanded = true;
                    }
                    else if (l.IsCustomization)
                    {
                        nTeamElements.Nodes.Remove(n);
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }

            }

            // The add-location entry is always the last child and uses the team item type;
            // SwitchMode shows or hides it per mode.
            nTeamElementsAddLocation = nTeamElements.Nodes.Add(new object[] { new ElementWizardTreeItem(Resources.GetString("TeamElements_AddLocation"), ItemType.TeamElements) });
        }
    }
}
