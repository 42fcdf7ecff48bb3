/*
 * Shows a dialog that lists styles, optional groups and templates in a tree, so the user can
 * either open a template as a new presentation or apply it to the active presentation; the
 * constructor's applyTemplate flag decides which. The constructor reads Templates.xml from the
 * user folder into xmlTemplates, and UpdateTree rebuilds the tree from StyleManager, putting each
 * node's Style or Template in its Tag. Focus changes drive UpdateNode, which fills the preview and
 * description panel. The OK button, a double-click and the Apply and Edit menu items all go
 * through OpenOrApplyTemplate and close the form when it returns true. Add, rename and delete
 * actions edit xmlTemplates in memory and then save it back to the same file. QCWStyle and RunQCW
 * are public results that are set just before the form closes.
 */
using Alphaleonis.Win32.Filesystem;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using telteZo.Helpers;
using telteZo.Modules.IntelligentElements;
using telteZo.Modules.SetLanguage;
using telteZo.Properties;
using telteZo.Ribbon;
using telteZo.Styles;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Font = System.Drawing.Font;

namespace telteZo.Modules.Presentation
{
    using DocumentProperties = Microsoft.Office.Core.DocumentProperties;
    using Image = System.Drawing.Image;
    using PptPresentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    using Design = Microsoft.Office.Interop.PowerPoint.Design;
    using Designs = Microsoft.Office.Interop.PowerPoint.Designs;

    /// <summary>
    /// A fixed dialog whose tree rows carry their model objects in Tag: Style for top-level rows,
    /// Template for leaves, and null for group rows. Handlers branch on the Tag's type instead of
    /// keeping a separate lookup.
    /// </summary>
    public class SelectTemplateForm : XtraForm
    {
        /// <summary>
        /// Re-entry guard that OkButton_Click and TemplatesTree_DoubleClick check before calling
        /// OpenOrApplyTemplate. Each handler clears it in its finally block.
        /// </summary>
        private bool busy;
        /// <summary>
        /// Set once by the constructor. It chooses between ApplyTemplate and OpenTemplate, hides
        /// OptionsColumn, and picks the apply or new-presentation texts for the title, heading and
        /// OK button.
        /// </summary>
        private bool applyTemplate;
        /// <summary>
        /// Read from the "hideApplyTemplate" setting, which defaults to true. The Apply item
        /// appears in the options menu only when this is false and hasActivePresentation is true.
        /// </summary>
        private bool hideApplyTemplate;
        /// <summary>
        /// Captured once in the constructor and not refreshed, so the Add Template and Apply menu
        /// items reflect the state at the moment the form was opened.
        /// </summary>
        private bool hasActivePresentation;
        /// <summary>
        /// Button from the most recent MouseDown on the tree. The tree's Click event carries no
        /// button, so TemplatesTree_Click reads it here to react only to left clicks.
        /// </summary>
        private MouseButtons mouseButton;
        /// <summary>
        /// In-memory copy of the user's Templates.xml. Every rename, add and delete changes this
        /// document and then saves it back to the same path. AddTemplateItem_ItemClick builds a
        /// fresh "rendavo" root when it is null.
        /// </summary>
        private SafeXmlDocument xmlTemplates;
        /// <summary>
        /// The Actions drop-down menu and the three items below it are created only when the form
        /// is not in apply mode, so they stay null while a template is being applied.
        /// </summary>
        private PopupMenu actionsMenu;
        private BarButtonItem runQCWItem;
        private BarButtonItem importStyleItem;
        private BarButtonItem addTemplateItem;
        /// <summary>
        /// Its ColorBar palette is reloaded after ApplyTemplate has tagged the presentation with
        /// the style id.
        /// </summary>
        private TaskPane taskPane;
        /// <summary>
        /// Read in SelectTemplateForm_Shown to choose between gluing the form to the task pane and
        /// centring it.
        /// </summary>
        private bool glueFormToTaskPane;

        /// <summary>
        /// Localized strings for this form. InitializeComponent declares its own local named
        /// resources, a ComponentResourceManager that serves only the designer image stream, and
        /// that local hides this field inside the method.
        /// </summary>
        private static readonly Resources.CustomizableResourceManager resources = new Resources.CustomizableResourceManager(typeof(Resources.Modules.Presentation.SelectTemplateForm));

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
        private SimpleButton CloseButton;
        private SimpleButton OkButton;
        private LabelControl Heading;
        private PictureBox Logo;
        /// <summary>
        /// Rows carry Style, Template or null in Tag, and the handlers rely on that. TemplateColumn
        /// holds the display name and OptionsColumn holds the "≡" menu glyph.
        /// </summary>
        private TreeList TemplatesTree;
        private TreeListColumn TemplateColumn;
        private LabelControl PreviewLabel;
        private LabelControl DescriptionLabel;
        private LabelControl TemplatesLabel;
        private DropDownButton Actions;
        private DevExpress.Utils.ImageCollection TemplateImages;
        /// <summary>
        /// Shows "≡" on rows that have an options menu. TemplatesTree_Click compares the cell text
        /// with that glyph, and double-clicks on this column are ignored.
        /// </summary>
        private TreeListColumn OptionsColumn;
        private DevExpress.Utils.ToolTipController ToolTipController;
        private BarManager BarManager;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        /// <summary>
        /// A flow layout, so the description label and text move up when the preview controls are
        /// hidden.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel DetailsPanel;
        private PictureBox Preview;
        private LabelControl DescriptionText;
        /// <summary>
        /// Grey panel that Preview sits inside at (1,1). ShowPreview makes it 2 pixels wider and
        /// taller than the image, which leaves a 1-pixel frame; the designer sizes 258x146 around
        /// 256x144 follow the same rule.
        /// </summary>
        private System.Windows.Forms.Panel PreviewBorder;

        /// <summary>
        /// Set by EditQCW_ItemClick to the chosen style's XML element just before Close. It stays
        /// null if the form closes any other way.
        /// </summary>
        public XmlElement QCWStyle { get; private set; }
        /// <summary>
        /// Set to true only by the Actions menu's QCW item, just before Close.
        /// </summary>
        public bool RunQCW { get; private set; }

        /// <summary>
        /// applyTemplate picks apply mode or open mode. taskPane is needed in apply mode to reload
        /// the palette, and glueFormToTaskPane controls placement once the form is shown.
        /// </summary>
        public SelectTemplateForm(bool applyTemplate, TaskPane taskPane, bool glueFormToTaskPane)
        {
            // Must run first, because every control and the BarManager used below are created
            // here.
            InitializeComponent();

            this.taskPane = taskPane;
            this.glueFormToTaskPane = glueFormToTaskPane;

            Logo.Image = UiHelpers.GetLogo(Handle);

            this.applyTemplate = applyTemplate;
            // Read before the Actions menu is built. It is only used later, when the options menu
            // is built on click.
            this.hideApplyTemplate = Core.Settings.Read("hideApplyTemplate", true);
            this.hasActivePresentation = PowerPointHelpers.HasActivePresentation(false, true);

            // template tree
            TemplateImages.AddImage(Resources.Styles.StyleManager.CustomizationStyle_Image);
            // UpdateTree sets StateImageIndex to 0/1 for customization/user styles, 2/3 for
            // templates and 4/5 for groups. That matches the order of these six additions, so the
            // order must be kept.
            TemplateImages.AddImage(Resources.Styles.StyleManager.UserStyle_Image);
            TemplateImages.AddImage(Resources.Styles.StyleManager.CustomizationTemplate_Image);
            TemplateImages.AddImage(Resources.Styles.StyleManager.UserTemplate_Image);
            TemplateImages.AddImage(Resources.Styles.StyleManager.CustomizationGroup_Image);
            TemplateImages.AddImage(Resources.Styles.StyleManager.UserGroup_Image);

            // action button menus
            if (!applyTemplate)
            {
                // The Actions menu exists only in open mode. Every item is optional except Import.
                this.actionsMenu = new PopupMenu(BarManager);
                actionsMenu.DrawMenuSideStrip = DevExpress.Utils.DefaultBoolean.False;

                // Adding a template saves a copy of the active presentation, so the item is only
                // offered when one was open at construction.
                if (hasActivePresentation)
                {
                    this.addTemplateItem = new BarButtonItem(BarManager, resources.GetString("AddTemplateItem_Caption"));
                    addTemplateItem.ItemClick += AddTemplateItem_ItemClick;
                    actionsMenu.AddItem(addTemplateItem);
                }

                // The QCW item is offered only when StyleManager has at least one generic style.
                if (StyleManager.GenericStyles.Count > 0)
                {
                    this.runQCWItem = new BarButtonItem(BarManager, resources.GetString("RunQCWItem_Caption"));
                    runQCWItem.ItemClick += RunQCWItem_ItemClick;
                    actionsMenu.AddItem(runQCWItem);
                }

                this.importStyleItem = new BarButtonItem(BarManager, resources.GetString("ImportStyleItem_Caption"));
                importStyleItem.ItemClick += ImportStyleItem_ItemClick;
                actionsMenu.AddItem(importStyleItem);

                // The designer hides Actions. It becomes visible only here, in open mode.
                Actions.DropDownControl = actionsMenu;
                Actions.Visible = true;
            }
            else
            {
                // With the column hidden, TemplatesTree_Click never hits OptionsColumn, so no
                // options menu can be opened while applying.
                OptionsColumn.Visible = false;
            }

            // UpdateTree moves focus to the first or default template, which can scroll the tree.
            // Resetting TopVisibleNodeIndex afterwards shows the list from the top.
            xmlTemplates = FileHelpers.LoadXmlDocument(Core.Paths.User + "Templates.xml");
            UpdateTree();
            TemplatesTree.TopVisibleNodeIndex = 0;

            // use resources for form strings
            DescriptionLabel.Text = resources.GetString("DescriptionLabel_Label");
            // These replace the English texts set by the designer with localized resource strings.
            PreviewLabel.Text = resources.GetString("PreviewLabel_Label");
            TemplatesLabel.Text = resources.GetString("Template_Caption");
            CloseButton.Text = resources.GetString("CloseButton_Text");

            if (applyTemplate)
            {
                // Apply mode and open mode use different title, heading and OK caption resources.
                Text = resources.GetString("SelectTemplateForm_FormTitle_Apply");
                Heading.Text = resources.GetString("SelectTemplateForm_Heading_Apply");
                OkButton.Text = resources.GetString("OkButton_Text_Apply");
            }
            else
            {
                Text = resources.GetString("SelectTemplateForm_FormTitle_New");
                Heading.Text = resources.GetString("SelectTemplateForm_Heading_New");
                OkButton.Text = resources.GetString("OkButton_Text_New");
            }

            Actions.Text = resources.GetString("Actions_Text");

            // Widths are recalculated after the localized texts are set, with 10 pixels of
            // padding. ButtonPanel flows right to left, so wider buttons stay right-aligned.
            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;
            Actions.Width = Actions.CalcBestSize().Width + 10;
        }

