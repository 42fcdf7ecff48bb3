/*
 * Sets up the AI wizard dialog before it is shown. The constructor subscribes to the AI provider's
 * token and retry events and stores the scope and inclusion flags. It then loads the customization
 * and per-user AI.xml prompt files, writing a minimal user file to disk when loading returns null.
 * After that it fills captions and tooltips from resources and runs the Init helpers, which set up
 * the tree images, the model settings panel and the prompt commands. The two finding properties
 * share one lazily created AIWizardFindings instance, either for the whole active presentation or
 * for the current selection. The fields below hold the walk through the considered text ranges,
 * the saved PowerPoint selection, the prompt tree click and drag state, and flags backed by
 * Settings.
 */
using DevExpress.Utils;
using DevExpress.Utils.Controls;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.AIWizard.Findings;
using telteZo.Resources;
using telteZo.Resources.Core;
using telteZo.Resources.Modules.ElementWizard;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Web.WebView2.Core;
using Svg;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using Paths = telteZo.Core.Paths;

namespace telteZo.Modules.AIWizard
{
    public partial class AIWizardForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Builds the finder on first use with the argument false and asks it for findings in
        /// pptApp.ActivePresentation. Each read calls GetAll again, so a caller that needs one
        /// stable list across several steps should keep the returned list instead of reading the
        /// property repeatedly.
        /// </summary>
        public List<TextRangeFinding> AllFindings
        {
            get
            {
                if (aiWizardFindings == null)
                    aiWizardFindings = new AIWizardFindings(false);

                return aiWizardFindings.GetAll(pptApp.ActivePresentation);
            }
        }

        /// <summary>
        /// Uses the same lazily created finder as AllFindings, so whichever property is read first
        /// creates the instance both share. The result comes from GetSelected, which takes no
        /// presentation argument, unlike GetAll.
        /// </summary>
        public List<TextRangeFinding> SelTextRanges
        {
            get
            {
                if (aiWizardFindings == null)
                    aiWizardFindings = new AIWizardFindings(false);

                return aiWizardFindings.GetSelected();
            }
        }

        /// <summary>
        /// Starts empty; the list is reassigned elsewhere in the form, so no code here depends on
        /// its initial contents.
        /// </summary>
        List<TextRangeFinding> consideredTextRanges = new List<TextRangeFinding>();
        /// <summary>
        /// Starts at -1, before any valid list index, so a value of 0 or more only appears once a
        /// position has been set.
        /// </summary>
        int currentTextRange = -1;
        /// <summary>
        /// Readonly, so it can only be assigned in the constructor, where it receives
        /// PowerPointHelpers.PptApp; every presentation access in this form goes through this one
        /// instance.
        /// </summary>
        readonly Microsoft.Office.Interop.PowerPoint.Application pptApp;
        /// <summary>
        /// Nullable so that "no view type recorded yet" stays distinct from every real PpViewType
        /// value.
        /// </summary>
        PpViewType? initialViewType = null;
        /// <summary>
        /// Null until AllFindings or SelTextRanges is first read; both properties check for null
        /// and create it.
        /// </summary>
        private AIWizardFindings aiWizardFindings = null;
        TextRangeFinding consideredTextRange;
        bool isScopeChangeWarningRequired;
        List<TextRangeFinding> allChangedTextRanges = new List<TextRangeFinding>();
        /// <summary>
        /// These three fields use null or -1 as the value for "nothing saved", so code reading them
        /// must test for those values before use.
        /// </summary>
        List<int> preservedSelectedSlideIndices = null;
        int preservedSelectedShapesSlideIndex = -1;
        List<int> preservedSelectedShapeIds = null;
        TextRange2 preservedSelectedText;

        /// <summary>
        /// The user document is never null once the constructor finishes, because a null load is
        /// replaced by a fresh document. The customization document keeps whatever LoadXmlDocument
        /// returned, which may be null.
        /// </summary>
        SafeXmlDocument userAIWizardXml = null;
        SafeXmlDocument custAIWizardXml = null;
        string systemMessage = null;

        /// <summary>
        /// Copied from the constructor arguments; the form's default values here are overwritten
        /// before any other code runs.
        /// </summary>
        bool includeNotesPages = false;
        bool includeTitles = false;
        bool includeSlideContent = false;
        bool editEntirePresentation = false;

