/*
 * Builds the element wizard's menu XML and manages thumbnails for the element files that the XML
 * lists. GetElementWizardXml loads a style's ElementWizard.xml. Outside admin mode it then merges
 * the style-independent customization file into it: it substitutes linked menus, then places,
 * replaces, removes or merges the custom top-level menus. The path helpers turn the menus'
 * relative file and thumb attributes into locations under the style folder or, for common items
 * and "../" paths, under the customization folder. UpdateThumbs walks every visible style's merged
 * XML and regenerates stale PNG thumbnails, reusing one open presentation while consecutive items
 * name the same file.
 */
using telteZo.Controls;
using telteZo.Forms;
using telteZo.Helpers;
using telteZo.Styles;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Svg;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace telteZo.Modules.ElementWizard
{
    public partial class ElementWizard : Module
    {
        #region Properties

        /// <summary>
        /// Pass-through accessors for the application-wide My Elements locations held in
        /// Core.Paths.
        /// </summary>
        public static string MyElementsXmlPath => telteZo.Core.Paths.MyElementsXml;
        public static string MyElementsPath =>     Core.Paths.MyElements;
        public static string MyElementsBackupPath => Core.Paths.MyElementsBackup;

        /// <summary>
        /// Merges against the style returned by StyleManager.GetOrSelectStyle, so callers need not
        /// resolve a style first.
        /// </summary>
        public static SafeXmlDocument GetElementWizardXml(bool adminMode = false)
        {
            return GetElementWizardXml(StyleManager.GetOrSelectStyle(), adminMode);
        }

        /// <summary>
        /// Returns null when the style has no ElementWizard.xml. In admin mode, or when no
        /// customization file exists, the style document is returned without changes.
        /// </summary>
        public static SafeXmlDocument GetElementWizardXml(Style style, bool adminMode = false)
        {
            var xDoc = FileHelpers.LoadXmlDocumentInStyle(style, "ElementWizard.xml");

            if (xDoc == null)
            {
                return null;
            }

            // Admin mode skips all merging, so the style file can be viewed or edited exactly as
            // it is stored.
            if (!adminMode)
            {
                // The customization file sits outside every style folder, so its menus apply to
                // all styles; menus imported from it are marked common="1" below.
                var xCustomDoc = FileHelpers.LoadXmlDocument(Core.Paths.Customization + @"ElementWizard.xml");

                if (xCustomDoc != null)
                {
                    // A style menu with link="1" is a placeholder. It is replaced by the
                    // customization menu with the same id, and its own child menus are then woven
                    // into that copy.
                    var xMenues = xDoc.SelectNodes("//menu[@link='1']");

                    if (xMenues.Count > 0)
                    {
                        // Collects the customization menus consumed by links so they can be
                        // detached from xCustomDoc after the loop; the list check keeps a menu
                        // shared by two links from being removed twice.
                        var linkedMenues = new List<XmlElement>();

                        foreach (XmlElement xMenu in xMenues)
                        {
                            // The customization menu is found by id anywhere in the custom
                            // document, not only at its top level.
                            var xLinkedMenu = (XmlElement) xCustomDoc.SelectSingleNode($"//menu[@id='{xMenu.GetAttribute("id")}']");

                            if (xLinkedMenu != null)
                            {
                                if (!linkedMenues.Contains(xLinkedMenu))
                                {
                                    linkedMenues.Add(xLinkedMenu);
                                }

                                // The imported copy goes directly after the placeholder, which
                                // keeps the menu's position in the style tree once the placeholder
                                // is removed at the end of this iteration.
                                var xNewMenu = (XmlElement) xDoc.ImportNode(xLinkedMenu, true);
                                xMenu.ParentNode.InsertAfter(xNewMenu, xMenu);

                                // ".|.//menu" selects the copied menu itself plus every nested
                                // menu. common="1" later makes GetElementsPath and UpdateThumbs
                                // resolve their items against the customization folder.
                                foreach (XmlElement xItem in xNewMenu.SelectNodes(".|.//menu"))
                                {
                                    xItem.SetAttribute("common", "1");
                                }

                                // The placeholder's attributes overwrite same-named ones on the
                                // copy, so the style can still set the menu's id, caption-like
                                // attributes and the link flag itself.
                                foreach (XmlAttribute xAttr in xMenu.Attributes)
                                {
                                    xNewMenu.SetAttribute(xAttr.Name, xAttr.Value);
                                }

                                // Each child menu of the placeholder is tried against the rules in
                                // order: parent, before, after, merge, id replacement, then plain
                                // index. The first rule that finds its target ends with continue.
                                foreach (XmlElement xNewItem in xMenu.SelectNodes("menu"))
                                {
                                    // parent names a menu inside the linked copy. The child goes
                                    // into that menu at a 1-based position among its visible
                                    // submenus.
                                    if (xNewItem.HasAttribute("parent"))
                                    {
                                        var xParent = (XmlElement) xNewMenu.SelectSingleNode($".//menu[@id='{xNewItem.GetAttribute("parent")}']");

                                        if (xParent != null)
                                        {
                                            var xMenus = xParent.SelectNodes("./menu[not(@hidden='1')]");
                                            var indexInsert = FileHelpers.ParseInt(xNewItem.GetAttribute("index"), 0);

                                            // Out-of-range or missing indexes append after the
                                            // last visible submenu. Example: 3 visible submenus
                                            // and index 0 or 9 become 4, so InsertAfter(xMenus[2])
                                            // is used.
                                            if (indexInsert < 1 || indexInsert > xMenus.Count + 1)
                                            {
                                                indexInsert = xMenus.Count + 1;
                                            }

                                            // Position 1 inserts before the first visible submenu.
                                            // When there are none, xMenus[0] is null and
                                            // XmlNode.InsertBefore with a null reference appends
                                            // at the end.
                                            if (indexInsert == 1)
                                            {
                                                xParent.InsertBefore(xNewItem, xMenus[indexInsert - 1]);
                                            }
                                            else
                                            {
                                                xParent.InsertAfter(xNewItem, xMenus[indexInsert - 2]);
                                            }

                                            continue;
                                        }
                                    }

                                    // before and after look up a menu by id anywhere inside the
                                    // linked copy and place the child next to it in that menu's
                                    // own parent.
                                    if (xNewItem.HasAttribute("before"))
                                    {
                                        var xBefore = (XmlElement) xNewMenu.SelectSingleNode(
                                            $".//menu[@id='{xNewItem.GetAttribute("before")}']");

                                        if (xBefore != null)
                                        {
                                            xBefore.ParentNode.InsertBefore(xNewItem, xBefore);
                                            continue;
                                        }
                                    }

                                    if (xNewItem.HasAttribute("after"))
                                    {
                                        var xAfter = (XmlElement) xNewMenu.SelectSingleNode(
                                            $".//menu[@id='{xNewItem.GetAttribute("after")}']");

                                        if (xAfter != null)
                                        {
                                            xAfter.ParentNode.InsertAfter(xNewItem, xAfter);
                                            continue;
                                        }
                                    }

                                    // merge="1" keeps the matching menu of the copy and updates
                                    // its items one by one instead of replacing the whole menu.
                                    if (FileHelpers.ParseBool(xNewItem.GetAttribute("merge"), false))
                                    {
                                        var xNewNode =
                                            (XmlElement) xNewMenu.SelectSingleNode($".//menu[@id='{xNewItem.GetAttribute("id")}']");

                                        if (xNewNode != null)
                                        {
                                            // Only direct item children are merged. An item with
                                            // an existing id replaces that item in place, or
                                            // deletes it when remove="1".
                                            foreach (XmlElement xNewChild in xNewItem.SelectNodes("./item"))
                                            {
                                                var xNewChildReplacement =
                                                    (XmlElement) xNewNode.SelectSingleNode(
                                                        $".//item[@id='{xNewChild.GetAttribute("id")}']");

                                                if (xNewChildReplacement != null)
                                                {
                                                    if (FileHelpers.ParseBool(xNewChild.GetAttribute("remove"), false))
                                                    {
                                                        xNewChildReplacement.ParentNode.RemoveChild(
                                                            xNewChildReplacement);
                                                    }
                                                    else
                                                    {
                                                        // Inserting after before removing keeps the new item
                                                        // at exactly the old item's position.
                                                        xNewChildReplacement.ParentNode.InsertAfter(xNewChild,
                                                            xNewChildReplacement);
                                                        xNewChildReplacement.ParentNode.RemoveChild(
                                                            xNewChildReplacement);
                                                    }
                                                }
                                                else
                                                {
                                                    // New items are placed by their own before or after
                                                    // id. With neither match they fall back to an index
                                                    // counted over the target's visible child menus, not
                                                    // its items.
                                                    var xBefore = (XmlElement) xNewNode.SelectSingleNode(
                                                        $".//item[@id='{xNewChild.GetAttribute("before")}']");

                                                    if (xBefore != null)
                                                    {
                                                        xBefore.ParentNode.InsertBefore(xNewChild, xBefore);
                                                    }
                                                    else
                                                    {
                                                        var xAfter =
                                                            (XmlElement) xNewNode.SelectSingleNode(
                                                                $".//item[@id='{xNewChild.GetAttribute("after")}']");

                                                        if (xAfter != null)
                                                        {
                                                            xAfter.ParentNode.InsertAfter(xNewChild, xAfter);
                                                        }
                                                        else
                                                        {
                                                            var xMenus = xNewNode.SelectNodes("./menu[not(@hidden='1')]");
                                                            var indexInsert =
                                                                FileHelpers.ParseInt(xNewChild.GetAttribute("index"), 0);

                                                            if (indexInsert < 1 || indexInsert > xMenus.Count + 1)
                                                            {
                                                                indexInsert = xMenus.Count + 1;
                                                            }

                                                            if (indexInsert == 1)
                                                            {
                                                                xNewNode.InsertBefore(xNewChild, xMenus[indexInsert - 1]);
                                                            }
                                                            else
                                                            {
                                                                xNewNode.InsertAfter(xNewChild, xMenus[indexInsert - 2]);
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            continue;
                                        }
                                    }

                                    // A child whose id matches a menu in the copy replaces it in
                                    // place, or deletes it with remove="1"; the child's remaining
                                    // content is not merged.
                                    if (xNewItem.HasAttribute("id"))
                                    {
                                        var xNewNode = (XmlElement) xNewMenu.SelectSingleNode($".//menu[@id='{xNewItem.GetAttribute("id")}']");

                                        if (xNewNode != null)
                                        {
                                            if (FileHelpers.ParseBool(xNewItem.GetAttribute("remove"), false))
                                            {
                                                xNewNode.ParentNode.RemoveChild(xNewNode);
                                            }
                                            else
                                            {
                                                xNewNode.ParentNode.InsertAfter(xNewItem, xNewNode);
                                                xNewNode.ParentNode.RemoveChild(xNewNode);
                                            }

                                            continue;
                                        }
                                    }

                                    // Fallback when no rule matched: the child is placed at its
                                    // index among the copy's visible top-level submenus, with the
                                    // same clamping as above.
                                    var xNewMenus = xNewMenu.SelectNodes("./menu[not(@hidden='1')]");
                                    var index = FileHelpers.ParseInt(xNewItem.GetAttribute("index"), 0);

                                    if (index < 1 || index > xNewMenus.Count + 1)
                                    {
                                        index = xNewMenus.Count + 1;
                                    }

                                    if (index == 1)
                                    {
                                        xNewMenu.InsertBefore(xNewItem, xNewMenus[index - 1]);
                                    }
                                    else
                                    {
                                        xNewMenu.InsertAfter(xNewItem, xNewMenus[index - 2]);
                                    }
                                }
                            }

                            // The placeholder leaves the style document. This runs for every
                            // link="1" menu, so a link without a matching customization menu
                            // simply disappears.
                            xMenu.ParentNode.RemoveChild(xMenu);
                        }

                        // Detaching the consumed menus from xCustomDoc keeps the top-level import
                        // loop below from inserting them a second time.
                        foreach (var xLinkedMenu in linkedMenues)
                        {
                            xLinkedMenu.ParentNode.RemoveChild(xLinkedMenu);
                        }
                    }

                    // Each remaining top-level customization menu is imported and placed by the
                    // first rule that applies: parent, before, after or index. Without an index, a
                    // matching id is then replaced, removed or merged. A menu that matches none of
                    // these is not inserted.
                    foreach (XmlElement xMenu in xCustomDoc.DocumentElement.SelectNodes("./menu"))
                    {
                        var xNewMenu = (XmlElement) xDoc.ImportNode(xMenu, true);

                        foreach (XmlElement xItem in xNewMenu.SelectNodes(".|.//menu"))
                        {
                            xItem.SetAttribute("common", "1");
                        }

                        // parent searches the whole style document by id, so a custom menu can be
                        // nested under any existing menu.
                        if (xNewMenu.HasAttribute("parent"))
                        {
                            var xParent =
                                (XmlElement) xDoc.SelectSingleNode($"//menu[@id='{xNewMenu.GetAttribute("parent")}']");

                            if (xParent != null)
                            {
                                var xMenus = xParent.SelectNodes("./menu[not(@hidden='1')]");
                                var index = FileHelpers.ParseInt(xNewMenu.GetAttribute("index"), 0);

                                // Clamping maps a missing or out-of-range index to Count + 1, and
                                // anything past Count is appended. Example: parent with visible A,
                                // B, C and index 2 inserts before B; index 5 appends after C.
                                if (index < 1 || index > xMenus.Count + 1)
                                {
                                    index = xMenus.Count + 1;
                                }

                                if (index > xMenus.Count)
                                {
                                    xParent.AppendChild(xNewMenu);
                                }
                                else
                                {
                                    var xItem = (XmlElement) xMenus[index - 1];

                                    // If the visible menu already at that position has the same
                                    // id, nothing is inserted and the custom menu is dropped,
                                    // which prevents a visible duplicate.
                                    if (xItem.GetAttribute("id") != xNewMenu.GetAttribute("id"))
                                    {
                                        xParent.InsertBefore(xNewMenu, xItem);
                                    }
                                }

                                continue;
                            }
                        }

                        if (xNewMenu.HasAttribute("before"))
                        {
                            var xItem = (XmlElement) xDoc.SelectSingleNode($"//menu[@id='{xNewMenu.GetAttribute("before")}']");

                            if (xItem != null)
                            {
                                // Skips insertion when the closest visible menu before the target
                                // already has this id, so the same menu is not stacked twice.
                                if (!CheckPreviousSibling(xItem, xNewMenu))
                                {
                                    continue;
                                }

                                xItem.ParentNode.InsertBefore(xNewMenu, xItem);
                                continue;
                            }
                        }

                        if (xNewMenu.HasAttribute("after"))
                        {
                            var xItem = (XmlElement) xDoc.SelectSingleNode($"//menu[@id='{xNewMenu.GetAttribute("after")}']");

                            if (xItem != null)
                            {
                                // The mirror check for after: the first visible menu following the
                                // target must not already carry this id.
                                if (!CheckNextSibling(xItem, xNewMenu))
                                {
                                    continue;
                                }

                                xItem.ParentNode.InsertAfter(xNewMenu, xItem);
                                continue;
                            }
                        }

                        // A root-level index places the menu among the document element's visible
                        // menus, with the same clamping and duplicate check as the parent case.
                        if (xNewMenu.HasAttribute("index"))
                        {
                            var xMenus = xDoc.DocumentElement.SelectNodes("./menu[not(@hidden='1')]");
                            var index = FileHelpers.ParseInt(xNewMenu.GetAttribute("index"), 0);

                            if (index < 1 || index > xMenus.Count + 1)
                            {
                                index = xMenus.Count + 1;
                            }

                            if (index > xMenus.Count)
                            {
                                xDoc.DocumentElement.AppendChild(xNewMenu);
                            }
                            else
                            {
                                var xItem = (XmlElement) xMenus[index - 1];

                                if (xItem.GetAttribute("id") != xNewMenu.GetAttribute("id"))
                                {
                                    xDoc.DocumentElement.InsertBefore(xNewMenu, xItem);
                                }
                            }
                        }
                        else
                        {
                            // replace, remove and merge only consider style menus without
                            // inject="0", so a style can shield a menu from customization.
                            if (FileHelpers.ParseBool(xNewMenu.GetAttribute("replace"), false))
                            {
                                // The custom menu takes the old menu's exact position before the
                                // old one is removed.
                                var xOldMenu = (XmlElement) xDoc.SelectSingleNode($"//menu[@id='{xNewMenu.GetAttribute("id")}' and not(@inject='0')]");

                                if (xOldMenu != null)
                                {
                                    xOldMenu.ParentNode.InsertAfter(xNewMenu, xOldMenu);
                                    xOldMenu.ParentNode.RemoveChild(xOldMenu);
                                    continue;
                                }
                            }

                            if (FileHelpers.ParseBool(xNewMenu.GetAttribute("remove"), false))
                            {
                                var xMenuToRemove = (XmlElement) xDoc.SelectSingleNode($"//menu[@id='{xNewMenu.GetAttribute("id")}' and not(@inject='0')]");

                                if (xMenuToRemove != null)
                                {
                                    xMenuToRemove.ParentNode.RemoveChild(xMenuToRemove);
                                    continue;
                                }
                            }

                            // merge leaves the style menu in place and moves only the custom items
                            // that carry a file attribute into it; the custom menu element itself
                            // is not added.
                            if (FileHelpers.ParseBool(xNewMenu.GetAttribute("merge"), false))
                            {
                                var xTargetMenu = (XmlElement) xDoc.SelectSingleNode($"//menu[@id='{xNewMenu.GetAttribute("id")}' and not(@inject='0')]");

                                if (xTargetMenu != null)
                                {
                                    var xItems = xTargetMenu.SelectNodes("./item");

                                    foreach (XmlElement xNewItem in xNewMenu.SelectNodes("./item[@file]"))
                                    {
                                        // Prefixing "../" makes GetElementsPath resolve the file
                                        // from the customization folder even though the target
                                        // menu is not common. Example: "Charts/a.pptx" becomes
                                        // "../Charts/a.pptx", then "Charts\a.pptx" under the
                                        // customization ElementWizard folder.
                                        xNewItem.SetAttribute("file", "../" + xNewItem.GetAttribute("file"));
                                        var index = FileHelpers.ParseInt(xNewItem.GetAttribute("index"), 0);

                                        // Positions count the target's existing item children. 1
                                        // inserts before the first item, and out of range appends
                                        // after the last.
                                        if (index < 1 || index > xItems.Count + 1)
                                        {
                                            index = xItems.Count + 1;
                                        }

                                        if (index == 1)
                                        {
                                            xTargetMenu.InsertBefore(xNewItem, xItems[index - 1]);
                                        }
                                        else
                                        {
                                            xTargetMenu.InsertAfter(xNewItem, xItems[index - 2]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return xDoc;
        }

        /// <summary>
        /// True when the closest preceding visible sibling menu of xMenu does not have xNewMenu's
        /// id. It also returns true when there is no preceding sibling at all.
        /// </summary>
        private static bool CheckPreviousSibling(XmlElement xMenu, XmlElement xNewMenu)
        {
            return xMenu.SelectSingleNode(
                       $"((./preceding-sibling::menu[not(@hidden)])[last()])[@id='{xNewMenu.GetAttribute("id")}']") ==
                   null;
        }

        /// <summary>
        /// True when the first following visible sibling menu of xMenu does not have xNewMenu's id,
        /// or when there is none.
        /// </summary>
        private static bool CheckNextSibling(XmlElement xMenu, XmlElement xNewMenu)
        {
            return xMenu.SelectSingleNode(
                       $"((./following-sibling::menu[not(@hidden)])[1])[@id='{xNewMenu.GetAttribute("id")}']") == null;
        }

        /// <summary>
        /// Gives the ElementWizard folder with a trailing backslash, either under the style folder
        /// or under the customization folder when styleIndependent is set. Callers append relative
        /// file names directly.
        /// </summary>
        public static string ElementWizardPath(Style style, bool styleIndependent)
        {
            var path = styleIndependent ? telteZo.Core.Paths.Customization : style.Path;
            return Path.Combine(path, @"ElementWizard\");
        }

        /// <summary>
        /// Returns the ElementWizard folder plus a "Thumbs" or "Thumbs2" subfolder, filled in by
        /// GetThumbsOrThumbs2.
        /// </summary>
        public static string ElementWizardThumbsPath(Style style, bool styleIndependent, bool checkThumbs2 = false)
        {
            return GetThumbsOrThumbs2(Path.Combine(ElementWizardPath(style, styleIndependent), @"{0}\"), checkThumbs2);
        }

        /// <summary>
        /// Builds a per-slide thumbnail name next to the source file. Example: "X\Charts\a.pptx"
        /// with slide 2 gives "X\Charts\Thumbs\a.pptx_2.png".
        /// </summary>
        public static string GetThumbsPath(string path, int slideNo, bool checkThumbs2 = false)
        {
            return GetThumbsOrThumbs2(Path.Combine(Path.GetDirectoryName(path), "{0}", Path.GetFileName(path) + "_" + slideNo + ".png"), checkThumbs2);
        }

        /// <summary>
        /// Slashes are normalized first, so only the "..\" test can match. A leading "..\" is
        /// stripped and the path is rooted in the customization folder; otherwise common selects
        /// the folder.
        /// </summary>
        public static string GetThumbsPath(Style style, string thumb, bool common, bool checkThumbs2 = false)
        {
            thumb = thumb.Replace('/', '\\');

            return GetThumbsOrThumbs2(thumb.StartsWith(@"..\", StringComparison.Ordinal) || thumb.StartsWith(@"../", StringComparison.Ordinal)
                ? Path.Combine(ElementWizardPath(style, true), @"{0}\") + thumb.Substring(3)
                : Path.Combine(ElementWizardPath(style, common), @"{0}\") + thumb, checkThumbs2);
        }

        /// <summary>
        /// format must contain {0} for the folder name. With checkThumbs2 the Thumbs2 variant is
        /// used only when that exact file exists; otherwise Thumbs is used.
        /// </summary>
        public static string GetThumbsOrThumbs2(string format, bool checkThumbs2)
        {
            string path;

            if (checkThumbs2)
            {
                path = string.Format(format, "Thumbs2");

                if (!Alphaleonis.Win32.Filesystem.File.Exists(path))
                {
                    path = string.Format(format, "Thumbs");
                }
            }
            else
            {
                path = string.Format(format, "Thumbs");
            }

            return path;
        }

        /// <summary>
        /// Same folder rule as GetThumbsPath. Example: "../Shapes/b.pptx" becomes "Shapes\b.pptx"
        /// appended to the customization ElementWizard folder.
        /// </summary>
        public static string GetElementsPath(Style style, string file, bool common)
        {
            file = file.Replace('/', '\\');

            if (file.StartsWith(@"..\", StringComparison.Ordinal) || file.StartsWith(@"../", StringComparison.Ordinal))
            {
                return ElementWizardPath(style, true) + file.Substring(3);
            }

            return ElementWizardPath(style, common) + file;
        }

        #endregion

        #region Event Methods

        /// <summary>
        /// Reports to the caller that no focus reset is wanted, whatever the command id.
        /// </summary>
        public override void ResetFocus(string id, ref bool reset)
        {
            reset = false;
        }

        /// <summary>
        /// Dispatches ribbon and task pane command ids; unknown ids are ignored.
        /// </summary>
        public override void Execute(string id, object sender, string tag)
        {
            switch (id)
            {
                case "ShowElementWizard":
                    ShowElementWizard(sender, id, tag);
                    return;
                case "InsertMyElements":
                    // Reuses the wizard with a fixed tag so that it opens on the My Elements
                    // content.
                    ShowElementWizard(sender, id, "MyElements");
                    return;
                case "AddToMyElements":
                    AddToMyElements(sender);
                    return;
                case "ConvertSlide":
                    ConvertSlide();
                    return;
                case "PasteElement":
                    PasteElements(tag, PasteMode.Undefined);
                    return;
                case "CreateHandbook":
                    CreateHandbook();
                    return;
                default:
                    return;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Opens the wizard form for a single selected slide that looks convertible: it either has
        /// a title or contains a shape named by the rendavoHeader or rendavoContent pattern
        /// followed by digits.
        /// </summary>
        public static void ConvertSlide()
        {
            // Exactly one selected slide is required; the helper's own reporting handles other
            // cases.
            if (!PowerPointHelpers.HasSlideSelection(1, 1, true))
            {
                return;
            }

            DocumentWindow pptWindow = null;
            Selection pptSelection = null;
            SlideRange pptSlides = null;
            Slide pptSlide = null;
            Shapes pptShapes = null;

            try
            {
                pptWindow = PowerPointHelpers.PptApp.ActiveWindow;
                pptSelection = pptWindow.Selection;
                pptSlides = pptSelection.SlideRange;

                // Interop collections are 1-based, so index 1 is the only selected slide.
                pptSlide = pptSlides[1];

                pptShapes = pptSlide.Shapes;

                var ok = false;

                if (pptShapes.HasTitle == MsoTriState.msoTrue)
                {
                    ok = true;
                }
                else
                {
                    // Shapes are checked by name only when the slide has no title. Each wrapper
                    // from GetAllShapes is released afterwards because the list holds COM objects.
                    var shapes = pptShapes.GetAllShapes();
                    ok = shapes.Any(s => Regex.IsMatch(s.Name, @"^rendavo(Header|Content)(\d+)$"));
                    shapes.ForEach(s => Marshal.ReleaseComObject(s));
                }

                if (!ok)
                {
                    Helpers.UiHelpers.ShowInformation(Resources.Modules.ElementWizard.ElementWizard.ConvertSlide_NotConvertible, FormLocation.NearCursor, false);
                    return;
                }
            }
            catch (Exception e)
            {
                Helpers.UiHelpers.ReportError(e, EventLogEntryType.Warning);
            }
            finally
            {
                // Every interop object obtained above is released in reverse order of acquisition,
                // whether the check succeeded, returned early or threw.
                if (pptShapes != null)
                {
                    Marshal.ReleaseComObject(pptShapes);
                }

                if (pptSlide != null)
                {
                    Marshal.ReleaseComObject(pptSlide);
                }

                if (pptSlides != null)
                {
                    Marshal.ReleaseComObject(pptSlides);
                }

                if (pptSelection != null)
                {
                    Marshal.ReleaseComObject(pptSelection);
                }

                if (pptWindow != null)
                {
                    Marshal.ReleaseComObject(pptWindow);
                }
            }

            // The form opens only after all COM references are released, and it is placed against
            // the task pane.
            using (var form = new ElementWizardForm())
            {
                PowerPointHelpers.GlueFormToTaskPane(form);
                form.ShowDialog();
            }
        }

        #endregion

        #region Event Execute Methods

        /// <summary>
        /// Requires an active window. Only the text before the first ';' of tag is passed to the
        /// form, for example "Charts;x" becomes "Charts".
        /// </summary>
        private void ShowElementWizard(object sender, string id, string tag)
        {
            if (!PowerPointHelpers.HasActiveWindow(true, true))
            {
                return;
            }

            // Called for its effect of resolving the current style before the form opens; its
            // return value is not used here.
            StyleManager.GetOrSelectStyle();

            tag = tag.Split(';')[0];

            using (var form = new ElementWizardForm(this, id, sender, tag, false))
            {
                PowerPointHelpers.GlueFormToTaskPane(form);
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Runs its preconditions cheapest first. The My Elements XML must exist, then the
        /// presentation must be active, fully downloaded, writable, shown in an allowed view and
        /// have a selection.
        /// </summary>
        private void AddToMyElements(object sender)
        {
            // A missing My Elements XML is shown as an explicit error, whereas the later checks
            // report through their own helpers when asked to.
            if (GetMyElementsXml() == null)
            {
                Helpers.UiHelpers.ShowError(ResourceManager.GetString("MyElements_XmlNotCreated"), FormLocation.NearCursor);
                return;
            }

            if (!PowerPointHelpers.HasActivePresentation(true, true))
            {
                return;
            }

            if (!PartialDownloadHelpers.IsFullyDownloaded(null, false))
            {
                return;
            }

            if (PowerPointHelpers.IsPermissionReadOnly(true))
            {
                return;
            }

            if (!PowerPointHelpers.IsView(false, true, false, false, false, true, false, true, false, true, true))
            {
                return;
            }

            if (!PowerPointHelpers.TryHasSelection(true))
            {
                return;
            }

            // Unlike the other dialogs, this form is shown without being glued to the task pane.
            using (var form = new ElementWizardForm(this, null, sender, null, true))
            {
                form.ShowDialog();
            }
        }



        #endregion

        #region Private Methods

        /// <summary>
        /// Task pane buttons and drop items get their form attached to the pane; any other sender
        /// gets a centered form.
        /// </summary>
        private void PositionForm(Form form, object sender)
        {
            if (sender is TaskPaneButton || sender is TaskPaneDropItem)
            {
                PowerPointHelpers.GlueFormToTaskPane(form);
            }
            else
            {
                PowerPointHelpers.CenterForm(form);
            }
        }

        #endregion

        #region Thumbs

        /// <summary>
        /// Regenerates stale thumbnails for every item of every visible style, advancing progress
        /// per item when a progress form is given. A single presentation is kept open between items
        /// and reopened only when the next item names a different file.
        /// </summary>
        public static void UpdateThumbs(Forms.Progress progress)
        {
            // The Presentations collection is fetched once and released at the very end, after the
            // last open presentation is closed.
            var pptPresentations = PowerPointHelpers.PptApp.Presentations;
            Microsoft.Office.Interop.PowerPoint.Presentation pptPresentation = null;
            Slides pptSlides = null;
            PageSetup pptPageSetup = null;

            // Template-only and hidden styles, and styles whose folder is missing, have no wizard
            // content to render.
            foreach (var style in StyleManager.Styles.Values)
            {
                if (style.TemplateOnly || style.Hidden || !Alphaleonis.Win32.Filesystem.Directory.Exists(style.Path))
                {
                    continue;
                }

                // The merged, non-admin XML is used, so items injected from the customization file
                // also get thumbnails.
                var xElementWizard = GetElementWizardXml(style);

                if (xElementWizard == null)
                {
                    continue;
                }

                // "//item" collects items at every depth, including items moved in from custom
                // menus.
                var xMenuItems = xElementWizard.SelectNodes($"//item");
                var i = 0;

                progress?.Reset();

                // Anhand der Änderungsdaten prüfen, ob eine Aktualisierung erforderlich ist
                foreach (XmlElement xMenuItem in xMenuItems)
                {
                    i++;

                    if (progress != null)
                    {
                        progress.Info = string.Format(telteZo.Resources.Modules.ElementWizard.ElementWizard.CreateElementWizardThumbnails_Info, i, xMenuItems.Count, style.Name);
                    }

                    progress?.SetPercentage(i, xMenuItems.Count);

                    // common is read from the item's direct parent only, matching how the import
                    // loops mark each nested menu individually.
                    var isCommon = FileHelpers.ParseBool(((XmlElement) xMenuItem.ParentNode).GetAttribute("common"), false);
                    var file = xMenuItem.GetAttribute("file");
                    var slideNo = FileHelpers.ParseInt(xMenuItem.GetAttribute("slideNo"), 1);
                    var id = xMenuItem.GetAttribute("id");

                    // An item with neither file nor id has nothing to render.
                    if (string.IsNullOrWhiteSpace(file) && string.IsNullOrWhiteSpace(id))
                    {
                        continue;
                    }

                    if (file.StartsWith("file://", StringComparison.Ordinal))
                    {
                        file = new Uri(file).LocalPath;
                    }

                    string pptPath;
                    string thumbPath;
                    var isImage = false;

                    // An id-only item maps to "<id>.pptx" in the ElementWizard folder, with
                    // "<id>.png" in its Thumbs folder.
                    if (string.IsNullOrWhiteSpace(file) && !string.IsNullOrWhiteSpace(id))
                    {
                        pptPath = ElementWizardPath(style, isCommon) + id + ".pptx";
                        thumbPath = ElementWizardThumbsPath(style, isCommon) + id + ".png";
                    }
                    else if (IsSupportedImage(file))
                    {
                        // Images get a same-named PNG in a Thumbs folder beside the image and are
                        // rendered without PowerPoint.
                        isImage = true;
                        pptPath = GetElementsPath(style, file, isCommon);
                        thumbPath = Path.Combine(Path.GetDirectoryName(pptPath), "Thumbs", Path.GetFileNameWithoutExtension(pptPath) + ".png");
                    }
                    else if (file.StartsWith("http://", StringComparison.Ordinal) || file.StartsWith("https://", StringComparison.Ordinal))
                    {
                        // Web addresses have no local source to compare against, so they are
                        // skipped.
                        continue;
                    }
                    else
                    {
                        // Other files are treated as presentations, and their thumbnail name
                        // includes the slide number.
                        pptPath = GetElementsPath(style, file, isCommon);
                        thumbPath = GetThumbsPath(pptPath, slideNo);
                    }

                    if (pptPath == null || thumbPath == null || !Alphaleonis.Win32.Filesystem.File.Exists(pptPath))
                    {
                        continue;
                    }

                    var pptLastWriteTime = Alphaleonis.Win32.Filesystem.File.GetLastWriteTimeUtc(pptPath);
                    var thumbLastWriteTime = Alphaleonis.Win32.Filesystem.File.GetLastWriteTimeUtc(thumbPath);

                    // A thumbnail counts as current when it exists, its write time is within 2
                    // seconds of the source, its size is valid and it carries an image description
                    // tag. The 2-second margin absorbs coarse file-system timestamp precision.
                    if (Alphaleonis.Win32.Filesystem.File.Exists(thumbPath) &&
                        Math.Abs((pptLastWriteTime - thumbLastWriteTime).TotalSeconds) <= 2 && 
                        PowerPointHelpers.IsValidThumbSize(thumbPath, isImage) &&
                        ImageHelpers.HasPropertyTagImageDescription(thumbPath))
                    {
                        continue;
                    }

                    if (isImage)
                    {
                        using (var thumb = CreatePictureThumbnail(pptPath))
                        {
                            if (thumb != null)
                            {
                                using (var stream = System.IO.File.Create(thumbPath)) thumb.Save(stream, ImageFormat.Png); // GDI+ under Mono takes no Windows path
                                // Copying the source's write time onto the thumbnail is what makes
                                // the comparison above succeed next time.
                                Alphaleonis.Win32.Filesystem.File.SetCreationTimeUtc(thumbPath, pptLastWriteTime);
                                Alphaleonis.Win32.Filesystem.File.SetLastWriteTimeUtc(thumbPath, pptLastWriteTime);
                            }
                        }

                        continue;
                    }

                    // Opening is not read-only and without a window. A failed open leaves
                    // pptSlides null, so the slide check below skips this item.
                    if (pptPresentation == null)
                    {
                        try
                        {
                            pptPresentation = pptPresentations.Open(pptPath, MsoTriState.msoFalse, MsoTriState.msoFalse,
                                MsoTriState.msoFalse);
                            pptSlides = pptPresentation.Slides;
                            pptPageSetup = pptPresentation.PageSetup;
                        }
                        catch (Exception e)
                        {
                            Helpers.UiHelpers.LogError($@"Error creating thumbnail for slide {slideNo} in file {pptPath}:");
                            Helpers.UiHelpers.ReportError(e, EventLogEntryType.Warning);
                        }
                    }
                    else if (!pptPresentation.FullName.Equals(pptPath))
                    {
                        // When the next item names another file, the current presentation is
                        // closed and its wrappers released before the new one is opened. This
                        // keeps at most one presentation open at a time.
                        pptPresentation.Close();
                        Marshal.ReleaseComObject(pptPageSetup);
                        Marshal.ReleaseComObject(pptSlides);
                        Marshal.ReleaseComObject(pptPresentation);

                        pptPageSetup = null;
                        pptSlides = null;
                        pptPresentation = null;

                        try
                        {
                            pptPresentation = pptPresentations.Open(pptPath, MsoTriState.msoFalse, MsoTriState.msoFalse,
                                MsoTriState.msoFalse);
                            pptSlides = pptPresentation.Slides;
                            pptPageSetup = pptPresentation.PageSetup;
                        }
                        catch (Exception e)
                        {
                            Helpers.UiHelpers.LogError($@"Error creating thumbnail for slide {slideNo} in file {pptPath}:");
                            Helpers.UiHelpers.LogError(e);
                        }
                    }

                    // slideNo must fall within 1 to Count; a missing slideNo attribute defaults to
                    // 1.
                    if (pptSlides != null && pptPageSetup != null && slideNo > 0 && slideNo <= pptSlides.Count)
                    {
                        var pptSlide = pptSlides[slideNo];
                        var pptShapes = pptSlide.Shapes;

                        // Creates the Thumbs folder on demand, since only the image branch's
                        // parent folder is known to exist.
                        Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(Path.GetDirectoryName(thumbPath));

                        // A slide with no shapes produces no thumbnail, and its timestamp is left
                        // untouched.
                        if (pptShapes.Count > 0)
                        {
                            var pptPlaceholders = pptShapes.Placeholders;

                            // Iterating from the last placeholder down keeps indices valid while
                            // shapes are deleted.
                            for (var j = pptPlaceholders.Count; j > 0; j--)
                            {
                                var pptShape = pptPlaceholders[j];

                                if (pptShape.HasTextFrame == MsoTriState.msoTrue)
                                {
                                    var pptTextFrame = pptShape.TextFrame;

                                    // Empty text placeholders without a visible fill are deleted
                                    // so their prompt frames do not show in the thumbnail; filled
                                    // ones stay because they draw something.
                                    if (pptTextFrame.HasText == MsoTriState.msoFalse)
                                    {
                                        var pptFillFormat = pptShape.Fill;

                                        if (pptFillFormat.Visible == MsoTriState.msoFalse)
                                        {
                                            pptShape.Delete();
                                        }

                                        Marshal.ReleaseComObject(pptFillFormat);
                                    }

                                    Marshal.ReleaseComObject(pptTextFrame);
                                }

                                Marshal.ReleaseComObject(pptShape);
                            }

                            Marshal.ReleaseComObject(pptPlaceholders);

                            // Background defaults to white unless backColor is found on the item
                            // or, via GetAttributeRecursive, above it.
                            var backColor = Color.White;
                            var sBackColor = XmlHelpers.GetAttributeRecursive(xMenuItem, "backColor");

                            if (!string.IsNullOrWhiteSpace(sBackColor))
                            {
                                backColor = ColorHelpers.FromHtml(sBackColor);
                            }

                            // The trimmed thumbMode is passed through to
                            // PowerPointHelpers.CreateThumbnail unchanged, and an empty value is
                            // allowed.
                            var thumbMode = xMenuItem.GetAttribute("thumbMode").Trim();

                            var pptShapeRange = pptShapes.Range();

                            var created = PowerPointHelpers.CreateThumbnail(pptSlide, pptShapeRange, pptPageSetup, thumbPath, backColor, thumbMode);

                            Marshal.ReleaseComObject(pptShapeRange);

                            // The write time is only stamped when the helper reports success, so a
                            // failed render is retried on the next run.
                            if (created)
                            {
                                Alphaleonis.Win32.Filesystem.File.SetLastWriteTimeUtc(thumbPath, pptLastWriteTime);
                            }
                        }

                        // Slide and shape wrappers are released per item, while the
                        // presentation-level ones stay alive for reuse.
                        Marshal.ReleaseComObject(pptShapes);
                        Marshal.ReleaseComObject(pptSlide);
                    }
                }
            }

            // The presentation left open by the last processed item is released and closed after
            // all styles are done.
            if (pptPageSetup != null)
            {
                Marshal.ReleaseComObject(pptPageSetup);
            }

            if (pptSlides != null)
            {
                Marshal.ReleaseComObject(pptSlides);
            }

            if (pptPresentation != null)
            {
                pptPresentation.Close();
                Marshal.ReleaseComObject(pptPresentation);
            }

            // Released last, because the presentations above were opened through this collection.
            Marshal.ReleaseComObject(pptPresentations);
        }
    }

    #endregion
}