        /// <summary>
        /// Returns the focused row's Tag as a Style. The result is null when a template or group
        /// row is focused, and a focused row is expected. ExportStyle_ItemClick uses it.
        /// </summary>
        private Style GetStyle()
        {
            return TemplatesTree.FocusedNode.Tag as Style;
        }

        /// <summary>
        /// Records the request in RunQCW and closes. The form itself does nothing further with it.
        /// </summary>
        private void RunQCWItem_ItemClick(object sender, EventArgs e)
        {
            RunQCW = true;
            Close();
        }

        private void ImportStyleItem_ItemClick(object sender, EventArgs e)
        {
            // The XML is reread from disk and the tree rebuilt only when ImportStyle reports a
            // positive count, so xmlTemplates is replaced instead of edited.
            if (StyleManager.ImportStyle() > 0)
            {
                xmlTemplates = FileHelpers.LoadXmlDocument(Core.Paths.User + "Templates.xml");
                UpdateTree();
            }
        }

        private void AddTemplateItem_ItemClick(object sender, EventArgs e)
        {
            // The presence of an active presentation is checked again at click time, because
            // hasActivePresentation was captured in the constructor.
            if (!PowerPointHelpers.HasActivePresentation(true))
            {
                return;
            }

            // Check whether presentation is fully downloaded
            if (!PartialDownloadHelpers.IsFullyDownloaded(null, false))
            {
                return;
            }

            // Check whether presentation is IRM protected - templates not possible!
            PptPresentation presentation = null;
            // The outer finally releases the ActivePresentation reference on every exit, including
            // the IRM early return. The inner try ignores any error while reading Permission and
            // carries on.
            try
            {
                presentation = PowerPointHelpers.PptApp.ActivePresentation;
                Permission permission = null;
                try
                {
                    permission = presentation.Permission;
                    if (permission.Enabled)
                    {
                        UiHelpers.ShowWarning(resources.GetString("AddTemplate_IRM_Warning"));
                        return;
                    }
                }
                catch { }
                finally
                {
                    if (permission != null) Marshal.ReleaseComObject(permission);
                }

                // The styleId written into the new template element comes from
                // StyleManager.GetStyle(false), which is read after this call.
                StyleManager.GetOrSelectStyle();
                // The dialog opens with an empty name and description. Cancelling leaves both the
                // XML and the disk untouched.
                using (GetTemplateName f = new GetTemplateName("", ""))
                {
                    if (((Form)f).ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // The GUID is both the template's id attribute and its file name
                        // (<id>.pptx) in the Templates folder. DeleteStyle rebuilds that file name
                        // from the id when no file attribute exists.
                        string id = Guid.NewGuid().ToString();

                        // If Templates.xml could not be loaded, a new document with a "rendavo"
                        // root is started, and the templates section below is added on demand.
                        if (xmlTemplates == null)
                        {
                            xmlTemplates = new SafeXmlDocument();
                            XmlElement rootElement = xmlTemplates.CreateElement("rendavo");
                            xmlTemplates.AppendChild(rootElement);
                        }

                        // User-added templates go under /rendavo/templates. The options menu
                        // offers Delete only for templates whose element sits in that section.
                        XmlElement templates = (XmlElement)xmlTemplates.SelectSingleNode("/rendavo/templates");
                        if (templates == null)
                        {
                            templates = xmlTemplates.CreateElement("templates");
                            xmlTemplates.DocumentElement.AppendChild(templates);
                        }

                        XmlElement template = xmlTemplates.CreateElement("template");
                        template.SetAttribute("name", f.NameEdit.Text);
                        template.SetAttribute("description", f.DescriptionEdit.Text);
                        template.SetAttribute("id", id);
                        template.SetAttribute("styleId", StyleManager.GetStyle(false).Id);
                        templates.AppendChild(template);

                        // The XML is saved first, then the Templates folder is created if needed,
                        // then the active presentation is copied there as <id>.pptx.
                        xmlTemplates.Save(Core.Paths.User + "Templates.xml");
                        Directory.CreateDirectory(Core.Paths.Templates);
                        PowerPointHelpers.SaveCopyAs(presentation, Core.Paths.Templates + id + ".pptx", PpSaveAsFileType.ppSaveAsDefault);
                        // Rebuilding the tree shows the new template. UpdateTree re-reads
                        // StyleManager, so focus moves to the first or default template as usual.
                        UpdateTree(id);
                    }
                }
            }
            finally
            {
                if (presentation != null) Marshal.ReleaseComObject(presentation);
            }
        }