        /// <summary>
        /// Backing field for the property below; it is only written through that property's setter.
        /// </summary>
        bool doNotAskAgainForSelectionExtension = false;
        /// <summary>
        /// The setter persists the value to Settings only when it actually changes. For example,
        /// changing false to true writes "AIWizardSelectionExtensionDoNotAsk" once, and assigning
        /// true again writes nothing.
        /// </summary>
        bool DoNotAskAgainForSelectionExtension
        {
            get
            {
                return doNotAskAgainForSelectionExtension;
            }
            set
            {
                if (value != doNotAskAgainForSelectionExtension)
                {
                    doNotAskAgainForSelectionExtension = value;
                    Settings.Write("AIWizardSelectionExtensionDoNotAsk", doNotAskAgainForSelectionExtension);
                }
            }
        }

        TreeListNode userPromptsGroupNode;
        TreeListNode predefinedPromptsGroupNode;

        /// <summary>
        /// Readonly reference, so the list object stays the same for the form's lifetime even
        /// though its entries can change.
        /// </summary>
        readonly List<Highlight> highlights = new List<Highlight>();

        AIProvider aiProvider;
        /// <summary>
        /// Not created here; it stays null until the form assigns it elsewhere.
        /// </summary>
        CancellationTokenSource cancellationTokenSource;

        IOverlaySplashScreenHandle overlayHandle;

        /// <summary>
        /// Filled from Settings in InitModelDeploymentsSettings, where the default is true, so the
        /// panel is shown unless the user has stored false.
        /// </summary>
        bool modelDeploymentSettingsVisible = false;

        /// <summary>
        /// These fields track tree clicks so the code can tell a double click apart from two single
        /// clicks. DateTime.MinValue is the start value, far earlier than any real click time.
        /// </summary>
        bool doubleClickOccurred = false;
        DateTime lastTreeClick = DateTime.MinValue;
        TreeListNode lastTreeClickNode;
        PromptTreeItem currentPromptTreeItem = null;

        /// <summary>
        /// Holds the tree hit information captured for a drag operation so that later drag events
        /// can refer back to where the drag started.
        /// </summary>
        TreeListHitInfo treeDragItemHitInfo;

