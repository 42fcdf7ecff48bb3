/*
 * Builds a drop-down menu from the current style's MasterWizard.xml and applies the chosen item to
 * the active PowerPoint presentation's slide masters, title masters, custom layouts and slides.
 * Menus are walked recursively, and each clickable item keeps its XmlElement in Tag, so InsertItem
 * can read both the item's attributes and the settings of its parent menu. InsertItem opens a
 * .pptx template or takes an image path. For each target Shapes collection it calls Cleanup to
 * delete earlier insertions, InsertFromTemplate to paste new content at the z-order that was
 * freed, and SearchAndReplace to rewrite text with regular expressions. GetSuffix gives each
 * layout a suffix ("", "Title" or an index), and that suffix selects attribute variants such as
 * slideNo, crop, replace and searchPattern. Inserted shapes are tagged with the item id so later
 * runs can find and replace them, and COM objects are released explicitly with
 * Marshal.ReleaseComObject.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using telteZo.Controls;
using telteZo.Forms;
using telteZo.Helpers;
using telteZo.Styles;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using telteZo.Modules.ElementWizard;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Control = System.Windows.Forms.Control;
using Image = System.Drawing.Image;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
// ReSharper disable RedundantStringFormatCall

namespace telteZo.Modules.MasterWizard
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    using Design = Microsoft.Office.Interop.PowerPoint.Design;
    using Designs = Microsoft.Office.Interop.PowerPoint.Designs;
    public class MasterWizard : Module
    {
        /// <summary>
        /// Name of the shape tag that AddMasterWizardTag writes on inserted shapes, with the item
        /// id as its value. Cleanup compares this tag with the id to find shapes that an earlier
        /// run of the same item inserted.
        /// </summary>
        private const string EE4P_MASTERWIZARD = "RENDAVO_MASTERWIZARD";
        /// <summary>
        /// Full paths of the template files referenced by the menu currently built, without
        /// duplicates. The list is recreated on every CreateMasterWizardMenu call, and menu_Click
        /// opens the files it holds.
        /// </summary>
        private List<string> templates;

        #region Module Overrides ==========================================================================================

        /// <summary>
        /// Name of the XML file, looked up in the current style, that defines the menus, items and
        /// their insertion settings.
        /// </summary>
        public static string MasterWizardXml
        {
            get { return "MasterWizard.xml"; }
        }

        /// <summary>
        /// The result ends with a directory separator, so GetTemplatePath can append a file name by
        /// plain concatenation. When styleIndependent is true the folder sits under the
        /// customization path instead of the style's own path.
        /// </summary>
        public static string MasterWizardPath(Style style, bool styleIndependent = false)
        {
            return Path.Combine(styleIndependent ? Paths.Customization : style.Path, "MasterWizard" + Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Reports that focus is never reset after any of this module's commands.
        /// </summary>
        public override void ResetFocus(string id, ref bool reset)
        {
            reset = false;
        }

        /// <summary>
        /// Dispatches commands by id; ids not listed here do nothing.
        /// </summary>
        public override void Execute(string id, object sender, string tag)
        {
            switch (id)
            {
                case "ShowMasterWizard":
                    ShowMasterWizard(sender);
                    break;

                case "Toggle":
                    Toggle(tag);
                    break;

                case "ToggleByTagOrName":
	                // The tag is split on '¶'. The first token is the icon name that GetImage
	                // uses, the second is a tag name, and the optional third is a shape name. For
	                // example, "icon¶Logo" gives tag1 "Logo" and tag2 null. A tag without a
	                // separator does nothing.
	                if (!string.IsNullOrWhiteSpace(tag))
	                {
		                var toks = tag.Split('¶');
		                if (toks.Length > 1)
		                {
			                var tag1 = toks[1];
			                var tag2 = toks.Length > 2 ? toks[2] : null;
		                    // A null presentation means the active one is used, and the default
		                    // mixed state makes the first matching shape decide whether everything
		                    // is shown or hidden.
		                    ToggleByTagOrName(tag1, tag2, null);
		                }
	                }
                    break;
            }
        }

        private void ShowMasterWizard(object sender)
        {
            // Without an active window nothing is built or shown.
            if (!PowerPointHelpers.HasActiveWindow(true, true)) return;

            // From a task-pane drop button, the button's own menu is reused and emptied first.
            // From anywhere else, a fresh context menu is created with the task-pane renderer.
            var dropButton = sender as TaskPaneDropButton;
            ToolStripDropDown dropdown;
            if (dropButton == null)
            {
                dropdown = new ContextMenuStrip();
                dropdown.Renderer = new TaskPaneToolStripRenderer();
            }
            else
            {
                dropdown = dropButton.DropMenu;
                dropdown.Items.Clear();
            }

            // The menu is filled before it is shown, so the drop-down opens with its final size.
            CreateMasterWizardMenu(dropdown, dropButton);
            if (dropButton != null)
            {
                dropButton.ShowDropdown();
            }
            else
            {
                // Opens 16 pixels, scaled by the UI zoom, right of and below the pointer.
                dropdown.Show(Cursor.Position.X + UiHelpers.Zoom(16), Cursor.Position.Y + UiHelpers.Zoom(16));
            }
        }

        private void CreateMasterWizardMenu(ToolStripDropDown dropdown, TaskPaneDropButton dropButton)
        {
            // Reset before the XML walk, so the edit entry only opens templates from the menu
            // being built now.
            templates = new List<string>();
            var masterWizardXml = FileHelpers.LoadXmlDocumentInCurrentStyle(MasterWizardXml);

            // When the XML cannot be loaded, a single entry with no click handler tells the user
            // there is no content.
            if (masterWizardXml == null)
            {
                var noItem = new ToolStripMenuItem();
                noItem.Text = ResourceManager.GetString("MasterWizard_NoContent");
                dropdown.Items.Add(noItem);
                return;
            }

            IterateMasterWizardMenu(masterWizardXml.DocumentElement, dropdown, dropButton);

            // The edit-templates entry needs three things: at least one item that references a
            // file, the masterWizardShowEditTemplate setting (off by default), and a writable
            // customization folder.
            if (templates.Count > 0 && Core.Settings.Read("masterWizardShowEditTemplate", false) && Paths.IsCustomizationWritable)
            {
                var separator = new ToolStripSeparator();
                dropdown.Items.Add(separator);

                var editTemplatesItem = new ToolStripMenuItem();
                editTemplatesItem.Text = ResourceManager.GetString("MasterWizard_EditTemplate");
                editTemplatesItem.Image = ResourceManager.GetObject("EditTemplate_Image") as Image;
                editTemplatesItem.Click += menu_Click;
                dropdown.Items.Add(editTemplatesItem);
            }
        }

        /// <summary>
        /// Opens each collected template in its own window for editing, showing an information
        /// message first. A file that is missing is logged and reported. A failure while opening is
        /// only logged and reported when PowerPointHelpers.IsVBAOff(false) returns false.
        /// </summary>
        private void menu_Click(object sender, EventArgs e)
        {
            UiHelpers.ShowInformation(ResourceManager.GetString("EditTemplate_Info"), FormLocation.NearCursor, false);
            var presentations = PowerPointHelpers.PptApp.Presentations;
            foreach (var template in templates)
            {
                if (File.Exists(template))
                {
                    try
                    {
                        // Arguments are ReadOnly false, Untitled false and WithWindow true, so the
                        // user edits the template file itself.
                        presentations.Open(template, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoTrue);
                    }
                    catch (Exception ex)
                    {
                        if (!PowerPointHelpers.IsVBAOff(false))
                        {
                            UiHelpers.LogError(ex);
                            UiHelpers.ShowError(string.Format("EditTemplate_NotFound", template), FormLocation.NearCursor);
                        }
                    }
                }
                else
                {
                    UiHelpers.LogError(template + " not found");
                    UiHelpers.ShowError(string.Format("EditTemplate_NotFound", template), FormLocation.NearCursor);
                }
            }
            // Only the collection is released; the opened presentations stay open for the user.
            Marshal.ReleaseComObject(presentations);
        }

        /// <summary>
        /// Recursive walk of one menu level. Submenus are added before this level's items, so
        /// within one level every submenu appears above the plain items. A menu or item whose name
        /// is empty in the current culture is skipped, together with everything nested inside it.
        /// </summary>
        private void IterateMasterWizardMenu(XmlElement xElement, ToolStripDropDown dropdown, TaskPaneDropButton dropButton)
        {
            var xSubMenus = xElement.SelectNodes("menu");
            foreach (XmlElement xSubMenu in xSubMenus)
            {
                var menuName = XmlHelpers.GetAttributeInCurrentCulture(xSubMenu, "name");
                if (!string.IsNullOrEmpty(menuName))
                {
                    var menu = new ToolStripMenuItem();
                    menu.Text = menuName;
                    // Submenus open to the left when hosted by a drop button, and in the default
                    // direction otherwise.
                    menu.DropDownDirection = dropButton != null ? ToolStripDropDownDirection.Left : ToolStripDropDownDirection.Default;
                    ((ToolStripDropDownMenu)menu.DropDown).ShowImageMargin = false;
                    dropdown.Items.Add(menu);
                    IterateMasterWizardMenu(xSubMenu, menu.DropDown, dropButton);
                }
            }
            var xItems = xElement.SelectNodes("menuitem");
            foreach (XmlElement xItem in xItems)
            {
                var itemName = XmlHelpers.GetAttributeInCurrentCulture(xItem, "name");
                if (!string.IsNullOrEmpty(itemName))
                {
                    // beginGroup="true" puts a separator directly above this item.
                    if (FileHelpers.ParseBool(xItem.GetAttribute("beginGroup"), false))
                    {
                        dropdown.Items.Add(new ToolStripSeparator());
                    }

                    var item = new ToolStripMenuItem();
                    item.Text = itemName;
                    // The XML element travels with the menu item, so menuitem_Click can reach the
                    // item attributes and, through ParentNode, the menu settings.
                    item.Tag = xItem;
                    item.Click += menuitem_Click;
                    dropdown.Items.Add(item);

                    // Only items with a file attribute feed the edit-templates list. The path is
                    // resolved as a master-wizard path even when the menu's source is
                    // ElementWizard.
                    if (xItem.HasAttribute("file"))
                    {
                        var template = GetTemplatePath(xItem);
                        if (!templates.Contains(template)) templates.Add(template);
                    }
                }
            }
        }

        /// <summary>
        /// Cycles through all menuitems in the XML that share the given id, inserting the next one
        /// on each call. The position is remembered per id in a tag on the active presentation.
        /// Example: with three matches and no stored tag, index is 0 and nextIndex is 1, so the
        /// first call inserts the second match, then the third, then the first.
        /// </summary>
        public static void Toggle(string id)
        {
            if (!PowerPointHelpers.HasActivePresentation(true, true))
            {
                return;
            }

            var xDoc = FileHelpers.LoadXmlDocumentInCurrentStyle(MasterWizardXml);
            if (xDoc == null) return;

            // The // path matches items at any depth, in document order, which is the order the
            // cycle follows.
            var xMenuItems = xDoc.SelectNodes("//menuitem[@id='" + id + "']");
            var count = xMenuItems.Count;
            if (count == 0)
            {
                UiHelpers.ShowInformation(Resources.Modules.MasterWizard.MasterWizard.ItemNotAvailable_Info, FormLocation.NearCursor, false);
                return;
            }

            Presentation actPres = null;
            Tags tags = null;

            try
            {
                actPres = PowerPointHelpers.PptApp.ActivePresentation;
                tags = actPres.Tags;

                int index;
                // A missing or non-numeric tag leaves index at 0, because TryParse sets its out
                // value to 0 when it fails.
                int.TryParse(tags["RENDAVO_MASTERWIZARD_" + id], out index);

                // The modulo keeps the index valid even if the number of matching items in the XML
                // has shrunk since the tag was written.
                var nextIndex = (index + 1) % count;
                tags.Add("RENDAVO_MASTERWIZARD_" + id, nextIndex.ToString());

	            // Wrapped in PreserveClipboard because InsertFromTemplate copies template shapes
	            // through the clipboard.
	            ClipboardHelpers.PreserveClipboard(() => InsertItem(xMenuItems[nextIndex] as XmlElement));
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (tags != null) Marshal.ReleaseComObject(tags);
                if (actPres != null) Marshal.ReleaseComObject(actPres);
            }
        }

        /// <summary>
        /// Click handler for every built menu item; the XmlElement stored in Tag drives the
        /// insertion.
        /// </summary>
        private void menuitem_Click(object sender, EventArgs e)
        {
            var item = (ToolStripMenuItem)sender;
	        // Same clipboard protection as in Toggle, because inserting from a .pptx template
	        // copies and pastes.
	        ClipboardHelpers.PreserveClipboard(() => InsertItem(item.Tag as XmlElement));
        }

        /// <summary>
        /// Applies one menu item to the active presentation. It removes earlier insertions, inserts
        /// new content on masters, layouts or slides, and runs search and replace, all controlled
        /// by the item and its parent menu. A null element returns without doing anything.
        /// </summary>
        public static void InsertItem(XmlElement xMenuItem)
        {
            if (xMenuItem == null)
            {
                return;
            }

            // The parent element holds the menu-level settings (insertOnSlide, useLayouts,
            // patterns, scope) that apply to all of its items.
            var xMenu = (XmlElement)xMenuItem.ParentNode;

            if (!PowerPointHelpers.HasActivePresentation(true, true))
            {
                return;
            }

            Microsoft.Office.Interop.PowerPoint.Presentations presentations = null;
            Presentation actPres = null;
            Designs designs = null;
            Slides slides = null;
            object file = null;

            try
            {
                presentations = PowerPointHelpers.PptApp.Presentations;
                actPres = PowerPointHelpers.PptApp.ActivePresentation;

                // Content is loaded only when the item has both file and id. Otherwise file stays
                // null: InsertFromTemplate then returns at once and only search and replace can
                // change anything.
                if (xMenuItem.HasAttribute("file") && xMenuItem.HasAttribute("id"))
                {
                    var source = xMenu.GetAttribute("source");
                    // A menu with source="ElementWizard" resolves its files against the
                    // ElementWizard folders instead of the MasterWizard folders.
                    var elementWizard = source == "ElementWizard";
                    var template = GetTemplatePath(xMenuItem, elementWizard);
                    // The extension test ignores case because of ToLowerInvariant. A .pptx is
                    // opened without a window (WithWindow false) and closed unsaved in the finally
                    // block. Any other path is passed on as a string, which InsertFromTemplate
                    // handles as an image.
                    if (template.ToLowerInvariant().EndsWith(".pptx"))
                    {
                        file = presentations.Open(template, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
                    }
                    else
                    {
                        file = template;
                    }
                }

                var insertOnSlide = FileHelpers.ParseBool(xMenu.GetAttribute("insertOnSlide"), false);

                // customText asks the user for text, using the attribute's current value as the
                // default. The answer is written back into the XML element, so it replaces the
                // text of pasted shapes and becomes the default next time for this loaded
                // document. Cancelling returns early, and the finally block still closes any
                // opened template.
                if (xMenuItem.HasAttribute("customText"))
                {
                    using (var textInputForm = new TextInput(
                        Resources.Modules.MasterWizard.MasterWizard.InsertFromTemplate_CustomText_Prompt,
                        Resources.Modules.MasterWizard.MasterWizard.InsertFromTemplate_CustomText_Caption,
                        xMenuItem.GetAttribute("customText"), false))
                    {
                        UiHelpers.ShowFormNearCursor(textInputForm);
                        if (textInputForm.ShowDialog() == DialogResult.OK)
                        {
                            xMenuItem.SetAttribute("customText", textInputForm.Input);
                        }
                        else
                        {
                            return;
                        }
                    }
                }

                // useLayouts and useMaster together decide whether content goes onto the slide
                // master, the layouts, or both.
                var useLayouts = FileHelpers.ParseBool(xMenu.GetAttribute("useLayouts"), false);
                var useMaster = FileHelpers.ParseBool(xMenu.GetAttribute("useMaster"), false);
                var layoutPattern = xMenu.GetAttribute("layoutPattern");
                var layoutPatternTitle = xMenu.GetAttribute("layoutPatternTitle");
                // layoutPattern picks layouts that get suffix "", and layoutPatternTitle picks
                // layouts that get suffix "Title". An empty or whitespace value gives no regex.
                var layoutRegex = !string.IsNullOrWhiteSpace(layoutPattern) ? new Regex(layoutPattern) : null;
                var layoutTitleRegex = !string.IsNullOrWhiteSpace(layoutPatternTitle) ? new Regex(layoutPatternTitle) : null;

                // Indexed variants such as layoutPattern1 and layoutPattern2 map matching layouts
                // to suffix "1" or "2". The sorted dictionary lets GetSuffix pick the lowest index
                // when several patterns match.
                var attributes = XmlHelpers.GetIndexedAttributes(xMenu, "layoutPattern");
                var layoutRegexes = new SortedDictionary<int, Regex>();
                foreach (var attribute in attributes)
                {
                    if (!string.IsNullOrWhiteSpace(attribute.Value))
                    {
                        layoutRegexes.Add(attribute.Key, new Regex(attribute.Value));
                    }
                }

                // Search and replace is on if the menu has searchPattern, searchPatternTitle or
                // any searchPatternN attribute. SearchAndReplace still does nothing for a target
                // whose suffix has no matching searchPattern and replace pair.
                var searchAndReplace = xMenu.HasAttribute("searchPattern") || xMenu.HasAttribute("searchPatternTitle") || ((XmlAttributeCollection)xMenu.Attributes).OfType<XmlAttribute>().Any(a => Regex.IsMatch(a.Name, @"^searchPattern\d+$"));

                // A missing or unparsable scope means All, so every target kind is searched.
                var scope = FileHelpers.ParseEnum(xMenu.GetAttribute("searchAndReplaceScope"), SearchAndReplaceScope.All);

                // Passed by ref to every InsertFromTemplate call, so a template slide is copied to
                // the clipboard once and then pasted into many targets. Zero means nothing has
                // been copied yet.
                var lastSlideNo = 0;
                var placeholderTypes = PowerPointHelpers.ParsePlaceholderTypes(xMenu.GetAttribute("placeholderTypes"));
                // The master and layout pass runs when there is content to put on masters, or when
                // search and replace has no placeholder filter. With placeholderTypes set and no
                // file to insert on masters, masters and layouts are skipped and only slides are
                // searched.
                if ((file != null && !insertOnSlide) || (searchAndReplace && placeholderTypes.Count == 0))
                {
                    designs = actPres.Designs;
                    foreach (Design design in designs)
                    {
                        Master master = null;
                        Master titleMaster = null;
                        Shapes shapes = null;
                        Shapes titleShapes = null;
                        CustomLayouts customLayouts = null;

                        try
                        {
                            master = design.SlideMaster;
                            shapes = master.Shapes;
                            // The slide master is always searched with suffix "", which uses
                            // searchPattern and replace.
                            if (scope.HasFlag(SearchAndReplaceScope.SlideMaster))
                            {
                                SearchAndReplace(shapes, xMenu, xMenuItem, placeholderTypes, "");
                            }
                            // With useLayouts but not useMaster, the master only loses earlier
                            // insertions, and new content goes onto the layouts. Otherwise content
                            // goes onto the master when useMaster is set or no layout pattern
                            // exists.
                            if (useLayouts && !useMaster)
                            {
                                Cleanup(shapes, xMenuItem);
                            }
                            else if (!insertOnSlide)
                            {
                                if (useMaster || (layoutRegex == null && layoutTitleRegex == null && layoutRegexes.Count == 0))
                                {
                                    InsertFromTemplate(file, actPres, shapes, xMenuItem, "", ref lastSlideNo);
                                }
                            }

                            // The title master has its own try block, so designs where reading it
                            // fails log the error and still continue to the custom layouts.
                            try
                            {
                                if (design.HasTitleMaster == MsoTriState.msoTrue)
                                {
                                    titleMaster = design.TitleMaster;
                                    titleShapes = titleMaster.Shapes;
                                    if (scope.HasFlag(SearchAndReplaceScope.TitleMaster))
                                    {
                                        SearchAndReplace(titleShapes, xMenu, xMenuItem, placeholderTypes, "Title");
                                    }
                                    // The title master gets content only when no layout pattern is
                                    // defined, and it reads the "Title" attribute variants such as
                                    // slideNoTitle.
                                    if (!insertOnSlide && layoutRegex == null && layoutTitleRegex == null && layoutRegexes.Count == 0)
                                    {
                                        InsertFromTemplate(file, actPres, titleShapes, xMenuItem, "Title", ref lastSlideNo);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
	                            UiHelpers.LogError(e);
                            }

                            customLayouts = master.CustomLayouts;
                            // Each custom layout is used late-bound, and its Shapes are cast back
                            // to the typed interface for the helper methods.
                            foreach (dynamic customLayout in customLayouts)
                            {
                                Shapes sps = null;
                                try
                                {
                                    sps = (Shapes)customLayout.Shapes;
                                    // A null suffix means this layout is not a target, so only its
                                    // earlier wizard insertions are removed.
                                    string suffix = GetSuffix(customLayout, layoutRegexes, layoutRegex, layoutTitleRegex, useLayouts);
                                    if (suffix != null)
                                    {
                                        if (!insertOnSlide)
                                        {
                                            InsertFromTemplate(file, actPres, sps, xMenuItem, suffix, ref lastSlideNo);
                                        }
                                        if (scope.HasFlag(SearchAndReplaceScope.CustomLayouts))
                                        {
                                            SearchAndReplace(sps, xMenu, xMenuItem, placeholderTypes, suffix);
                                        }
                                    }
                                    else
                                    {
                                        Cleanup(sps, xMenuItem);
                                    }
                                }
                                catch (Exception e)
                                {
	                                UiHelpers.LogError(e);
                                }
                                finally
                                {
                                    if (sps != null) Marshal.ReleaseComObject(sps);
                                    Marshal.ReleaseComObject(customLayout);
                                }
                            }
                        }
                        finally
                        {
							if (customLayouts != null) Marshal.ReleaseComObject(customLayouts);
							if (titleShapes != null) Marshal.ReleaseComObject(titleShapes);
							if (titleMaster != null) Marshal.ReleaseComObject(titleMaster);
							if (shapes != null) Marshal.ReleaseComObject(shapes);
							if (master != null) Marshal.ReleaseComObject(master);
							Marshal.ReleaseComObject(design);
                        }
                    }
                }

                // The slide pass runs for search and replace or for insertOnSlide. Each slide's
                // custom layout decides its suffix, so slides follow the same targeting rules as
                // their layouts.
                if (searchAndReplace || insertOnSlide)
                {
                    slides = actPres.Slides;
                    foreach (Slide slide in slides)
                    {
                        Shapes shapes = null;
                        object customLayout = null;
                        try
                        {
                            shapes = slide.Shapes;
                            customLayout = slide.CustomLayout;
                            var suffix = GetSuffix(customLayout, layoutRegexes, layoutRegex, layoutTitleRegex, useLayouts);
                            if (suffix != null)
                            {
                                if (insertOnSlide)
                                {
                                    // The final true marks a slide target, which makes Cleanup
                                    // ignore removePattern and removePatternName and remove only
                                    // shapes tagged with this item's id.
                                    InsertFromTemplate(file, actPres, shapes, xMenuItem, suffix, ref lastSlideNo, true);
                                }
                                if (scope.HasFlag(SearchAndReplaceScope.Slides))
                                {
                                    SearchAndReplace(shapes, xMenu, xMenuItem, placeholderTypes, suffix);
                                }
                            }
                            else
                            {
                                Cleanup(shapes, xMenuItem);
                            }
                        }
                        finally
                        {
                            if (customLayout != null) Marshal.ReleaseComObject(customLayout);
                            if (shapes != null) Marshal.ReleaseComObject(shapes);
                            Marshal.ReleaseComObject(slide);
                        }
                    }
                }

            }
            finally
            {
                // The screen is refreshed even after an error or cancel. An opened template is
                // marked as saved before Close, so the template's changes (tags and similar) are
                // discarded without a prompt.
                PowerPointHelpers.ForceScreenUpdate();
                switch (file as Presentation)
                {
                    case null:
                        if (slides != null) Marshal.ReleaseComObject(slides);
                        if (designs != null) Marshal.ReleaseComObject(designs);
                        if (actPres != null) Marshal.ReleaseComObject(actPres);
                        if (presentations != null) Marshal.ReleaseComObject(presentations);
                        break;
                    default:
                        var file2 = (Presentation)file;
                        file2.Saved = MsoTriState.msoTrue;
                        file2.Close();
                        Marshal.ReleaseComObject(file2);
                        if (slides != null) Marshal.ReleaseComObject(slides);
                        if (designs != null) Marshal.ReleaseComObject(designs);
                        if (actPres != null) Marshal.ReleaseComObject(actPres);
                        if (presentations != null) Marshal.ReleaseComObject(presentations);
                        break;
                }
            }
        }

        /// <summary>
        /// Maps a layout to an attribute suffix, or to null when it is not a target. With patterns,
        /// indexed patterns win first (lowest index), then layoutPattern gives "" and
        /// layoutPatternTitle gives "Title". Without patterns, a layout that hides master shapes
        /// gives "Title", and others give "" only when useLayouts is set. Example:
        /// layoutPattern2="Title" and layoutPattern5="Slide" on a layout named "Title Slide" return
        /// "2".
        /// </summary>
        private static string GetSuffix(object customLayout, SortedDictionary<int, Regex> layoutRegexes, Regex layoutRegex, Regex layoutTitleRegex, bool useLayouts)
        {
            string layoutName = "";
            // Starts at msoFalse, so an object that is neither Master nor CustomLayout has name ""
            // and counts as hiding master shapes when no pattern is set.
            MsoTriState displayMasterShapes = MsoTriState.msoFalse;
            switch (customLayout)
            {
                case Master m:
                    layoutName = m.Name;
                    break;
                case CustomLayout c:
                    layoutName = c.Name;
                    displayMasterShapes = c.DisplayMasterShapes;
                    break;
            }

            if (layoutRegexes.Count > 0 || layoutRegex != null || layoutTitleRegex != null)
            {
                if (layoutRegexes.Any(kvp => kvp.Value.IsMatch(layoutName)))
                {
                    return layoutRegexes.First(kvp => kvp.Value.IsMatch(layoutName)).Key.ToString();
                }
                else if (layoutRegex != null && layoutRegex.IsMatch(layoutName))
                {
                    return "";
                }
                else if (layoutTitleRegex != null && layoutTitleRegex.IsMatch(layoutName))
                {
                    return "Title";
                }
            }
            else
            {
                if (displayMasterShapes == MsoTriState.msoFalse)
                {
                    return "Title";
                }
                else if (useLayouts)
                {
                    return "";
                }
            }

            return null;
        }

        /// <summary>
        /// Places the template content into one Shapes collection. Earlier matching shapes are
        /// removed first, and the new content takes the lowest z-order position that was freed. A
        /// null file returns before any cleanup. A Presentation is copied and pasted from slide
        /// slideNo plus suffix, and a string path is added as a picture or set as the background.
        /// </summary>
        private static void InsertFromTemplate(object @file, Presentation actPres, Shapes shps, XmlElement xMenuitem, string suffix, ref int lastSlideNo, bool slide = false)
        {
            if (@file == null) return;

            // Cleanup returns int.MaxValue when nothing was removed. Only then does the menu's
            // zOrder attribute apply, and it also defaults to int.MaxValue, which leaves the new
            // content on top.
            var zOrder = Cleanup(shps, xMenuitem, slide);

            var replaceBackground = false;
            if (xMenuitem.ParentNode is XmlElement xMenu)
            {
                if (zOrder == int.MaxValue)
                {
                    zOrder = FileHelpers.ParseInt(xMenu.GetAttribute("zOrder"), int.MaxValue);
                }
                var forceReplace = FileHelpers.ParseBool(xMenu.GetAttribute("forceReplace"), false);
                replaceBackground = FileHelpers.ParseBool(xMenu.GetAttribute("replaceBackground"), false);
                // With forceReplace, content is only inserted where something was removed or where
                // zOrder is set explicitly. An untouched target is skipped.
                if (forceReplace && zOrder == int.MaxValue)
                {
                    return;
                }
            }

            // The suffix picks the variant, for example slideNoTitle for title layouts. A missing
            // or unparsable value gives 0, which matches no template slide, so nothing is pasted.
            int slideNo = FileHelpers.ParseInt(xMenuitem.GetAttribute("slideNo" + suffix), 0);
            var id = xMenuitem.GetAttribute("id");
            // Tag names to strip from copied shapes may be separated by commas, spaces, pipes or
            // semicolons. For example, "a, b|c" gives a, b and c.
            var deleteTags = xMenuitem.GetAttribute("deleteTags").Split(new[] { ',', ' ', '|', ';' }, StringSplitOptions.RemoveEmptyEntries);

            switch (@file)
            {
                case Presentation fileAsPresentation:
                    var slides = fileAsPresentation.Slides;
                    // Slide numbers are 1-based, so the valid range is 1 to the template's slide
                    // count.
                    if (slideNo > 0 && slideNo <= slides.Count)
                    {
                        var templateSlide = slides[slideNo];
                        var shapes = templateSlide.Shapes;
                        if (shapes.Count > 0)
                        {
                            // Template shapes are tagged and copied only when this slide is not
                            // the one already on the clipboard. Repeated targets then reuse the
                            // same copy, and the tags land on the template, which is closed
                            // unsaved.
                            if (slideNo != lastSlideNo)
                            {
                                IntelligentElements.IntelligentElements.UpdateIntelligentElements(actPres, shapes, true, false);
                                foreach (Shape shape in shapes)
                                {
                                    Tags tags = null;
                                    try
                                    {
                                        // Tagging before the copy means every pasted shape carries
                                        // the item id, which Cleanup later uses to find and remove
                                        // it.
                                        AddMasterWizardTag(shape, id);
                                        if (deleteTags.Length > 0)
                                        {
                                            tags = shape.Tags;
                                            foreach (var deleteTag in deleteTags)
                                            {
                                                tags.Delete(deleteTag);
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
	                                    UiHelpers.LogError(e);
                                    }
                                    finally
                                    {
                                        if (tags != null) Marshal.ReleaseComObject(tags);
                                        Marshal.ReleaseComObject(shape);
                                    }
                                }
                                var shapeRange = shapes.Range();
                                shapeRange.Copy();
                                // Waits until the copied shapes are on the clipboard before the
                                // paste below runs.
                                ClipboardHelpers.WaitForShapes();
                                Marshal.ReleaseComObject(shapeRange);
                                lastSlideNo = slideNo;
                            }
                            PowerPointHelpers.TryPaste(() =>
                            {
                                var pasted = shps.Paste();
                                // Only moves the pasted range when the target position is below
                                // the current top. With int.MaxValue the range stays where Paste
                                // put it. Example: a removed shape at position 3 in a collection
                                // of 8 after the paste moves the pasted range to 3.
                                if (zOrder < shps.Count)
                                {
                                    PowerPointHelpers.SetZOrderPosition(pasted, zOrder);
                                }
                                foreach (Shape pastedShape in pasted)
                                {
                                    // customText replaces the whole text of every pasted shape
                                    // that has a text frame.
                                    if (xMenuitem.HasAttribute("customText"))
                                    {
                                        if (pastedShape.HasTextFrame == MsoTriState.msoTrue)
                                        {
                                            var tf2 = pastedShape.TextFrame2;
                                            var tr2 = tf2.TextRange;
                                            tr2.Text = xMenuitem.GetAttribute("customText");
                                            Marshal.ReleaseComObject(tr2);
                                            Marshal.ReleaseComObject(tf2);
                                        }
                                    }
                                    if (pastedShape.Type == MsoShapeType.msoPicture)
                                    {
                                        // Pasted pictures are cropped only when crop plus suffix
                                        // exists, and fitting is off for this path.
                                        if (xMenuitem.HasAttribute("crop" + suffix))
                                        {
                                            var crop = xMenuitem.GetAttribute("crop" + suffix);
                                            PowerPointHelpers.CropImage(pastedShape, crop, false);
                                        }
                                    }
                                    Marshal.ReleaseComObject(pastedShape);
                                }
                                Marshal.ReleaseComObject(pasted);
                            });
                        }
                        Marshal.ReleaseComObject(shapes);
                        Marshal.ReleaseComObject(templateSlide);
                    }
                    Marshal.ReleaseComObject(slides);
                    break;

                case string fileAsString:
                    // A path that is not a supported image inserts nothing.
                    if (ElementWizard.ElementWizard.IsSupportedImage(fileAsString))
                    {
                        if (replaceBackground)
                        {
                            dynamic parent = null;
                            ShapeRange background = null;
                            Microsoft.Office.Interop.PowerPoint.FillFormat fill = null;
                            try
                            {
                                // The parent of the Shapes is the master, layout or slide, reached
                                // late-bound, and its background fill becomes the picture.
                                // Failures are logged and do not stop the run.
                                parent = shps.Parent;
                                background = parent.Background;
                                fill = background.Fill;
                                fill.UserPicture(fileAsString);
                            }
                            catch (Exception ex)
                            {
                                UiHelpers.LogError(ex);
                            }
                            finally
                            {
                                if (fill != null) Marshal.ReleaseComObject(fill);
                                if (background != null) Marshal.ReleaseComObject(background);
                                if (parent != null) Marshal.ReleaseComObject(parent);
                            }
                        }
                        else
                        {
                            // Inserted at the top-left in its original size (-1 width and height),
                            // embedded rather than linked, and tagged like pasted content so it
                            // can be replaced later.
                            Shape pic = shps.AddPicture(fileAsString, MsoTriState.msoFalse, MsoTriState.msoTrue, 0, 0, -1, -1);
                            AddMasterWizardTag(pic, id);
                            if (zOrder < shps.Count)
                            {
                                PowerPointHelpers.SetZOrderPosition(pic, zOrder);
                            }
                            var crop = xMenuitem.GetAttribute("crop" + suffix);
                            // Unlike pasted pictures, added pictures are fitted unless
                            // fit="false".
                            var fit = FileHelpers.ParseBool(xMenuitem.GetAttribute("fit"), true);
                            PowerPointHelpers.CropImage(pic, crop, fit);
                            Marshal.ReleaseComObject(pic);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes the item id into the shape tag named by EE4P_MASTERWIZARD. Errors are logged, not
        /// thrown, so one failing shape does not stop the calling loop.
        /// </summary>
        private static void AddMasterWizardTag(Shape shp, string id)
        {
            Tags tags = null;
            try
            {
                tags = shp.Tags;
                tags.Add(EE4P_MASTERWIZARD, id);
            }
            catch (Exception e)
            {
	            UiHelpers.LogError(e);
            }
            finally
            {
                if (tags != null) Marshal.ReleaseComObject(tags);
            }
        }

        /// <summary>
        /// Rewrites text in one Shapes collection using the menu's searchPattern plus suffix and
        /// the item's replace plus suffix. For example, suffix "Title" needs both
        /// searchPatternTitle and replaceTitle, otherwise nothing changes. The optional color plus
        /// suffix recolors the replaced text.
        /// </summary>
        private static void SearchAndReplace(Shapes shps, XmlElement xMenu, XmlElement xMenuItem, List<PpPlaceholderType> placeholderTypes, string suffix)
        {
            if (shps == null || xMenu == null || xMenuItem == null || !xMenu.HasAttribute("searchPattern" + suffix) ||
                !xMenuItem.HasAttribute("replace" + suffix))
            {
                return;
            }

            var matchPattern = xMenu.GetAttribute("searchPattern" + suffix);
            var replacePattern = xMenuItem.GetAttribute("replace" + suffix);
            var colorAttribute = xMenuItem.GetAttribute("color" + suffix);
            // Braces that hold only date-format characters become the current date and time. The
            // braces pass through DateTime.ToString as literal characters and the Substring strips
            // them, so "{yyyy}" becomes the four-digit year. $-group references outside braces
            // stay in place for match.Result.
            replacePattern = Regex.Replace(replacePattern, @"{([dMyghHmst \.\|\\,:;/\-_#\+~\*\(\)\[\]=$%&!\?@]+)}", match =>
            {
                var result = DateTime.Now.ToString(match.ToString());
                return result.Substring(1, result.Length - 2);
            });

            foreach (Shape heede in shps)
            {
                PlaceholderFormat phft = null;
                Microsoft.Office.Interop.PowerPoint.TextFrame2 tf2 = null;
                TextRange2 tr2 = null;
                try
                {
                    var isFooterOrDate = false;
                    // A placeholder type filter limits the search to placeholders of the listed
                    // types and skips every other shape.
                    if (placeholderTypes.Count > 0)
                    {
                        if (heede.Type == MsoShapeType.msoPlaceholder)
                        {
                            phft = heede.PlaceholderFormat;
                            if (!placeholderTypes.Contains(phft.Type))
                            {
                                continue;
                            }
                            // Footer and date placeholders are searched even when empty, so a
                            // pattern that matches empty text can fill them.
                            isFooterOrDate = phft.Type == PpPlaceholderType.ppPlaceholderFooter ||
                                             phft.Type == PpPlaceholderType.ppPlaceholderDate;
                        }
                        else { continue; }
                    }

                    if (heede.HasTextFrame == MsoTriState.msoTrue)
                    {
                        tf2 = heede.TextFrame2;
                        if (tf2.HasText == MsoTriState.msoTrue || isFooterOrDate)
                        {
                            tr2 = tf2.TextRange;
                            var txt = tr2.Text;
                            var matchRegex = new Regex(matchPattern);
                            var ranges = new List<TextRange2>();
                            var texts = new List<string>();
                            // Ranges are collected before any change; get_Characters is 1-based,
                            // so the 0-based match index is shifted by one. match.Result expands
                            // group references such as $1 in the replacement.
                            foreach (Match match in matchRegex.Matches(txt))
                            {
                                ranges.Add(tr2.get_Characters(match.Index + 1, match.Length));
                                texts.Add(match.Result(replacePattern));
                            }

                            // Replacing from the last match backwards keeps the earlier ranges at
                            // their original positions when a replacement changes the text length.
                            for (var i = ranges.Count - 1; i >= 0; i--)
                            {
                                TextRange2 tr3 = null;
                                Font2 font2 = null;
                                Microsoft.Office.Core.FillFormat fill = null;
                                Microsoft.Office.Core.ColorFormat col = null;
                                try
                                {
                                    tr3 = ranges[i];
                                    tr3.Text = texts[i];

                                    // The color is applied only to the replaced characters, not to
                                    // the rest of the shape's text.
                                    if (!string.IsNullOrWhiteSpace(colorAttribute))
                                    {
                                        font2 = tr3.Font;
                                        fill = font2.Fill;
                                        col = fill.ForeColor;
                                        FormatHelpers.AssignColor(col, colorAttribute);
                                    }
                                }
                                finally
                                {
                                    if (col != null) Marshal.ReleaseComObject(col);
                                    if (fill != null) Marshal.ReleaseComObject(fill);
                                    if (font2 != null) Marshal.ReleaseComObject(font2);
                                    if (tr3 != null) Marshal.ReleaseComObject(tr3);
                                }
                            }
                            if (ranges.Count > 0)
                            {
                                // Check whether the search and replace replaced part of the shape
                                Tags tags = null;
                                try
                                {
                                    tags = heede.Tags;
                                    // Errors while reading or deleting this tag are swallowed, so
                                    // the replaced text is kept either way.
                                    if (tags["rendavo_intelligent_element"].Length > 0)
                                    {
                                        tags.Delete("rendavo_intelligent_element");
                                    }
                                }
                                catch { }
                                finally
                                {
                                    if (tags != null) Marshal.ReleaseComObject(tags);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    if (tr2 != null) Marshal.ReleaseComObject(tr2);
                    if (tf2 != null) Marshal.ReleaseComObject(tf2);
                    if (phft != null) Marshal.ReleaseComObject(phft);
                    Marshal.ReleaseComObject(heede);
                }
            }
        }

        /// <summary>
        /// Turns an item's file attribute into a full path, after converting forward slashes to
        /// backslashes. A leading "..\" strips those three characters and resolves against the
        /// style-independent folder. For example, "../logo.png" becomes the customization
        /// MasterWizard folder plus "logo.png". Otherwise the style's folder is used, and the
        /// menu's common flag only affects ElementWizard paths.
        /// </summary>
        private static string GetTemplatePath(XmlElement xMenuItem, bool elementWizard = false)
        {
            var template = xMenuItem.GetAttribute("file").Replace('/', '\\');
            var common = FileHelpers.ParseBool(((XmlElement) xMenuItem.ParentNode).GetAttribute("common"), false);
            var style = StyleManager.GetStyle(false);
            if (template.StartsWith("..\\", StringComparison.Ordinal))
            {
                return (elementWizard ? ElementWizard.ElementWizard.ElementWizardPath(style, true) 
                    : MasterWizardPath(style, true)) + template.Substring(3);
            }

            return (elementWizard ? ElementWizard.ElementWizard.ElementWizardPath(style, common) 
                : MasterWizardPath(style)) + template;
        }

        /// <summary>
        /// Deletes shapes matched by name pattern, by text pattern, or by this item's id in the
        /// wizard tag, and returns the lowest z-order position among them (int.MaxValue if none).
        /// Example: deleting shapes at positions 5 and 2 returns 2. The loop runs from the last
        /// index down because each Delete shifts the later indices.
        /// </summary>
        private static int Cleanup(Shapes shps, XmlElement xMenuItem, bool slide = false)
        {
            var zOrder = int.MaxValue;

            var id = xMenuItem.GetAttribute("id");
            var remove = xMenuItem.GetAttribute("removePattern");
            var removeName = xMenuItem.GetAttribute("removePatternName");
            // The item's own patterns take priority. The menu's patterns are used only when the
            // item defines neither pattern.
            if (remove == "" && removeName == "") {
                var xMenu = (XmlElement)xMenuItem.ParentNode;
                remove = xMenu.GetAttribute("removePattern");
                removeName = xMenu.GetAttribute("removePatternName");
            }
            // On slides (slide=true) both patterns are turned off, so user content on slides is
            // never removed by pattern, only by id.
            var removeRegex = remove.Length > 0 && !slide ? new Regex(remove) : null;
            var removeNameRegex = removeName.Length > 0 && !slide ? new Regex(removeName) : null;

            for (var i = shps.Count; i > 0; i--)
            {
                Shape shape = null;
                Tags tags = null;
                TextFrame textFrame = null;
                TextRange textRange = null;
                try
                {
                    shape = shps[i];
                    if (removeNameRegex != null && removeNameRegex.IsMatch(shape.Name))
                    {
                        if (shape.ZOrderPosition < zOrder) zOrder = shape.ZOrderPosition;
                        shape.Delete();
                        continue;
                    }

                    if (removeRegex != null && shape.HasTextFrame == MsoTriState.msoTrue)
                    {
                        textFrame = shape.TextFrame;
                        if (textFrame.HasText == MsoTriState.msoTrue)
                        {
                            textRange = textFrame.TextRange;
                            if (removeRegex.IsMatch(textRange.Text))
                            {
                                if (shape.ZOrderPosition < zOrder) zOrder = shape.ZOrderPosition;
                                shape.Delete();
                                continue;
                            }
                        }
                    }
                    tags = shape.Tags;
                    // An empty id never matches, so items without an id remove nothing by tag.
                    if (id.Length > 0 && tags[EE4P_MASTERWIZARD] == id)
                    {
                        if (shape.ZOrderPosition < zOrder) zOrder = shape.ZOrderPosition;
                        shape.Delete();
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one shape is logged and the loop moves on to the next index.
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    if (textRange != null) Marshal.ReleaseComObject(textRange);
                    if (textFrame != null) Marshal.ReleaseComObject(textFrame);
                    if (tags != null) Marshal.ReleaseComObject(tags);
                    if (shape != null) Marshal.ReleaseComObject(shape);
                }
            }

            return zOrder;
        }

        /// <summary>
        /// Shows or hides shapes on the slide master and custom layouts of every design; slides and
        /// title masters are not visited. A shape matches by exact name or by having a non-empty
        /// value for tagName. With the default mixed state, the first matching shape decides: if it
        /// is visible, it and every later match are hidden, otherwise all are shown. A supplied
        /// presentation is not released here.
        /// </summary>
        public static void ToggleByTagOrName(string tagName, string name, Presentation pres = null, MsoTriState state = MsoTriState.msoTriStateMixed)
        {
            // Nothing happens when both the tag name and the shape name are blank.
            if (string.IsNullOrWhiteSpace(name) && string.IsNullOrWhiteSpace(tagName))
            {
                return;
            }

            Presentation actPres = null;
            Designs designs = null;

            try
            {
                actPres = pres ?? PowerPointHelpers.PptApp.ActivePresentation;
                designs = actPres.Designs;
                foreach (Design design in designs)
                {
                    var master = design.SlideMaster;
                    var shapes = master.Shapes;
                    // state is passed by ref, so the decision made on the first match carries over
                    // to every master and layout that follows.
                    ToggleByTagOrName(tagName, name, shapes, ref state);
                    Marshal.ReleaseComObject(shapes);

                    var customLayouts = master.CustomLayouts;
                    foreach (dynamic customLayout in customLayouts)
                    {
                        Shapes shps = null;
                        try
                        {
                            shps = (Shapes)customLayout.Shapes;
                            ToggleByTagOrName(tagName, name, shps, ref state);
                            Marshal.ReleaseComObject(shps);
                        }
                        catch (Exception e)
                        {
	                        UiHelpers.LogError(e);
                        }
                        finally
                        {
                            if (shps != null) Marshal.ReleaseComObject(shps);
                            Marshal.ReleaseComObject(customLayout);
                        }
                    }
                    Marshal.ReleaseComObject(customLayouts);
                    Marshal.ReleaseComObject(master);
                    Marshal.ReleaseComObject(design);
                }
            }
            finally
            {
                if (designs != null) Marshal.ReleaseComObject(designs);
                if (actPres != null && actPres != pres) Marshal.ReleaseComObject(actPres);
            }

            PowerPointHelpers.ForceScreenUpdate();
        }

        /// <summary>
        /// Visits one Shapes collection. A shape counts when its name equals name exactly, or when
        /// its tagName tag is non-empty. The first relevant shape fixes state if it is still mixed.
        /// </summary>
        private static void ToggleByTagOrName(string tagName, string name, Shapes shps, ref MsoTriState state)
        {
            foreach (Shape shp in shps)
            {
                var tags = shp.Tags;
                var relevant = false;
                if (!string.IsNullOrWhiteSpace(name) && shp.Name == name)
                {
                    relevant = true;
                }
                else if (!string.IsNullOrWhiteSpace(tagName) && tags[tagName].Length > 0)
                {
                    relevant = true;
                }
                if (relevant)
                {
	                if (state == MsoTriState.msoTriStateMixed)
	                {
		                state = shp.Visible == MsoTriState.msoTrue 
                            ? MsoTriState.msoFalse 
                            : MsoTriState.msoTrue;
	                }
                    shp.Visible = state;
                }
                Marshal.ReleaseComObject(tags);
                Marshal.ReleaseComObject(shp);
            }
        }

        /// <summary>
        /// Deletes every shape whose name equals name exactly on the slide masters and custom
        /// layouts of all designs. Slides and title masters are left untouched, and errors are
        /// logged instead of thrown.
        /// </summary>
        public static void DeleteByName(Presentation pres, string name)
        {
            if (pres == null) return;
            if (string.IsNullOrWhiteSpace(name)) return;

            Designs designs = null;

            try
            {
                designs = pres.Designs;
                foreach (Design design in designs)
                {
                    var master = design.SlideMaster;
                    var shapes = master.Shapes;
                    DeleteByName(name, shapes);
                    Marshal.ReleaseComObject(shapes);

                    var customLayouts = master.CustomLayouts;
                    foreach (dynamic customLayout in customLayouts)
                    {
                        Shapes shps = null;
                        try
                        {
                            shps = (Shapes)customLayout.Shapes;
                            DeleteByName(name, shps);
                            Marshal.ReleaseComObject(shps);
                        }
                        catch (Exception e)
                        {
	                        UiHelpers.LogError(e);
                        }
                        finally
                        {
                            if (shps != null) Marshal.ReleaseComObject(shps);
                            Marshal.ReleaseComObject(customLayout);
                        }
                    }
                    Marshal.ReleaseComObject(customLayouts);
                    Marshal.ReleaseComObject(master);
                    Marshal.ReleaseComObject(design);
                }
            }
            catch (Exception exception)
            {
	            UiHelpers.LogError(exception);
            }
            finally
            {
                if (designs != null) Marshal.ReleaseComObject(designs);
            }

            PowerPointHelpers.ForceScreenUpdate();
        }

        /// <summary>
        /// Runs from the last index down, because deleting a shape shifts the indices of the shapes
        /// after it.
        /// </summary>
        private static void DeleteByName(string name, Shapes shps)
        {
            for (var i = shps.Count; i > 0; i--)
            {
                var shp = shps[i];
                if (shp.Name == name)
                {
                    shp.Delete();
                }
                Marshal.ReleaseComObject(shp);
            }
        }

        /// <summary>
        /// Looks for an icon named after the tag, the whole tag for Toggle or the first '¶' token
        /// for ToggleByTagOrName. It tries a zoom-specific file first, such as "logo_150.png" at
        /// 150 percent, then "logo.png", then the base image.
        /// </summary>
        public override Bitmap GetImage(string id, string tag = null, object control = null)
        {
            if (!string.IsNullOrWhiteSpace(tag))
            {
                string tag1 = null;
                if (id == "Toggle")
                {
                    tag1 = tag;
                }
                else if (id == "ToggleByTagOrName")
                {
	                tag1 = tag.Split('¶')[0];
                }
                if (tag1 != null)
                {
	                var path = Path.Combine(Paths.Icons, string.Format("{0}_{1}.png", tag1, UiHelpers.ZoomPercent));
	                if (!File.Exists(path))
	                {
                        path = Path.Combine(Paths.Icons, string.Format("{0}.png", tag1));
                    }
	                if (File.Exists(path))
	                {
		                return new Bitmap(path);
	                }
                }
            }
            return base.GetImage(id, tag, control);
        }
        
        /// <summary>
        /// For Toggle with a tag, the tag is shown in parentheses after the base label, for example
        /// " (logo)" appended.
        /// </summary>
        public override string GetLabel(string id, string tag = null, object control = null)
        {
            if (id == "Toggle" && !string.IsNullOrWhiteSpace(tag))
            {
                return base.GetLabel(id, tag, control) + " (" + tag + ")";
            }
            return base.GetLabel(id, tag, control);
        }

        /// <summary>
        /// The tooltip title repeats the label, including the tag added for Toggle.
        /// </summary>
        public override string GetToolTipTitle(string id, string tag = null, object control = null)
        {
            return GetLabel(id, tag, control);
        }

        #endregion
    }
}