        /// <summary>
        /// Shows the "no template selected" message and returns false when nothing is focused or
        /// the focused row is a style or group.
        /// </summary>
        private bool IsTemplateSelected()
        {
            if (TemplatesTree.FocusedNode == null || !(TemplatesTree.FocusedNode.Tag is Template))
            {
                UiHelpers.ShowInformation(resources.GetString("NoTemplateSelected"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds every row from StyleManager. Each style becomes a root, each non-empty template
        /// Group starts a group node under it, and templates hang under the current group or the
        /// style. The focus target is chosen while the rows are added.
        /// </summary>
        private void UpdateTree(string focusedId = null)
        {
            TreeListNode firstTemplateNode = null;
            // Avoid unnecessary repaints
            TemplatesTree.BeginUnboundLoad();
            TemplatesTree.ClearNodes();
            // StyleManager.Initialize is called before its Styles are read. Hidden styles are
            // skipped. OrderBy(s => s.User) puts false before true and keeps the original order
            // otherwise: styles A(user), B, C become B, C, A.
            StyleManager.Initialize();

            // First add system styles
            foreach (Style style in StyleManager.Styles.Values.Where(s => !s.Hidden).OrderBy(s => s.User))
            {
                TreeListNode styleNode = TemplatesTree.AppendNode(new object[] { style.Name }, -1, style);
                // State images 0/1 mark customization versus user styles.
                styleNode.StateImageIndex = style.User ? 1 : 0;

                // groupNode is kept across templates of one style. Templates X(group G), Y(no
                // group), Z(group G) give G{X, Y} and a second G{Z}, because each non-empty Group
                // adds a new node and ungrouped templates join the latest one.
                TreeListNode groupNode = null;

                foreach (Template template in style.Templates)
                {
                    if (!string.IsNullOrWhiteSpace(template.Group))
                    {
                        groupNode = TemplatesTree.AppendNode(new object[] { template.Group }, styleNode);
                        groupNode.StateImageIndex = style.User ? 5 : 4;
                    }
                    // The Template object is stored as the row's Tag. Group rows get no Tag, which
                    // is how later code tells them apart.
                    TreeListNode templateNode = TemplatesTree.AppendNode(new object[] { template.Name }, groupNode ?? styleNode, template);
                    templateNode.StateImageIndex = template.User ? 3 : 2;

                    // The first template seen is chosen, and any template marked Default replaces
                    // it; when several are Default, the last one wins. Templates T1, T2(default),
                    // T3(default) focus T3.
                    if (firstTemplateNode == null || template.Default)
                    {
                        firstTemplateNode = templateNode;
                    }

                    // Expansion is set again for each template, so the last template in a group
                    // decides whether that group is expanded.
                    if (!string.IsNullOrWhiteSpace(template.Group))
                    {
                        groupNode.Expanded = template.GroupExpanded;
                    }
                }

                // Styles with templates are expanded. Styles with none remain as childless rows.
                if (styleNode.HasChildren)
                {
                    styleNode.Expanded = true;
                }
            }

            // Setting FocusedNode raises FocusedNodeChanged, whose handler fills the preview and
            // description. If no template exists, focus and the panel are left as they were.
            if (firstTemplateNode != null) TemplatesTree.FocusedNode = firstTemplateNode;
            TemplatesTree.EndUnboundLoad();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // The selection is checked before the busy guard, so the message appears even while an
            // open is in progress.
            if (!IsTemplateSelected())
            {
                return;
            }

            try
            {
                if (busy)
                {
                    return;
                }

                // While busy is set, a second OK or double-click returns without starting another
                // OpenOrApplyTemplate. The form closes only when the call reports success.
                busy = true;
                if (OpenOrApplyTemplate(TemplatesTree.FocusedNode, true, applyTemplate))
                {
                    Close();
                }
            }
            finally
            {
                busy = false;
            }
        }

        private void TemplatesTree_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            // Refreshes the panel for every focus change. For the row whose Id is -100000, it also
            // focuses TemplateColumn and opens the editor so typing goes into that cell.
            UpdateNode(e.Node);
            if (e.Node != null && e.Node.Id == -100000)
            {
                TemplatesTree.FocusedColumn = TemplateColumn;
                TemplatesTree.ShowEditor();
            }
        }

        private void RemoveOrphanedNodes()
        {
            // Remove styles/groups without style/template
            for (int i = TemplatesTree.Nodes.Count - 1; i >= 0; i--)
            {
                // Walks the root rows from the end, so deleting a row does not shift the indexes
                // still to be visited. Only top-level rows without children are removed.
                TreeListNode node = TemplatesTree.Nodes[i];
                if (!node.HasChildren)
                {
                    TemplatesTree.DeleteNode(node);
                }
            }
        }

        /// <summary>
        /// Gets the name and description from a Style or Template tag, and for templates also a
        /// preview thumbnail unless the "noTemplatePreview" setting is true. Group rows keep their
        /// text and end with preview and description hidden. The rename handlers call this to show
        /// edited names.
        /// </summary>
        private void UpdateNode(TreeListNode node)
        {
            if (node == null)
            {
                return;
            }

            string name = string.Empty;
            string description = string.Empty;

            Style style = node.Tag as Style;
            if (style != null)
            {
                name = style.Name;
                description = style.Description;
            }

            Template template = node.Tag as Template;
            Image preview = null;
            if (template != null)
            {
                name = template.Name;
                description = template.Description;

                if (!Core.Settings.Read("noTemplatePreview", false))
                {
                    try
                    {
                        // A failure while reading the thumbnail is logged and treated the same as
                        // having no preview.
                        preview = PowerPointHelpers.GetPreviewThumbnail(template.Path);
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError("Error getting preview thumb for " + template.Path);
                        UiHelpers.LogError(ex);
                    }
                }
            }

            if (preview != null)
            {
                ShowPreview(preview);
            }
            else
            {
                HidePreview();
            }

            if (node.Tag != null)
            {
                // The name is written back only for rows with a Tag, so group captions are never
                // replaced with an empty string.
                node[TemplateColumn] = name;
            }

            // An empty description hides both the label and the text, and the flow layout closes
            // the gap.
            if (description.Length > 0)
            {
                ShowDescription(description);
            }
            else
            {
                HideDescription();
            }
        }

        private void HideDescription()
        {
            DescriptionLabel.Visible = false;
            DescriptionText.Visible = false;
            // The text is cleared as well as hidden, so no old description remains in the label.
            DescriptionText.Text = "";
        }

        private void ShowDescription(string description)
        {
            DescriptionLabel.Visible = true;
            DescriptionText.Visible = true;
            DescriptionText.Text = description;
        }

        private void HidePreview()
        {
            // Dropping the image and hiding the border and label lets DetailsPanel move the
            // description up.
            Preview.Image = null;
            PreviewBorder.Visible = false;
            PreviewLabel.Visible = false;
        }

        private void ShowPreview(Image preview)
        {
            Preview.Image = preview;
            Preview.Left = 1;
            Preview.Top = 1;
            // The thumbnail's pixel size is scaled by UiHelpers.Zoom for this window, and the
            // border then adds 1 pixel on each side.
            Preview.Width = UiHelpers.Zoom(preview.Width, Handle);
            Preview.Height = UiHelpers.Zoom(preview.Height, Handle);

            PreviewBorder.Width = Preview.Width + 2;
            PreviewBorder.Height = Preview.Height + 2;
            PreviewBorder.Visible = true;
            PreviewLabel.Visible = true;
        }

        private void TemplatesTree_DoubleClick(object sender, EventArgs e)
        {
            // DoubleClick has no coordinates, so the current mouse position is hit-tested. Styles,
            // groups, empty space and the "≡" column are ignored.
            TreeListHitInfo hi = TemplatesTree.CalcHitInfo(TemplatesTree.PointToClient(MousePosition));
            if (hi.Node == null || !(hi.Node.Tag is Template) || hi.Column == OptionsColumn)
            {
                return;
            }

            try
            {
                if (busy)
                {
                    return;
                }

                busy = true;
                if (OpenOrApplyTemplate(hi.Node, true, applyTemplate))
                {
                    Close();
                }
            }
            finally
            {
                busy = false;
            }
        }

        /// <summary>
        /// Validates that the row holds a Template, then sends it to ApplyTemplate or OpenTemplate.
        /// The untitled flag only matters for opening.
        /// </summary>
        private bool OpenOrApplyTemplate(TreeListNode node, bool untitled, bool applyTemplate)
        {
            if (node == null || !(node.Tag is Template))
            {
                UiHelpers.ShowInformation(resources.GetString("NoTemplateSelected"));
                return false;
            }

            Template template = node.Tag as Template;
            if (template == null)
            {
                return false;
            }

            if (applyTemplate)
            {
                return ApplyTemplate(template);
            }
            else
            {
                return OpenTemplate(template, untitled);
            }
        }

        /// <summary>
        /// Clears non-placeholder shapes from the existing masters and layouts, then applies the
        /// template file. It then opens the file again to drop surplus old designs and align the
        /// remaining layout names with the source. Finally it tags the presentation with the style
        /// id and reloads the palette. After the apply step it returns true whatever happens during
        /// name alignment.
        /// </summary>
        private bool ApplyTemplate(Template template)
        {
            PptPresentation presentation = PowerPointHelpers.PptApp.ActivePresentation;
            Designs designs = presentation.Designs;
            Tags tags = presentation.Tags;

            // For every design, shapes that are not placeholders are removed from the slide master
            // and from each custom layout, so the old decoration does not stay alongside the
            // template's.
            foreach (Design design in presentation.Designs)
            {
                Master master = design.SlideMaster;
                Shapes shps = master.Shapes;
                DeleteNonPlaceholderShapes(shps);

                try
                {
                    // Items are handled as CustomLayout or as Master, whichever cast succeeds. An
                    // error while enumerating one master's layouts is logged and the next design
                    // is processed.
                    foreach (dynamic cls in master.CustomLayouts)
                    {
                        CustomLayout cl = cls as CustomLayout;
                        if (cl != null)
                        {
                            Shapes clshapes = cl.Shapes;
                            DeleteNonPlaceholderShapes(clshapes);
                            Marshal.ReleaseComObject(clshapes);
                        }

                        Master m = cls as Master;
                        if (m != null)
                        {
                            Shapes mshapes = m.Shapes;
                            DeleteNonPlaceholderShapes(mshapes);
                            Marshal.ReleaseComObject(mshapes);
                        }

                        Marshal.ReleaseComObject(cls);
                    }
                }
                catch (Exception cex)
                {
                    UiHelpers.LogError(cex);
                }

                Marshal.ReleaseComObject(shps);
                Marshal.ReleaseComObject(master);
                Marshal.ReleaseComObject(design);
            }

            // The presentation's existing ApplyTemplate is given the template path. The code below
            // assumes the template's designs are now at the end of the Designs collection.
            presentation.ApplyTemplate(template.Path);

            Presentations templates = null;
            PptPresentation templateSource = null;
            Designs sourceDesigns = null, targetDesigns = null;
            Slides slides = null;
            try
            {
                templates = PowerPointHelpers.PptApp.Presentations;
                // Opens the file writable (ReadOnly false), as an untitled copy (Untitled true)
                // and without a window (WithWindow false). It serves only as a reference for
                // design and layout names.
                templateSource = templates.Open(template.Path,
                    MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoFalse);
                sourceDesigns = templateSource.Designs;
                targetDesigns = presentation.Designs;
                slides = presentation.Slides;

                // Deletes every target design except the last sourceDesigns.Count, walking down
                // while Count shrinks. With 5 target and 2 source designs: i=5 and i=4 are kept;
                // i=3 (3<=3) is deleted; then i=2 (2<=4-2) and i=1 (1<=3-2) are deleted, leaving
                // 2.
                for (int i = targetDesigns.Count; i > 0; i--)
                {
                    dynamic dgn = targetDesigns[i];
                    if (i <= targetDesigns.Count - sourceDesigns.Count)
                    {
                        dgn.Delete();
                    }
                    Marshal.ReleaseComObject(dgn);
                }

                // If last slides still use old layout, less layouts taken over and template won't be fully applied
                int min = Math.Min(sourceDesigns.Count, targetDesigns.Count);
                // Designs are paired from the end: i=1 pairs the last target with the last source.
                // Each target design takes the source's name, and layouts are compared by index up
                // to the smaller count.
                for (int i = 1; i <= min; i++)
                {
                    Design tDes = targetDesigns[targetDesigns.Count - i + 1];
                    Design sDes = sourceDesigns[sourceDesigns.Count - i + 1];
                    Master tMas = tDes.SlideMaster;
                    Master sMas = sDes.SlideMaster;
                    CustomLayouts tCLs = tMas.CustomLayouts;
                    CustomLayouts sCLs = sMas.CustomLayouts;

                    tDes.Name = sDes.Name;
                    // When the layout names at position j differ, a target layout beyond the
                    // source count whose name is the source name with an optional numeric prefix
                    // (for example "1_Title" for "Title") has its slides moved onto tCL and is
                    // deleted. After that, tCL is renamed to match.
                    for (int j = 1; j <= Math.Min(tCLs.Count, sCLs.Count); j++)
                    {
                        dynamic tCL = tCLs[j];
                        dynamic sCL = sCLs[j];
                        if (tCL.Name != sCL.Name)
                        {
                            // Remove new layouts that were added while applying the template, but don't belong to target presentation
                            for (int k = sCLs.Count + 1; k <= tCLs.Count; k++)
                            {
                                dynamic cl = null;
                                try
                                {
                                    cl = tCLs[k];
                                    // Regex.Escape makes names with characters such as "(" or "."
                                    // match literally. Only the first matching surplus layout is
                                    // removed, because the loop breaks after it.
                                    if (new Regex(@"^(\d+_)?" + Regex.Escape(sCL.Name) + "$").IsMatch(cl.Name))
                                    {
                                        foreach (dynamic slide in slides)
                                        {
                                            if (slide.CustomLayout == cl)
                                            {
                                                slide.CustomLayout = tCL;
                                            }
                                            Marshal.ReleaseComObject(slide);
                                        }
                                        cl.Delete();
                                        break;
                                    }
                                }
                                catch { }
                                finally
                                {
                                    Marshal.ReleaseComObject(cl);
                                }
                            }

                            tCL.Name = sCL.Name;
                        }

                        Marshal.ReleaseComObject(sCL);
                        Marshal.ReleaseComObject(tCL);
                    }

                    Marshal.ReleaseComObject(sCLs);
                    Marshal.ReleaseComObject(tCLs);
                    Marshal.ReleaseComObject(sMas);
                    Marshal.ReleaseComObject(tMas);
                    Marshal.ReleaseComObject(sDes);
                    Marshal.ReleaseComObject(tDes);
                }
            }
            catch { }
            finally
            {
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (targetDesigns != null) Marshal.ReleaseComObject(targetDesigns);
                if (sourceDesigns != null) Marshal.ReleaseComObject(sourceDesigns);
                if (templateSource != null)
                {
                    templateSource.Close();
                    Marshal.ReleaseComObject(templateSource);
                }
                if (templates != null) Marshal.ReleaseComObject(templates);
            }

            // apply color theme based on style
            tags.Add("RENDAVO_STYLE_ID", template.Style.Id);
            // The style id tag is written before LoadPalette runs, and the success message is
            // shown afterwards.
            taskPane.ColorBar.LoadPalette();

            UiHelpers.ShowInformation(resources.GetString("ApplyTemplate_Success"));
            Marshal.ReleaseComObject(tags);
            Marshal.ReleaseComObject(designs);
            Marshal.ReleaseComObject(presentation);
            return true;
        }

        private bool OpenTemplate(Template template, bool untitled)
        {
            Presentations presentations = null;
            try
            {
                presentations = PowerPointHelpers.PptApp.Presentations;
                if (untitled)
                {
                    // Opens the file writable, as an untitled copy, with a window (ReadOnly false,
                    // Untitled true, WithWindow true), so the template file itself is not edited.
                    // The steps below prepare that copy as a new presentation.
                    PptPresentation presentation = presentations.Open(template.Path,
                        MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoTrue);

                    // Fix issue with PowerPoint 13 checking stutsprop presence, which fails for templates
                    IntelligentElements.IntelligentElements.UpdateIntelligentElements(presentation, true);

                    // Set language for better language checking
                    SetLanguage.SetLanguage.CheckDefaultLanguage(presentation);

                    // Fix inconsistent properties for templates
                    DocumentProperties customProperties = null;
                    // All three property writes share one try, so a failure on one skips the rest;
                    // the error is only logged, and the presentation still opens.
                    try
                    {
                        customProperties = presentation.BuiltInDocumentProperties;
                        customProperties["Creation date"].Value = DateTime.Now;
                        customProperties["Last print date"].Value = new DateTime(2000, 1, 1);
                        customProperties["Last save time"].Value = new DateTime(2000, 1, 1);
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                    finally
                    {
                        if (customProperties != null) Marshal.ReleaseComObject(customProperties);
                    }

                    // Marks the copy as unchanged after the property edits, so closing it
                    // untouched does not prompt to save.
                    presentation.Saved = MsoTriState.msoTrue;

                    // Start new presentation
                    Presentation.OnAfterNewPresentation(presentation, null);
                    // The ribbon and the current color bar are refreshed after the new
                    // presentation has been registered.
                    RibbonManager.Invalidate();
                    TaskPaneManager.InvalidateCurrentColorBar();
                    Marshal.ReleaseComObject(presentation);
                }
                else
                {
                    // With untitled false, the template file itself is opened for editing;
                    // EditTemplate_ItemClick uses this. No preparation steps run in this case.
                    presentations.Open(template.Path,
                        MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoTrue);
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                // A path starting with a double backslash is treated as a network share and gets a
                // warning instead of the generic error. Both cases return false, so the form stays
                // open.
                if (template.Path.StartsWith(@"\\"))
                {
                    UiHelpers.ShowWarning(resources.GetString("OpenOrApplyTemplate_NetworkError"));
                }
                else
                {
                    UiHelpers.ShowError(resources.GetString("OpenOrApplyTemplate_Error"));
                }
                return false;
            }
            finally
            {
                if (presentations != null) Marshal.ReleaseComObject(presentations);
            }

            return true;
        }

        /// <summary>
        /// Goes from Count down to 1, because the collection is 1-based and deleting a shape shifts
        /// the ones above it. With three shapes where shape 2 is a picture: 3 is kept, 2 is
        /// deleted, 1 is kept.
        /// </summary>
        private void DeleteNonPlaceholderShapes(Shapes shps)
        {
            for (int i = shps.Count; i > 0; i--)
            {
                Shape shp = shps[i];
                if (shp.Type != MsoShapeType.msoPlaceholder)
                {
                    shp.Delete();
                }
                Marshal.ReleaseComObject(shp);
            }
        }

        private void TemplatesTree_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            // Style and group rows are drawn bold and template rows are not. The auto-filter row
            // is excluded.
            if (!(e.Node.Tag is Template) && !TemplatesTree.IsAutoFilterNode(e.Node))
            {
                e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold);
            }
        }

        private void TemplatesTree_FilterNode(object sender, FilterNodeEventArgs e)
        {
            // With no filter text, the tree's own filtering is left in place. Otherwise each row's
            // visibility comes from IsNodeVisible, and Handled stops the default filter.
            if (string.IsNullOrEmpty((sender as TreeList).FilterPanelText))
                return;

            e.Node.Visible = IsNodeVisible(e.Node);
            e.Handled = true;
        }

        /// <summary>
        /// A row stays visible if it matches, if any ancestor matches, or if any descendant
        /// matches. Filtering by a style name therefore keeps all its templates, and a matching
        /// template keeps its group and style visible.
        /// </summary>
        bool IsNodeVisible(TreeListNode node)
        {
            //Check filter criteria on current node 
            if (IsNodeMatch(node))
                return true;

            //Check ancestorts 
            if (IsAncestorMatch(node))
                return true;

            //Check descendants 
            if (IsDescendantMatch(node))
                return true;

            return false; //Current node is not visible
        }

        /// <summary>
        /// Walks up through ParentNode until a parent matches or the root is passed.
        /// </summary>
        bool IsAncestorMatch(TreeListNode node)
        {
            if (node.ParentNode == null)
                return false;

            if (IsNodeMatch(node.ParentNode))
                return true;

            return IsAncestorMatch(node.ParentNode); //recursion step
        }

        /// <summary>
        /// Depth-first search through all children, stopping at the first match.
        /// </summary>
        bool IsDescendantMatch(TreeListNode node)
        {
            foreach (TreeListNode child in node.Nodes)
            {
                if (IsNodeMatch(child))
                    return true;

                if (IsDescendantMatch(child)) //recursion step
                    return true;
            }
            return false;
        }

        bool IsNodeMatch(TreeListNode node)
        {
            // Rows whose TemplateColumn value is null never match.
            var nodeText = node.GetValue(TemplateColumn)?.ToString();
            // The filter text is lower-cased and split on spaces, and every token must appear in
            // the row text. "blue wide" matches "Wide Blue" but not "Blue"; text made only of
            // spaces gives no tokens, so everything matches.
            if (nodeText == null)
                return false;

            //All tokens in filter text must match 
            return ((string)TemplateColumn.FilterInfo.AutoFilterRowValue).ToLower().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).All(t => nodeText.ToLower().Contains(t));
        }

        private void TemplatesTree_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            // For the row whose Id is -100000, only in the first visible column, the Search image
            // is drawn when the filter value is empty. It is centred vertically with an equal left
            // gap: a 20-pixel row with a 16-pixel image gives a gap of 2.
            if (e.Node.Id == -100000 && e.Column.VisibleIndex == 0)
            {
                if (string.IsNullOrEmpty(TemplateColumn.FilterInfo.AutoFilterRowValue?.ToString()))
                {
                    int size = UiHelpers.Zoom(16, Handle);
                    int gap = ((e.Bounds.Height - size) / 2);
                    e.Cache.DrawImage(Resources.Modules.Presentation.SelectTemplateForm.Search, new Rectangle(e.Bounds.Left + gap, e.Bounds.Y + gap, size, size));
                }
            }
        }

        private void TemplatesTree_GetNodeDisplayValue(object sender, GetNodeDisplayValueEventArgs e)
        {
            // "≡" is shown for template rows and for user styles. Non-user styles and group rows
            // (null Tag) get nothing. TemplatesTree_Click looks for this exact text, so the two
            // must change together.
            if (e.Node != null && e.Node.Id != -100000 && e.Column == OptionsColumn)
            {
                if (e.Node.Tag != null)
                {
                    Style style = e.Node.Tag as Style;
                    if (style == null || style.User)
                    {
                        e.Value = "≡";
                    }
                }
            }
        }

        private void ToolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // Only cells in OptionsColumn get a custom tooltip. Other cells fall back to the
            // controller's default behavior.
            var tree = e.SelectedControl as TreeList;
            if (tree != null)
            {
                TreeListHitInfo hitInfo = tree.CalcHitInfo(e.ControlMousePosition);
                if (hitInfo.HitInfoType == HitInfoType.Cell)
                {
                    var cellInfo = new DevExpress.XtraTreeList.ViewInfo.TreeListCellToolTipInfo(hitInfo.Node, hitInfo.Column, null);
                    if (cellInfo.Column == OptionsColumn)
                    {
                        e.Info = new ToolTipControlInfo(cellInfo, resources.GetString("OptionsColumn_ToolTip"));
                    }
                }
            }
        }