        private System.ComponentModel.IContainer components;
        private SplitContainerControl HorizontalSplit;
        private SplitContainerControl VerticalLowerSplitControl;
        private LabelControl PositionLabel;
        private LabelControl CurrentTextLabel;
        private SimpleButton AcceptButton;
        private SimpleButton SkipButton;
        private LabelControl PromptLabel;
        private SimpleButton CloseButton;
        private XtraTabControl ResultTabs;
        private SimpleButton ProcessPromptButton;
        private MemoEdit PromptMemo;
        private System.Windows.Forms.FlowLayoutPanel TemperaturePanel;
        private TrackBarControl TemperatureEdit;
        private LabelControl TemperatureMoreDeterministicLabel;
        private LabelControl TemperatureMoreCreativeLabel;
        private CheckEdit IncludeTitlesCheckbox;
        private System.Windows.Forms.FlowLayoutPanel InclosuresFlowPanel;
        private CheckEdit IncludeSlideContentCheckBox;
        private CheckEdit IncludeNotesPagesCheckBox;
        private RadioGroup ScopeOptions;
        private LabelControl ScopeLabel;
        private PanelControl SourceTextPanel;
        private PanelControl ResultTextPanel;
        private SplitContainerControl VerticalUpperSplitControl;
        private SimpleButton BackButton;
        private LabelControl InclosuresLabel;
        private LabelControl DisclaimerLabel;
        private SimpleButton AddToPromptsButton;
        private DevExpress.XtraBars.PopupMenu PromptsPopupMenu;
        private RichEditControl ResultText;
        private BarManager PromptsPopupBarManager;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarButtonItem PromptsRemovePopupButton;
        private RichEditControl SourceText;
        private System.Windows.Forms.TableLayoutPanel ScopeTablePanel;
        private System.Windows.Forms.PictureBox Logo;
        private SplashScreenManager WaitSplashScreenManager;
        private System.Windows.Forms.Panel OverlayPanel;
        private TreeList PromptsTree;
        private TreeListColumn PromptItemColumn;
        private ToolTipController AIWizardToolTipController;
        private ImageCollection PromptsTreeImages;
        private System.Windows.Forms.FlowLayoutPanel ActionsPanel;
        private SimpleButton PromptsAddPromptButton;
        private SimpleButton PromptsEditPromptButton;
        private SimpleButton PromptsAddFolderButton;
        private SimpleButton PromptsRenameFolderButton;
        private SimpleButton PromptsRemoveButton;
        private SimpleButton PromptsActivatePromptButton;
        private BarButtonItem PromptsAddFolderPopupButton;
        private BarButtonItem PromptsRenameFolderPopupButton;
        private BarButtonItem PromptsAddPromptPopupButton;
        private BarButtonItem PromptsEditPromptPopupButton;
        private BarButtonItem PromptsActivatePromptPopupButton;
        private LookUpEdit VerbosityLookUp;
        private LookUpEdit ReasoningEffortLookUp;
        private LookUpEdit ModelDeploymentsLookUp;
        private System.Windows.Forms.FlowLayoutPanel ModelDeploymentsSettingsPanel;
        private System.Windows.Forms.FlowLayoutPanel ModelDeploymentsPanel;
        private LabelControl ModelDeploymentsLabel;
        private System.Windows.Forms.FlowLayoutPanel ReasoningEffortPanel;
        private LabelControl ReasoningEffortLabel;
        private System.Windows.Forms.FlowLayoutPanel VerbosityPanel;
        private LabelControl VerbosityLabel;
        private System.Windows.Forms.TableLayoutPanel TemperatureTablePanel;
        private System.Windows.Forms.TableLayoutPanel LowerHalfTabPanel;
        private System.Windows.Forms.FlowLayoutPanel ResultPanel;
        private LabelControl ResultTextLabel;
        private LabelControl RequestParameterLabel;
        private System.Windows.Forms.TableLayoutPanel AddPromptPanel;
        private System.Windows.Forms.FlowLayoutPanel ModelDeploymentsSwitchPanel;
        private LabelControl ModelDeploymentsSwitchSettingsLabel;
        private System.Windows.Forms.PictureBox ModelDeploymentsSwitchIcon;
        private LabelControl ModelDeploymentsSwitchDetailsLabel;