        private void TemplatesTree_Click(object sender, EventArgs e)
        {
            // Builds a new menu on each left click of a "≡" cell. The caption depends on QCW, user
            // or built-in status. The items depend on that status, on whether the template sits in
            // the user templates section, and on the apply settings. The item handlers act on
            // FocusedNode, so they assume the click has focused the clicked row.
            var hitInfo = TemplatesTree.CalcHitInfo(TemplatesTree.PointToClient(Control.MousePosition));

            if (mouseButton == MouseButtons.Left && hitInfo.Column == OptionsColumn
                && hitInfo.Node.GetDisplayText(OptionsColumn) == "≡")
            {
                var style = hitInfo.Node.Tag as Style;
                var template = hitInfo.Node.Tag as Template;
                bool styleSelected = style != null;
                bool templateSelected = template != null;
                bool userStyle = styleSelected && style.User;
                bool qcwStyle = styleSelected && style.QCW;
                // A template counts as user-owned when either it or its style is marked User.
                bool userTemplate = templateSelected && (template.User || template.Style.User);
                PopupMenu menu = new PopupMenu(BarManager);
                menu.ShowCaption = true;
                menu.DrawMenuSideStrip = DevExpress.Utils.DefaultBoolean.False;
                if(styleSelected)
                {
                    if(style.QCW)
                    {
                        menu.MenuCaption = resources.GetString("MenuHeading_QCWStyle");
                    }
                    else if(style.User)
                    {
                        menu.MenuCaption = resources.GetString("MenuHeading_UserStyle");
                    }
                    else
                    {
                        menu.MenuCaption = resources.GetString("MenuHeading_Style");
                    }
                }
                else if(templateSelected)
                {
                    if (template.Style.QCW)
                    {
                        menu.MenuCaption = resources.GetString("MenuHeading_QCWTemplate");
                    }
                    else if (template.Style.User || template.User)
                    {
                        menu.MenuCaption = resources.GetString("MenuHeading_UserTemplate");
                    }
                    else
                    {
                        menu.MenuCaption = resources.GetString("MenuHeading_Template");
                    }
                }

                // QCW styles get Edit, user styles get Rename, Delete and Export, and user
                // templates get Edit and Rename.
                if (qcwStyle)
                {
                    BarButtonItem editQCW = new BarButtonItem(BarManager, resources.GetString("Edit_Caption"));
                    editQCW.ItemClick += EditQCW_ItemClick;
                    menu.AddItem(editQCW);
                }
                if (userStyle)
                {
                    BarButtonItem renameStyle = new BarButtonItem(BarManager, resources.GetString("Rename_Caption"));
                    renameStyle.ItemClick += RenameStyle_ItemClick;
                    menu.AddItem(renameStyle);

                    BarButtonItem deleteStyle = new BarButtonItem(BarManager, resources.GetString("Delete_Caption"));
                    deleteStyle.ItemClick += DeleteStyle_ItemClick;
                    menu.AddItem(deleteStyle);

                    BarButtonItem exportStyle = new BarButtonItem(BarManager, resources.GetString("Export_Caption"));
                    exportStyle.ItemClick += ExportStyle_ItemClick;
                    menu.AddItem(exportStyle);
                }
                if (userTemplate)
                {
                    BarButtonItem editTemplate = new BarButtonItem(BarManager, resources.GetString("Edit_Caption"));
                    editTemplate.ItemClick += EditTemplate_ItemClick;
                    menu.AddItem(editTemplate);

                    BarButtonItem renameTemplate = new BarButtonItem(BarManager, resources.GetString("Rename_Caption"));
                    renameTemplate.ItemClick += RenameTemplate_ItemClick;
                    menu.AddItem(renameTemplate);

                    // Delete is offered only for templates that have an id and whose element sits
                    // directly under the "templates" section. Templates nested inside a style
                    // element can only be removed with their style.
                    if (!string.IsNullOrWhiteSpace(template.Id) && template.XmlElement.ParentNode.Name == "templates")
                    {
                        BarButtonItem deleteTemplate = new BarButtonItem(BarManager, resources.GetString("Delete_Caption"));
                        deleteTemplate.ItemClick += DeleteTemplate_ItemClick;
                        menu.AddItem(deleteTemplate);
                    }
                }
                if (templateSelected)
                {
                    BarButtonItem makeDefault = new BarButtonItem(BarManager, resources.GetString("MakeDefault_Caption"));
                    makeDefault.ItemClick += MakeDefault_ItemClick;
                    // BeginGroup draws a separator above the items that every template gets.
                    menu.AddItem(makeDefault).BeginGroup = true;

                    // Apply is offered only when the setting does not hide it and a presentation
                    // was active when the form opened.
                    if (!hideApplyTemplate && hasActivePresentation)
                    {
                        BarButtonItem applyTemplate = new BarButtonItem(BarManager, resources.GetString("ApplyTemplate_Caption"));
                        applyTemplate.ItemClick += ApplyTemplate_ItemClick;
                        menu.AddItem(applyTemplate);
                    }
                }
                // The menu opens at the click point, converted from tree coordinates to screen
                // coordinates.
                menu.ShowPopup(BarManager, TemplatesTree.PointToScreen(hitInfo.MousePoint));
            }
        }

        private void ApplyTemplate_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Applies the focused template even in open mode. The untitled argument has no effect
            // on the apply path.
            if (OpenOrApplyTemplate(TemplatesTree.FocusedNode, false, true))
            {
                Close();
            }
        }

        private void MakeDefault_ItemClick(object sender, ItemClickEventArgs e)
        {
            Template template = TemplatesTree.FocusedNode.Tag as Template;
            if (template == null)
            {
                UiHelpers.ShowError(string.Format(resources.GetString("ErrorOpeningTemplate"), template.Path));
                return;
            }

            // The focused template's path is handed to PowerPointHelpers.MakeDefault. The tree is
            // not rebuilt, so the Default flag shown elsewhere changes only on the next
            // UpdateTree.
            PowerPointHelpers.MakeDefault(template.Path);
        }

        private void DeleteTemplate_ItemClick(object sender, ItemClickEventArgs e)
        {
            TreeListNode node = TemplatesTree.FocusedNode;
            Template template = node.Tag as Template;

            // Button2 makes No the default answer.
            var result = UiHelpers.AskQuestion(string.Format(resources.GetString("DeleteTemplate_Confirm"), template.Name), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2);
            if (result == DialogResult.Yes)
            {
                // Deleting the only row under its parent for a User template removes the whole
                // style through DeleteStyle. Focus then moves to the first root row, if any
                // remain.
                if (template.User && node.ParentNode.Nodes.Count == 1)
                {
                    DeleteStyle(template.Style, node.ParentNode);
                    if (TemplatesTree.Nodes.Count > 0)
                    {
                        TemplatesTree.FocusedNode = TemplatesTree.Nodes[0];
                    }
                }
                else
                {
                    // Otherwise the file is deleted first. The XML element is looked up by id;
                    // when it is found, it is removed, focus moves to the parent row, and the row
                    // is deleted. When it is not found, an error is shown and the row stays.
                    DeleteTemplate(template.Path);

                    XmlElement templateElement = (XmlElement)xmlTemplates.SelectSingleNode(
                        string.Format(@"//template[@id='{0}']", template.Id));
                    if (templateElement != null)
                    {
                        templateElement.ParentNode.RemoveChild(templateElement);

                        TemplatesTree.FocusedNode = node.ParentNode;
                        TemplatesTree.DeleteNode(node);
                    }
                    else
                    {
                        UiHelpers.ShowError(string.Format(resources.GetString("Delete_Error"), template.Name));
                    }
                }

                // The document is saved after every confirmed delete, including the branch that
                // reported an error.
                xmlTemplates.Save(Core.Paths.User + "Templates.xml");
            }
        }