        /// <summary>
        /// The three include flags and editEntirePresentation are only stored here; the caller
        /// decides the initial scope and which slide parts are included.
        /// </summary>
        public AIWizardForm(AIProvider aiProvider, bool editEntirePresentation, bool includeTitles, bool includeSlideContent, bool includeNotesPages)
        {
            // Must run first, because every control field used below is created in it; assigning
            // Text or Items before this call would fail on null controls.
            InitializeComponent();

            this.aiProvider = aiProvider;
            // The handlers are attached to the provider instance passed in, so that provider
            // raises its token and retry events into this form.
            aiProvider.OnTokenReceived += aiProvider_OnTokenReceived;
            aiProvider.OnIncrementalRetry += aiProvider_OnIncrementalRetry;

            this.editEntirePresentation = editEntirePresentation;

            this.includeTitles = includeTitles;
            this.includeSlideContent = includeSlideContent;
            this.includeNotesPages = includeNotesPages;

            // Both files are named AI.xml: one is loaded from the customization folder and one
            // from the user folder.
            custAIWizardXml = FileHelpers.LoadXmlDocument(Alphaleonis.Win32.Filesystem.Path.Combine(Paths.Customization, "AI.xml"));
            userAIWizardXml = FileHelpers.LoadXmlDocument(Alphaleonis.Win32.Filesystem.Path.Combine(Paths.User, "AI.xml"));

            // When the user file cannot be loaded, a document with a root element and an empty
            // prompts element is created and saved at once. That way the file exists on disk and
            // the user document is never null later.
            if (userAIWizardXml == null)
            {
                userAIWizardXml = new SafeXmlDocument();
                userAIWizardXml.LoadXml($"<rendavo><prompts/></rendavo>");

                userAIWizardXml.Save(Alphaleonis.Win32.Filesystem.Path.Combine(Paths.User, "AI.xml"));
            }

            // Assigned here because the field is readonly; the finding properties dereference it,
            // so they depend on this line having run.
            pptApp = PowerPointHelpers.PptApp;

            // Reading Handle creates the window handle if it does not exist yet, so the logo
            // lookup always gets a valid handle even this early in construction.
            Logo.Image = UiHelpers.GetLogo(Handle);

            ScopeLabel.Text = resources.GetString("ScopeLabel_Text");
            InclosuresLabel.Text = resources.GetString("InclosuresLabel_Text");

            // LINQ First throws InvalidOperationException if no item has this value. The
            // designer-defined scope items must therefore include the values "CurrentSelection"
            // and "EntirePresentation".
            ScopeOptions.Properties.Items.First(i => i.Value.ToString() == "CurrentSelection").Description = resources.GetString("ScopeOptions_CurrentSelection_Description");
            ScopeOptions.Properties.Items.First(i => i.Value.ToString() == "EntirePresentation").Description = resources.GetString("ScopeOptions_EntirePresentation_Description");

            IncludeTitlesCheckbox.Properties.Caption = resources.GetString("IncludeTitlesCheckbox_Caption");
            IncludeSlideContentCheckBox.Properties.Caption = resources.GetString("IncludeSlideContentCheckBox_Caption");
            IncludeNotesPagesCheckBox.Properties.Caption = resources.GetString("IncludeNotesPagesCheckBox_Caption");

            BackButton.Text = resources.GetString("BackButton_Text");
            BackButton.ToolTip = resources.GetString("BackButton_ToolTip");
            BackButton.ToolTipTitle = resources.GetString("BackButton_ToolTipTitle");

            SkipButton.Text = resources.GetString("SkipButton_Text");
            SkipButton.ToolTip = resources.GetString("SkipButton_ToolTip");
            SkipButton.ToolTipTitle = resources.GetString("SkipButton_ToolTipTitle");

            CloseButton.Text = resources.GetString("CloseButton_Text");
            CloseButton.ToolTip = resources.GetString("CloseButton_ToolTip");
            CloseButton.ToolTipTitle = resources.GetString("CloseButton_ToolTipTitle");

            ProcessPromptButton.Text = resources.GetString("ProcessPromptButton_Text");
            ProcessPromptButton.ToolTip = resources.GetString("ProcessPromptButton_ToolTip");
            ProcessPromptButton.ToolTipTitle = resources.GetString("ProcessPromptButton_ToolTipTitle");

            AcceptButton.Text = resources.GetString("AcceptButton_Text");
            AcceptButton.ToolTip = resources.GetString("AcceptButton_ToolTip");
            AcceptButton.ToolTipTitle = resources.GetString("AcceptButton_ToolTipTitle");

            PositionLabel.Text = resources.GetString("PositionLabel_Text");
            CurrentTextLabel.Text = resources.GetString("CurrentTextLabel_Text");
            DisclaimerLabel.Text = resources.GetString("DisclaimerLabel_Text");
            ResultTextLabel.Text = resources.GetString("ResultTextLabel_Text");
            // The shared request-parameter label takes its text from the temperature resource key,
            // not from a key named after the label itself.
            RequestParameterLabel.Text = resources.GetString("TemperatureLabel_Text");
            PromptLabel.Text = resources.GetString("PromptLabel_Text");

            PromptMemo.Properties.NullValuePrompt = resources.GetString("PromptMemo_NullValuePrompt");

            AddToPromptsButton.Text = resources.GetString("AddToPromptsButton_Text");
            // The width is measured after the localized text is set, so the button fits the
            // translated caption; measuring before the text is assigned would size it for the old
            // caption.
            AddToPromptsButton.Width = AddToPromptsButton.CalcBestSize().Width;

            // Index 0 assumes the designer defined at least one custom header button on the result
            // tabs; with none, this line throws.
            ResultTabs.CustomHeaderButtons[0].ToolTip = resources.GetString("ClearResultsButton_ToolTip");

            Text = resources.GetString("AIWizardForm_Text");

            // Runs after every caption above is set. The two tooltip builders used later copy the
            // caption or text at the moment they are called, so those values must already be in
            // place.
            InitDragImagesCollection();
            InitPromptsTreeImagesCollection();
            InitModelDeploymentsSettings();
            InitPopupContextMenu();
            InitActionPanelButtons();
        }