        /// <summary>
        /// Closes every open presentation whose FullName equals the path exactly, then deletes the
        /// file. The loop runs backwards because closing removes the item from the collection.
        /// Errors while closing or deleting are logged, not shown, and a missing file does nothing.
        /// </summary>
        private void DeleteTemplate(string path)
        {
            if (File.Exists(path))
            {
                Presentations presentations = PowerPointHelpers.PptApp.Presentations;
                for (int i = presentations.Count; i > 0; i--)
                {
                    PptPresentation presentation = null;
                    try
                    {
                        presentation = presentations[i];
                        if (presentation.FullName.Equals(path)) presentation.Close();
                    }
                    catch (System.Runtime.InteropServices.COMException cex)
                    {
                        UiHelpers.LogError(cex);
                    }
                    finally
                    {
                        if (presentation != null) Marshal.ReleaseComObject(presentation);
                    }
                }

                Marshal.ReleaseComObject(presentations);

                try
                {
                    File.Delete(path);
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
            }
        }

        private void RenameTemplate_ItemClick(object sender, ItemClickEventArgs e)
        {
            TreeListNode node = TemplatesTree.FocusedNode;
            Template template = node.Tag as Template;
            using (GetTemplateName f = new GetTemplateName(template.Name, template.Description))
            {
                if(((Form)f).ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Name and description are trimmed before they are stored on the model and in
                    // the XML.
                    template.Name = f.NameEdit.Text.Trim();
                    template.Description = f.DescriptionEdit.Text.Trim();

                    string xpath;
                    // Templates with an id are found by id. Otherwise the element is found by
                    // position under its style: a row at sibling index 2 maps to template[3],
                    // because XPath positions start at 1. This assumes tree order matches element
                    // order.
                    if (!string.IsNullOrWhiteSpace(template.Id)) {
                        xpath = string.Format(@"//template[@id='{0}']", template.Id);
                    } else {
                        xpath = string.Format(@"//style[@id='{0}']/template[{1}]", template.Style.Id, node.ParentNode.Nodes.IndexOf(node) + 1);
                    }
                    XmlElement templateElement = (XmlElement)xmlTemplates.SelectSingleNode(xpath);
                    XmlHelpers.SetAttributeInCurrentCulture(templateElement, "name", template.Name);
                    XmlHelpers.SetAttributeInCurrentCulture(templateElement, "description", template.Description);
                    xmlTemplates.Save(Core.Paths.User + "Templates.xml");

                    // UpdateNode writes the new name into the row and refreshes the description
                    // panel.
                    UpdateNode(node);
                }
            }
        }

        private void EditTemplate_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Opens the template file itself (not an untitled copy) so it can be edited, and
            // closes the form on success.
            if (OpenOrApplyTemplate(TemplatesTree.FocusedNode, false, false))
            {
                Close();
            }
        }