        /// <summary>
        /// Replaces the tree painter's drop-indicator images with three images taken from
        /// ElementWizardForm, in the order drop as child, drop above and drop below. Clearing first
        /// means earlier images do not shift these positions. Any exception is logged instead of
        /// rethrown, so the form still opens without drag images.
        /// </summary>
        private void InitDragImagesCollection()
        {
            try
            {
                ImageCollection dragImages = PromptsTree.Painter.NodeDragImages;

                dragImages.Clear();

                dragImages.AddImage(ElementWizardForm.DropAsChild);
                dragImages.AddImage(ElementWizardForm.DropAbove);
                dragImages.AddImage(ElementWizardForm.DropBelow);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// Appends four images in the order predefined prompts, user prompts, folder and file, so
        /// their indexes in the collection follow this order. As above, failures are logged and
        /// construction carries on.
        /// </summary>
        private void InitPromptsTreeImagesCollection()
        {
            try
            {
                PromptsTreeImages.Images.Add((Image)resources.GetObject("PredefinedPrompts"));
                PromptsTreeImages.Images.Add((Image)resources.GetObject("MyPrompts"));
                // The folder and file icons come from the shared core resource manager and need
                // the window handle. The two group icons are read from this form's own resources.
                PromptsTreeImages.Images.Add(UiHelpers.GetImage(Resources.Core.Core.ResourceManager, "Folder", Handle));
                PromptsTreeImages.Images.Add(UiHelpers.GetImage(Resources.Core.Core.ResourceManager, "File", Handle));
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// Reads the stored visibility, defaulting to true, then makes the icon, the switch text
        /// and the panel visibility agree with it. For example, a stored false gives the expand
        /// icon, the "Show" text and a hidden settings panel.
        /// </summary>
        private void InitModelDeploymentsSettings()
        {
            modelDeploymentSettingsVisible = Settings.Read("AIWizardModelSettingsVisible", true);

            // AutoSize lets the panel grow or shrink with its lookups and labels instead of
            // keeping its designer size.
            ModelDeploymentsSettingsPanel.AutoSize = true;

            ModelDeploymentsSwitchSettingsLabel.Text = resources.GetString("ModelDeploymentsSwitchSettingsLabel_Text");
            // Each label's width is measured after its text is set, so the localized caption is
            // not clipped.
            ModelDeploymentsSwitchSettingsLabel.Width = ModelDeploymentsSwitchSettingsLabel.CalcBestSize().Width;

            ModelDeploymentsLabel.Text = resources.GetString("ModelDeploymentsLabel_Text");
            ModelDeploymentsLabel.Width = ModelDeploymentsLabel.CalcBestSize().Width;
            // The label and its lookup get the same tooltip, so hovering over either one shows the
            // same help.
            ModelDeploymentsLabel.ToolTipTitle = resources.GetString("ModelDeploymentsLookUp_ToolTipTitle");
            ModelDeploymentsLabel.ToolTip = resources.GetString("ModelDeploymentsLookUp_ToolTip");

            ModelDeploymentsLookUp.ToolTipTitle = resources.GetString("ModelDeploymentsLookUp_ToolTipTitle");
            ModelDeploymentsLookUp.ToolTip = resources.GetString("ModelDeploymentsLookUp_ToolTip");

            ReasoningEffortLabel.Text = resources.GetString("ReasoningEffortLabel_Text");
            ReasoningEffortLabel.Width = ReasoningEffortLabel.CalcBestSize().Width;
            ReasoningEffortLabel.ToolTipTitle = resources.GetString("ReasoningEffortLookUp_ToolTipTitle");
            ReasoningEffortLabel.ToolTip = resources.GetString("ReasoningEffortLookUp_ToolTip");

            ReasoningEffortLookUp.ToolTipTitle = resources.GetString("ReasoningEffortLookUp_ToolTipTitle");
            ReasoningEffortLookUp.ToolTip = resources.GetString("ReasoningEffortLookUp_ToolTip");

            VerbosityLabel.Text = resources.GetString("VerbosityLabel_Text");
            VerbosityLabel.Width = VerbosityLabel.CalcBestSize().Width;
            VerbosityLabel.ToolTipTitle = resources.GetString("VerbosityLookUp_ToolTipTitle");
            VerbosityLabel.ToolTip = resources.GetString("VerbosityLookUp_ToolTip");

            VerbosityLookUp.ToolTipTitle = resources.GetString("VerbosityLookUp_ToolTipTitle");
            VerbosityLookUp.ToolTip = resources.GetString("VerbosityLookUp_ToolTip");

            TemperatureMoreDeterministicLabel.Text = resources.GetString("TemperatureMoreDeterministicLabel_Text");
            TemperatureMoreDeterministicLabel.Width = TemperatureMoreDeterministicLabel.CalcBestSize().Width;

            TemperatureMoreCreativeLabel.Text = resources.GetString("TemperatureMoreCreativeLabel_Text");
            TemperatureMoreCreativeLabel.Width = TemperatureMoreCreativeLabel.CalcBestSize().Width;

            // The temperature end labels and the track bar share one tooltip, so the whole
            // temperature row explains itself the same way.
            TemperatureMoreDeterministicLabel.ToolTipTitle = resources.GetString("TemperatureEdit_ToolTipTitle");
            TemperatureMoreDeterministicLabel.ToolTip = resources.GetString("TemperatureEdit_ToolTip");

            TemperatureMoreCreativeLabel.ToolTipTitle = resources.GetString("TemperatureEdit_ToolTipTitle");
            TemperatureMoreCreativeLabel.ToolTip = resources.GetString("TemperatureEdit_ToolTip");

            TemperatureEdit.ToolTipTitle = resources.GetString("TemperatureEdit_ToolTipTitle");
            TemperatureEdit.ToolTip = resources.GetString("TemperatureEdit_ToolTip");

            // The icon and details text are chosen from the same flag, so the switch always offers
            // the opposite of the current state: collapse while the panel is shown, expand while
            // it is hidden.
            ModelDeploymentsSwitchIcon.Image = modelDeploymentSettingsVisible ? Resources.Modules.AIWizard.AIWizardForm.CollapseInactive_Image : Resources.Modules.AIWizard.AIWizardForm.ExpandInactive_Image;
            ModelDeploymentsSwitchDetailsLabel.Text = modelDeploymentSettingsVisible ? resources.GetString("ModelDeploymentsSwitchDetailsLabel_Text_Hide") : resources.GetString("ModelDeploymentsSwitchDetailsLabel_Text_Show");

            ModelDeploymentsSettingsPanel.Visible = modelDeploymentSettingsVisible;
        }

        /// <summary>
        /// Each caption is assigned before its SuperTip is built, because
        /// CreatePopupButtonSuperToolTip reads Caption for the tooltip title; reversing a pair
        /// would give a title with the old caption.
        /// </summary>
        private void InitPopupContextMenu()
        {
            PromptsRenameFolderPopupButton.Caption = resources.GetString("PromptsRenameFolderButton_Caption");
            PromptsRenameFolderPopupButton.SuperTip = CreatePopupButtonSuperToolTip(PromptsRenameFolderPopupButton, resources.GetString("PromptsRenameFolderButton_ToolTip"));

            PromptsEditPromptPopupButton.Caption = resources.GetString("PromptsEditPromptButton_Caption");
            PromptsEditPromptPopupButton.SuperTip = CreatePopupButtonSuperToolTip(PromptsEditPromptPopupButton, resources.GetString("PromptsEditPromptButton_ToolTip"));

            PromptsRemovePopupButton.Caption = resources.GetString("PromptsRemoveButton_Caption");
            PromptsRemovePopupButton.SuperTip = CreatePopupButtonSuperToolTip(PromptsRemovePopupButton, resources.GetString("PromptsRemoveButton_ToolTip"));

            PromptsActivatePromptPopupButton.Caption = resources.GetString("PromptsActivatePromptButton_Caption");
            PromptsActivatePromptPopupButton.SuperTip = CreatePopupButtonSuperToolTip(PromptsActivatePromptPopupButton, resources.GetString("PromptsActivatePromptButton_ToolTip"));

            PromptsAddFolderPopupButton.Caption = resources.GetString("PromptsAddFolderButton_Caption");
            PromptsAddFolderPopupButton.SuperTip = CreatePopupButtonSuperToolTip(PromptsAddFolderPopupButton, resources.GetString("PromptsAddFolderButton_ToolTip"));

            PromptsAddPromptPopupButton.Caption = resources.GetString("PromptsAddPromptButton_Caption");
            PromptsAddPromptPopupButton.SuperTip = CreatePopupButtonSuperToolTip(PromptsAddPromptPopupButton, resources.GetString("PromptsAddPromptButton_ToolTip"));
        }

        /// <summary>
        /// Builds a two-part tooltip: the title is the item's caption at call time, and the body
        /// holds the given content next to the item's own image, 8 pixels apart. A later caption
        /// change does not update the title.
        /// </summary>
        private SuperToolTip CreatePopupButtonSuperToolTip(BarButtonItem popupMenuItem, string content)
        {
            SuperToolTip superToolTip = new SuperToolTip();

            superToolTip.Items.AddTitle(popupMenuItem.Caption);

            ToolTipItem toolTipItem1 = new ToolTipItem();

            toolTipItem1.Text = content;
            toolTipItem1.ImageOptions.Image = popupMenuItem.ImageOptions.Image;
            toolTipItem1.ImageOptions.ImageToTextDistance = 8;

            superToolTip.Items.Add(toolTipItem1);

            return superToolTip;
        }

        /// <summary>
        /// Same pattern as the popup menu but for the action panel buttons: Text is set before each
        /// tooltip, since the tooltip copies Text as its title.
        /// </summary>
        private void InitActionPanelButtons()
        {
            PromptsRenameFolderButton.Text = resources.GetString("PromptsRenameFolderButton_Caption");
            PromptsRenameFolderButton.SuperTip = CreateSimpleButtonSuperToolTip(PromptsRenameFolderButton, resources.GetString("PromptsRenameFolderButton_ToolTip"));

            PromptsEditPromptButton.Text = resources.GetString("PromptsEditPromptButton_Caption");
            PromptsEditPromptButton.SuperTip = CreateSimpleButtonSuperToolTip(PromptsEditPromptButton, resources.GetString("PromptsEditPromptButton_ToolTip"));

            PromptsRemoveButton.Text = resources.GetString("PromptsRemoveButton_Caption");
            PromptsRemoveButton.SuperTip = CreateSimpleButtonSuperToolTip(PromptsRemoveButton, resources.GetString("PromptsRemoveButton_ToolTip"));

            PromptsActivatePromptButton.Text = resources.GetString("PromptsActivatePromptButton_Caption");
            PromptsActivatePromptButton.SuperTip = CreateSimpleButtonSuperToolTip(PromptsActivatePromptButton, resources.GetString("PromptsActivatePromptButton_ToolTip"));

            PromptsAddFolderButton.Text = resources.GetString("PromptsAddFolderButton_Caption");
            PromptsAddFolderButton.SuperTip = CreateSimpleButtonSuperToolTip(PromptsAddFolderButton, resources.GetString("PromptsAddFolderButton_ToolTip"));

            PromptsAddPromptButton.Text = resources.GetString("PromptsAddPromptButton_Caption");
            PromptsAddPromptButton.SuperTip = CreateSimpleButtonSuperToolTip(PromptsAddPromptButton, resources.GetString("PromptsAddPromptButton_ToolTip"));
        }

        /// <summary>
        /// Mirrors CreatePopupButtonSuperToolTip for SimpleButton: the title comes from the
        /// button's Text and the body image from the button's ImageOptions, so both must be set
        /// before this call.
        /// </summary>
        private SuperToolTip CreateSimpleButtonSuperToolTip(SimpleButton button, string content)
        {
            SuperToolTip superToolTip = new SuperToolTip();

            superToolTip.Items.AddTitle(button.Text);

            ToolTipItem toolTipItem1 = new ToolTipItem();

            toolTipItem1.Text = content;
            toolTipItem1.ImageOptions.Image = button.ImageOptions.Image;
            toolTipItem1.ImageOptions.ImageToTextDistance = 8;

            superToolTip.Items.Add(toolTipItem1);

            return superToolTip;
        }

    }
}