        private void ExportStyle_ItemClick(object sender, ItemClickEventArgs e)
        {
            // For QCW styles, a zip is built by hand from an XML manifest plus the template files.
            // Any other style is zipped from its folder, with entry paths taken relative to the
            // folder's parent. Success and failure are both reported with the chosen file name.
            Style style = GetStyle();
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.DefaultExt = "rendavo";
                saveFileDialog.Filter = resources.GetString("ExportStyle_Filter") + " (*.rendavo)|*.rendavo";
                saveFileDialog.CheckPathExists = true;
                saveFileDialog.Title = resources.GetString("ExportStyle_Title");
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        if (style.QCW)
                        {
                            SafeXmlDocument exportFile = new SafeXmlDocument();
                            XmlElement root = exportFile.CreateElement("rendavo");
                            exportFile.AppendChild(root);

                            XmlElement styles = exportFile.CreateElement("styles");
                            root.AppendChild(styles);

                            XmlElement templates = exportFile.CreateElement("templates");
                            root.AppendChild(templates);

                            // A deep import brings the style element and any template elements
                            // nested inside it.
                            XmlElement styleElement = exportFile.ImportNode(style.XmlElement, true) as XmlElement;
                            styles.AppendChild(styleElement);

                            foreach (Template template in style.Templates)
                            {
                                // Templates defined outside the style element carry a styleId
                                // attribute. Only those are copied into the separate templates
                                // section, so nested ones are not written twice.
                                if (!string.IsNullOrWhiteSpace(template.XmlElement.GetAttribute("styleId")))
                                {
                                    templates.AppendChild(exportFile.ImportNode(template.XmlElement, true));
                                }
                            }

                            // ZipArchiveMode.Create writes a new archive. The manifest goes in as
                            // the "Style.xml" entry, UTF-8 encoded and indented.
                            using (ZipArchive archive = ZipFile.Open(saveFileDialog.FileName, ZipArchiveMode.Create))
                            {
                                using (var stream = archive.CreateEntry("Style.xml", CompressionLevel.Optimal).Open())
                                {
                                    byte[] buffer = Encoding.UTF8.GetBytes(exportFile.OuterXmlIndented());
                                    stream.Write(buffer, 0, buffer.Length);
                                }

                                foreach (Template template in style.Templates)
                                {
                                    // Template files are stored flat, each under its bare file
                                    // name, without compression.
                                    archive.CreateEntryFromFileLongPath(template.Path, Path.GetFileName(template.Path), CompressionLevel.NoCompression);
                                }
                            }
                        }
                        else
                        {
                            DirectoryInfo dir = new DirectoryInfo(style.Path);
                            Zipper.Zip(saveFileDialog.FileName, style.Path, dir.Parent.FullName);
                        }
                        UiHelpers.ShowInformation(string.Format(resources.GetString("ExportStyle_Success"), saveFileDialog.FileName));
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                        UiHelpers.ShowError(string.Format(resources.GetString("ExportStyle_Error"), saveFileDialog.FileName));
                    }
                }
            }
        }

        private void EditQCW_ItemClick(object sender, ItemClickEventArgs e)
        {
            Style style = TemplatesTree.FocusedNode.Tag as Style;
            // The style element is found by id, and its first template child's "file" attribute
            // gives the file name in the Templates folder.
            XmlElement styleElement = (XmlElement)xmlTemplates.SelectSingleNode("/rendavo/styles/style[@id='" + style.Id + "']");
            XmlElement templateElement = (XmlElement)styleElement.SelectSingleNode("./template");
            string path = Core.Paths.Templates + templateElement.GetAttribute("file");
            if(!File.Exists(path))
            {
                UiHelpers.ShowWarning(resources.GetString("EditQCW_TemplateNotFound"));
                return;
            }
            try
            {
                // Opening with FileShare.None fails when another process has the file open, so a
                // locked file gets a warning instead of being handed on. The empty block only
                // tests the open and releases the handle at once.
                using (new FileInfo(path).Open(System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None))
                {

                }
            }
            catch
            {
                UiHelpers.ShowWarning(resources.GetString("EditQCW_TemplateOpen"));
                return;
            }
            // The style element is returned through QCWStyle, and the form closes.
            QCWStyle = styleElement;
            Close();
        }

        private void DeleteStyle_ItemClick(object sender, ItemClickEventArgs e)
        {
            TreeListNode node = TemplatesTree.FocusedNode;
            Style style = node.Tag as Style;
            // Asks for confirmation with No as the default. The document is saved only after a
            // confirmed deletion.
            var result = UiHelpers.AskQuestion(string.Format(resources.GetString("DeleteStyle_Confirm"), style.Name), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2);
            if (result == DialogResult.Yes)
            {
                DeleteStyle(style, node);
                xmlTemplates.Save(Core.Paths.User + "Templates.xml");
            }
        }

        /// <summary>
        /// Removes a style's XML, its template files, its tree row, its StyleManager entry and its
        /// Styles/&lt;id&gt; folder under the user path. If the style element is missing, it only
        /// shows an error and changes nothing.
        /// </summary>
        private void DeleteStyle(Style style, TreeListNode node)
        {
            XmlElement styleElement = (XmlElement)xmlTemplates.SelectSingleNode(
                string.Format(@"/rendavo/styles/style[@id='{0}']", style.Id));
            if (styleElement != null)
            {
                // The union covers both templates nested in the style and user templates that
                // point to it through styleId. ToList takes a snapshot, so removing elements does
                // not disturb the enumeration.
                foreach (XmlElement templateElement in xmlTemplates.SelectNodes(string.Format(@"/rendavo/styles/style[@id='{0}']/template|/rendavo/templates/template[@styleId='{0}']", style.Id)).Cast<XmlElement>().ToList())
                {
                    var file = templateElement.GetAttribute("file");
                    // Nested templates name their file in a "file" attribute. User-added ones have
                    // only an id, so the name is rebuilt as <id>.pptx, the way
                    // AddTemplateItem_ItemClick saved it.
                    if (string.IsNullOrEmpty(file)) file = templateElement.GetAttribute("id") + ".pptx";
                    string path = Core.Paths.Templates + file;
                    DeleteTemplate(path);
                    templateElement.ParentNode.RemoveChild(templateElement);
                }
                styleElement.ParentNode.RemoveChild(styleElement);

                TemplatesTree.DeleteNode(node);
                StyleManager.Styles.Remove(style.Id);

                // A failure while deleting the folder is logged only. The XML and tree changes
                // above are already done.
                var styleFolder = Path.Combine(Core.Paths.User, "Styles", style.Id);
                try
                {
                    if (Directory.Exists(styleFolder))
                    {
                        Directory.Delete(styleFolder, true, true);
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError($"Could not delete style folder '{styleFolder}'.");
                    UiHelpers.LogError(ex);
                }
            }
            else
            {
                UiHelpers.ShowError(string.Format(resources.GetString("Delete_Error"), style.Name));
            }
        }

        private void RenameStyle_ItemClick(object sender, ItemClickEventArgs e)
        {
            TreeListNode node = TemplatesTree.FocusedNode;
            Style style = node.Tag as Style;
            using (GetTemplateName f = new GetTemplateName(style.Name, style.Description))
            {
                if (((Form)f).ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Trimmed like template renames. The model, the style element's attributes and
                    // the saved file are all updated before the row is refreshed.
                    style.Name = f.NameEdit.Text.Trim();
                    style.Description = f.DescriptionEdit.Text.Trim();

                    XmlElement styleElement = (XmlElement)xmlTemplates.SelectSingleNode(
                        string.Format(@"/rendavo/styles/style[@id='{0}']", style.Id));
                    XmlHelpers.SetAttributeInCurrentCulture(styleElement, "name", style.Name);
                    XmlHelpers.SetAttributeInCurrentCulture(styleElement, "description", style.Description);
                    xmlTemplates.Save(Core.Paths.User + "Templates.xml");

                    UpdateNode(node);
                }
            }
        }

        private void TemplatesTree_MouseDown(object sender, MouseEventArgs e)
        {
            // Stored for TemplatesTree_Click, which fires after MouseDown.
            mouseButton = e.Button;
        }

        private void SelectTemplateForm_Shown(object sender, EventArgs e)
        {
            // The designer starts the form with Opacity 0. This handler grows the form to fit the
            // tree, positions it, and only then makes it visible, so the resize and move are never
            // seen.
            var rects = TemplatesTree.ViewInfo.ViewRects;
            var rows = TemplatesTree.ViewInfo.RowsInfo;

            // The gap between the tree's height and its client rectangle is used below as extra
            // height and, later, as extra width.
            int columnHeaderHeight = TemplatesTree.Height - rects.Client.Height;
            int filterHeight = rects.AutoFilterRow.Height + rects.TopRowSeparator.Height;

            // Adjust height
            int needHeight = 0;
            if (rows.Count > 0)
            {
                // Needed height is the node count times the first row's height, plus that gap and
                // the filter row. For example, 12 nodes at 20 pixels need 240 plus overhead; with
                // a 321-pixel tree, nothing changes.
                needHeight = TemplatesTree.AllNodesCount * rows.Rows[0].Bounds.Height;
            }
            needHeight += columnHeaderHeight + filterHeight;
            if (needHeight > TemplatesTree.Height)
            {
                // The growth is capped so that the form fits the current screen's working area:
                // the space left after the form's non-tree height and a zoomed margin of 26 units.
                // The form grows by the difference and never shrinks here.
                int maxNeededHeight = PowerPointHelpers.GetCurrentScreen().WorkingArea.Height - (Height - TemplatesTree.Height) - UiHelpers.Zoom(5 * 5 + 1, Handle);
                if (needHeight > maxNeededHeight)
                {
                    needHeight = maxNeededHeight;
                }
                int diff = needHeight - TemplatesTree.Height;
                Height += diff;
            }

            // The name column is best-fitted while AutoWidth is still off. The needed width is the
            // two column widths plus the scroll square plus the gap.
            TemplatesTree.Columns[0].BestFit();

            // Adjust width
            int neededWitdth = TemplatesTree.Columns[0].Width + TemplatesTree.Columns[1].Width + TemplatesTree.ViewInfo.ViewRects.BeyondScrollSquare.Width + columnHeaderHeight;
            // The form is widened only when the tree is too narrow. The growth goes to the tree
            // through its anchors.
            if (neededWitdth > TemplatesTree.Width)
            {
                int diff = neededWitdth - TemplatesTree.Width;
                Width += diff;
            }

            // AutoWidth is turned on only after the sizes have been measured, so the columns then
            // stretch to the final tree width.
            TemplatesTree.OptionsView.AutoWidth = true;

            if (glueFormToTaskPane)
            {
                PowerPointHelpers.GlueFormToTaskPane(this);
            }
            else
            {
                PowerPointHelpers.CenterForm(this);
            }

            // The form is repainted at its final size and position before Opacity makes it
            // visible.
            Refresh();

            Opacity = 1;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only when called from Dispose(), not from a
            // finalizer. Base disposal then releases the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectTemplateForm));
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.Heading = new DevExpress.XtraEditors.LabelControl();
            this.Logo = new System.Windows.Forms.PictureBox();
            this.TemplatesTree = new DevExpress.XtraTreeList.TreeList();
            this.TemplateColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.OptionsColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.TemplateImages = new DevExpress.Utils.ImageCollection();
            this.ToolTipController = new DevExpress.Utils.ToolTipController();
            this.PreviewLabel = new DevExpress.XtraEditors.LabelControl();
            this.DescriptionLabel = new DevExpress.XtraEditors.LabelControl();
            this.TemplatesLabel = new DevExpress.XtraEditors.LabelControl();
            this.Actions = new DevExpress.XtraEditors.DropDownButton();
            this.BarManager = new DevExpress.XtraBars.BarManager();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.DetailsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.PreviewBorder = new System.Windows.Forms.Panel();
            this.Preview = new System.Windows.Forms.PictureBox();
            this.DescriptionText = new DevExpress.XtraEditors.LabelControl();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TemplatesTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TemplateImages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BarManager)).BeginInit();
            this.DetailsPanel.SuspendLayout();
            this.PreviewBorder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Preview)).BeginInit();
            this.SuspendLayout();
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.Controls.Add(this.OkButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(293, 405);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(257, 23);
            this.ButtonPanel.TabIndex = 14;
            // 
            // CloseButton
            // 
            this.CloseButton.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CloseButton.Appearance.Options.UseFont = true;
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(195, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(62, 23);
            this.CloseButton.TabIndex = 4;
            this.CloseButton.Text = "&Cancel";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OkButton.Appearance.Options.UseFont = true;
            this.OkButton.Location = new System.Drawing.Point(85, 0);
            this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(100, 23);
            this.OkButton.TabIndex = 3;
            this.OkButton.Text = "&Open";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // Heading
            // 
            this.Heading.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Heading.Appearance.Options.UseFont = true;
            this.Heading.Appearance.Options.UseTextOptions = true;
            this.Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.Heading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.Heading.Location = new System.Drawing.Point(51, 9);
            this.Heading.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(499, 32);
            this.Heading.TabIndex = 13;
            this.Heading.Text = "Please select a template:";
            this.Heading.UseMnemonic = false;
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
            // TemplatesTree
            // 
            this.TemplatesTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TemplatesTree.Appearance.FocusedCell.BackColor = System.Drawing.Color.LightGray;
            this.TemplatesTree.Appearance.FocusedCell.Options.UseBackColor = true;
            this.TemplatesTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.TemplateColumn,
            this.OptionsColumn});
            this.TemplatesTree.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TemplatesTree.Location = new System.Drawing.Point(51, 71);
            this.TemplatesTree.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.TemplatesTree.Name = "TemplatesTree";
            this.TemplatesTree.OptionsFilter.AllowAutoFilterConditionChange = DevExpress.Utils.DefaultBoolean.False;
            this.TemplatesTree.OptionsFilter.DefaultFilterEditorView = DevExpress.XtraEditors.FilterEditorViewMode.Visual;
            this.TemplatesTree.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.TemplatesTree.OptionsView.AutoWidth = false;
            this.TemplatesTree.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.None;
            this.TemplatesTree.OptionsView.ShowAutoFilterRow = true;
            this.TemplatesTree.OptionsView.ShowColumns = false;
            this.TemplatesTree.OptionsView.ShowFilterPanelMode = DevExpress.XtraTreeList.ShowFilterPanelMode.Never;
            this.TemplatesTree.OptionsView.ShowHorzLines = false;
            this.TemplatesTree.OptionsView.ShowIndicator = false;
            this.TemplatesTree.OptionsView.ShowVertLines = false;
            this.TemplatesTree.Size = new System.Drawing.Size(230, 321);
            this.TemplatesTree.StateImageList = this.TemplateImages;
            this.TemplatesTree.TabIndex = 1;
            this.TemplatesTree.ToolTipController = this.ToolTipController;
            this.TemplatesTree.FilterNode += new DevExpress.XtraTreeList.FilterNodeEventHandler(this.TemplatesTree_FilterNode);
            this.TemplatesTree.GetNodeDisplayValue += new DevExpress.XtraTreeList.GetNodeDisplayValueEventHandler(this.TemplatesTree_GetNodeDisplayValue);
            this.TemplatesTree.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.TemplatesTree_NodeCellStyle);
            this.TemplatesTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.TemplatesTree_FocusedNodeChanged);
            this.TemplatesTree.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.TemplatesTree_CustomDrawNodeCell);
            this.TemplatesTree.Click += new System.EventHandler(this.TemplatesTree_Click);
            this.TemplatesTree.DoubleClick += new System.EventHandler(this.TemplatesTree_DoubleClick);
            this.TemplatesTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TemplatesTree_MouseDown);
            // 
            // TemplateColumn
            // 
            this.TemplateColumn.FieldName = "Template";
            this.TemplateColumn.MinWidth = 52;
            this.TemplateColumn.Name = "TemplateColumn";
            this.TemplateColumn.OptionsColumn.AllowEdit = false;
            this.TemplateColumn.OptionsColumn.AllowFocus = false;
            this.TemplateColumn.OptionsColumn.AllowMove = false;
            this.TemplateColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.TemplateColumn.OptionsColumn.AllowSort = false;
            this.TemplateColumn.OptionsColumn.ShowInCustomizationForm = false;
            this.TemplateColumn.OptionsFilter.AutoFilterCondition = DevExpress.XtraTreeList.Columns.AutoFilterCondition.Contains;
            this.TemplateColumn.Visible = true;
            this.TemplateColumn.VisibleIndex = 0;
            this.TemplateColumn.Width = 191;
            // 
            // OptionsColumn
            // 
            this.OptionsColumn.AppearanceCell.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.OptionsColumn.AppearanceCell.Options.UseFont = true;
            this.OptionsColumn.MinWidth = 16;
            this.OptionsColumn.Name = "OptionsColumn";
            this.OptionsColumn.OptionsColumn.AllowEdit = false;
            this.OptionsColumn.OptionsColumn.AllowFocus = false;
            this.OptionsColumn.OptionsColumn.AllowMove = false;
            this.OptionsColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.OptionsColumn.OptionsColumn.AllowSize = false;
            this.OptionsColumn.OptionsColumn.AllowSort = false;
            this.OptionsColumn.OptionsColumn.FixedWidth = true;
            this.OptionsColumn.OptionsColumn.ReadOnly = true;
            this.OptionsColumn.OptionsFilter.AllowAutoFilter = false;
            this.OptionsColumn.OptionsFilter.AllowFilter = false;
            this.OptionsColumn.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowAlways;
            this.OptionsColumn.ToolTip = "Options";
            this.OptionsColumn.Visible = true;
            this.OptionsColumn.VisibleIndex = 1;
            this.OptionsColumn.Width = 16;
            // 
            // TemplateImages
            // 
            this.TemplateImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("TemplateImages.ImageStream")));
            // 
            // ToolTipController
            // 
            this.ToolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.ToolTipController_GetActiveObjectInfo);
            // 
            // PreviewLabel
            // 
            this.PreviewLabel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.PreviewLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PreviewLabel.Appearance.Options.UseBackColor = true;
            this.PreviewLabel.Appearance.Options.UseFont = true;
            this.PreviewLabel.Appearance.Options.UseTextOptions = true;
            this.PreviewLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.PreviewLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.PreviewLabel.Location = new System.Drawing.Point(0, 0);
            this.PreviewLabel.Margin = new System.Windows.Forms.Padding(0);
            this.PreviewLabel.Name = "PreviewLabel";
            this.PreviewLabel.Size = new System.Drawing.Size(258, 17);
            this.PreviewLabel.TabIndex = 64;
            this.PreviewLabel.Text = "Preview";
            this.PreviewLabel.UseMnemonic = false;
            // 
            // DescriptionLabel
            // 
            this.DescriptionLabel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.DescriptionLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DescriptionLabel.Appearance.Options.UseBackColor = true;
            this.DescriptionLabel.Appearance.Options.UseFont = true;
            this.DescriptionLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.DescriptionLabel.Location = new System.Drawing.Point(0, 169);
            this.DescriptionLabel.Margin = new System.Windows.Forms.Padding(0);
            this.DescriptionLabel.Name = "DescriptionLabel";
            this.DescriptionLabel.Size = new System.Drawing.Size(258, 17);
            this.DescriptionLabel.TabIndex = 65;
            this.DescriptionLabel.Text = "Description";
            this.DescriptionLabel.UseMnemonic = false;
            // 
            // TemplatesLabel
            // 
            this.TemplatesLabel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.TemplatesLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TemplatesLabel.Appearance.Options.UseBackColor = true;
            this.TemplatesLabel.Appearance.Options.UseFont = true;
            this.TemplatesLabel.Location = new System.Drawing.Point(51, 54);
            this.TemplatesLabel.Name = "TemplatesLabel";
            this.TemplatesLabel.Size = new System.Drawing.Size(53, 13);
            this.TemplatesLabel.TabIndex = 68;
            this.TemplatesLabel.Text = "Templates";
            this.TemplatesLabel.UseMnemonic = false;
            // 
            // Actions
            // 
            this.Actions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Actions.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Actions.Appearance.Options.UseFont = true;
            this.Actions.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Hide;
            this.Actions.Location = new System.Drawing.Point(51, 398);
            this.Actions.Name = "Actions";
            this.Actions.Size = new System.Drawing.Size(80, 20);
            this.Actions.TabIndex = 2;
            this.Actions.Text = "Actions";
            this.Actions.Visible = false;
            // 
            // BarManager
            // 
            this.BarManager.DockControls.Add(this.barDockControlTop);
            this.BarManager.DockControls.Add(this.barDockControlBottom);
            this.BarManager.DockControls.Add(this.barDockControlLeft);
            this.BarManager.DockControls.Add(this.barDockControlRight);
            this.BarManager.Form = this;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.BarManager;
            this.barDockControlTop.Size = new System.Drawing.Size(563, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 441);
            this.barDockControlBottom.Manager = this.BarManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(563, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.BarManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 441);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(563, 0);
            this.barDockControlRight.Manager = this.BarManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 441);
            // 
            // DetailsPanel
            // 
            this.DetailsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DetailsPanel.Controls.Add(this.PreviewLabel);
            this.DetailsPanel.Controls.Add(this.PreviewBorder);
            this.DetailsPanel.Controls.Add(this.DescriptionLabel);
            this.DetailsPanel.Controls.Add(this.DescriptionText);
            this.DetailsPanel.Location = new System.Drawing.Point(293, 54);
            this.DetailsPanel.Name = "DetailsPanel";
            this.DetailsPanel.Size = new System.Drawing.Size(260, 338);
            this.DetailsPanel.TabIndex = 74;
            // 
            // PreviewBorder
            // 
            this.PreviewBorder.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(213)))), ((int)(((byte)(213)))), ((int)(((byte)(213)))));
            this.PreviewBorder.Controls.Add(this.Preview);
            this.PreviewBorder.Location = new System.Drawing.Point(0, 17);
            this.PreviewBorder.Margin = new System.Windows.Forms.Padding(0, 0, 0, 6);
            this.PreviewBorder.Name = "PreviewBorder";
            this.PreviewBorder.Size = new System.Drawing.Size(258, 146);
            this.PreviewBorder.TabIndex = 67;
            // 
            // Preview
            // 
            this.Preview.Location = new System.Drawing.Point(1, 1);
            this.Preview.Name = "Preview";
            this.Preview.Size = new System.Drawing.Size(256, 144);
            this.Preview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Preview.TabIndex = 0;
            this.Preview.TabStop = false;
            // 
            // DescriptionText
            // 
            this.DescriptionText.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.DescriptionText.Location = new System.Drawing.Point(0, 186);
            this.DescriptionText.Margin = new System.Windows.Forms.Padding(0);
            this.DescriptionText.Name = "DescriptionText";
            this.DescriptionText.Size = new System.Drawing.Size(258, 13);
            this.DescriptionText.TabIndex = 66;
            this.DescriptionText.Text = "Description";
            // 
            // SelectTemplateForm
            // 
            this.AcceptButton = this.OkButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(563, 441);
            this.Controls.Add(this.DetailsPanel);
            this.Controls.Add(this.Actions);
            this.Controls.Add(this.TemplatesLabel);
            this.Controls.Add(this.TemplatesTree);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.Heading);
            this.Controls.Add(this.Logo);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.Name = "SelectTemplateForm";
            this.Opacity = 0D;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "New Presentation";
            this.Shown += new System.EventHandler(this.SelectTemplateForm_Shown);
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TemplatesTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TemplateImages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BarManager)).EndInit();
            this.DetailsPanel.ResumeLayout(false);
            this.PreviewBorder.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Preview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
