/*
 * Turns the choices made in the quick customization form into a user style entry in the
 * Templates.xml file under Paths.User, together with a template presentation under Paths.Templates
 * that carries a RENDAVO_STYLE_ID tag pointing back to that entry. MigrateQuickCustomization
 * converts the older settings-based quick customization into such an entry once. CreateUserStyle
 * adds a new entry and a new template file, and UpdateUserStyle rewrites the entry held in the
 * xStyle field. The layout gallery helpers map between the design and layout attributes in the XML
 * and the checked gallery items. The bullet helpers read bullet formatting from the slide master
 * of PowerPoint's active window. Every path that saves Templates.xml then calls
 * StyleManager.Initialize.
 */
using Alphaleonis.Win32.Filesystem;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Gallery;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using DevExpress.XtraLayout;
using telteZo.Controls;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using PpBulletType = Microsoft.Office.Interop.PowerPoint.PpBulletType;
using System.Runtime.CompilerServices;
using System.Drawing.Imaging;

namespace telteZo.Styles
{
    /// <summary>
    /// Lets the user create PowerPoint templates based on a Master and optionally start a new presentation based on that template.
    /// </summary>
    public partial class QuickCustomizationForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Converts the old quick customization settings into a style entry and a tagged template,
        /// then deletes those settings whether the conversion worked or not, so it only runs its
        /// work once per set of settings.
        /// </summary>
        public static void MigrateQuickCustomization()
        {
            // Each missing or unusable setting throws InvalidOperationException, which the empty
            // catch below treats as "nothing to migrate"; any other exception is logged instead.
            try
            {
                string styleId = Settings.Read("quickCustomizationStyle", "");
                if (string.IsNullOrWhiteSpace(styleId))
                {
                    throw new InvalidOperationException();
                }
                string contentArea = Settings.Read("quickCustomizationContentArea", "");
                if (string.IsNullOrWhiteSpace(contentArea))
                {
                    throw new InvalidOperationException();
                }
                // The content area is stored as four semicolon-separated values in left, top,
                // width, height order; for example "10;20;300;200" splits into four parts, while
                // "10;20;300" has three and stops the migration.
                string[] values = contentArea.Split(';');
                if (values.Length != 4)
                {
                    throw new InvalidOperationException();
                }
                // A stored colour index of 0 counts as missing, because 0 is the default passed to
                // Settings.Read.
                int fillColorIndex = Settings.Read("quickCustomizationFillColor", 0);
                if (fillColorIndex == 0)
                {
                    throw new InvalidOperationException();
                }
                int fontColorIndex = Settings.Read("quickCustomizationFontColor", 0);
                if (fontColorIndex == 0)
                {
                    throw new InvalidOperationException();
                }
                var di = new DirectoryInfo(Paths.Templates);
                if (!di.Exists)
                {
                    throw new InvalidOperationException();
                }
                // When several files match QuickCustomization.*, the one written most recently is
                // used, so a newer .pptx wins over an older copy with a different extension.
                var template = di.GetFiles("QuickCustomization.*").OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault();
                if (template == null)
                {
                    throw new InvalidOperationException();
                }
                // If Templates.xml cannot be loaded, the migration stops here and nothing is
                // written.
                SafeXmlDocument doc = FileHelpers.LoadXmlDocument(Paths.User + "Templates.xml");
                if (doc == null)
                {
                    throw new InvalidOperationException();
                }
                string styleGuid = Guid.NewGuid().ToString();
                string templateGuid = Guid.NewGuid().ToString();
                string templatePath = template.Name;
                string templateName = "Quick Customization";
                // Removes the old template entry with the fixed id, so that after migration only
                // the new style refers to this file.
                var xTemplate = (XmlElement)doc.SelectSingleNode("rendavo/templates/template[@id='QuickCustomization']");
                if (xTemplate != null)
                {
                    xTemplate.ParentNode.RemoveChild(xTemplate);
                }
                var xStyles = (XmlElement)doc.SelectSingleNode("/rendavo/styles");
                if (xStyles == null)
                {
                    xStyles = doc.CreateElement("styles");
                    doc.DocumentElement.AppendChild(xStyles);
                }
                var xStyle = doc.CreateElement("style");
                xStyle.SetAttribute("id", styleGuid);
                xStyle.SetAttribute("parentId", styleId);
                xStyle.SetAttribute("name", templateName);
                xStyle.SetAttribute("description", "");
                // The stored font colour index goes into background1 and the fill colour index
                // goes into accent1, matching the attribute pairing that UpdateUserStyle and
                // CreateUserStyle use.
                xStyle.SetAttribute("background1", fontColorIndex.ToString());
                xStyle.SetAttribute("accent1", fillColorIndex.ToString());
                xStyles.AppendChild(xStyle);
                var xContentArea = doc.CreateElement("drawingarea");
                // The four content area parts are copied as strings without being parsed, so they
                // keep whatever number format they were stored in.
                xContentArea.SetAttribute("left", values[0]);
                xContentArea.SetAttribute("top", values[1]);
                xContentArea.SetAttribute("width", values[2]);
                xContentArea.SetAttribute("height", values[3]);
                xStyle.AppendChild(xContentArea);
                var xTemp = doc.CreateElement("template");
                xTemp.SetAttribute("name", templateName);
                xTemp.SetAttribute("description", "");
                xTemp.SetAttribute("id", templateGuid);
                xTemp.SetAttribute("file", templatePath);
                xStyle.AppendChild(xTemp);
                // The XML is saved and styles are reloaded before PowerPoint is touched, so if
                // tagging the file fails below, the new style entry still exists and the error is
                // only logged.
                doc.Save(Paths.User + "Templates.xml");
                StyleManager.Initialize();
                UiHelpers.ShowMessageBox(
                    resources.GetString("MigrateQuickCustomization_Info"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1,
                    FormLocation.NearCursor,
                    false
                );
                string tempFile = Paths.Templates + templatePath;
                // The template is opened without a window so it can be tagged and saved out of the
                // user's sight.
                Presentation tempPptx = PowerPointHelpers.PptApp.Presentations.Open(tempFile, WithWindow: Microsoft.Office.Core.MsoTriState.msoFalse);
                var tags = tempPptx.Tags;
                // The tag ties the template file to the style entry created above through the new
                // style GUID.
                tags.Add("RENDAVO_STYLE_ID", styleGuid);
                Marshal.ReleaseComObject(tags);
                // SavingFromCode stays true only for the duration of Save, and the finally resets
                // it even if Save throws.
                PowerPointHelpers.SavingFromCode = true;
                try
                {
                    tempPptx.Save();
                }
                finally
                {
                    PowerPointHelpers.SavingFromCode = false;
                }
                tempPptx.Close();
                Marshal.ReleaseComObject(tempPptx);
            }
            catch (InvalidOperationException)
            {
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                // These deletes run after every outcome, including the early
                // InvalidOperationException exits, so partial old settings are cleared as well.
                Settings.Delete("quickCustomizationMode");
                Settings.Delete("quickCustomizationDefaultStyle");
                Settings.Delete("quickCustomizationStyle");
                Settings.Delete("quickCustomizationContentArea");
                Settings.Delete("quickCustomizationFillColor");
                Settings.Delete("quickCustomizationFontColor");
            }
        }

        /// <summary>
        /// Rewrites the existing style element held in the xStyle field from the current form
        /// values, then saves the whole owning document and reloads styles.
        /// </summary>
        private void UpdateUserStyle()
        {
            // StyleEdit must hold a Style; its Id becomes the parent of the edited style.
            string parentId = ((Style)StyleEdit.EditValue).Id;
            string name = NameEdit.Text.Trim();
            xStyle.SetAttribute("parentId", parentId);
            xStyle.SetAttribute("name", name);
            // Each colour attribute stores the integer theme colour index of the last chosen
            // palette colour, not an RGB value.
            xStyle.SetAttribute("background1", ((int)lastFontColorField.PaletteColor.ThemeColorIndex).ToString());
            xStyle.SetAttribute("accent1", ((int)lastFillColorField.PaletteColor.ThemeColorIndex).ToString());
            xStyle.SetAttribute("text1", ((int)lastTextColorField.PaletteColor.ThemeColorIndex).ToString());
            // A non-blank font box wins, otherwise the master font is used; if both are missing,
            // the existing font attribute is left as it was.
            if (!string.IsNullOrWhiteSpace(FontEdit.Text))
            {
                xStyle.SetAttribute("font", FontEdit.Text);
            }
            else if (masterFont != null)
            {
                xStyle.SetAttribute("font", masterFont);
            }
            if (!string.IsNullOrWhiteSpace(FontFarEastEdit.Text))
            {
                xStyle.SetAttribute("fontFarEast", FontFarEastEdit.Text);
            }
            else if (masterFontFarEast != null)
            {
                xStyle.SetAttribute("fontFarEast", masterFontFarEast);
            }
            if (!string.IsNullOrWhiteSpace(FontComplexScriptEdit.Text))
            {
                xStyle.SetAttribute("fontComplexScript", FontComplexScriptEdit.Text);
            }
            else if (masterFontComplexScript != null)
            {
                xStyle.SetAttribute("fontComplexScript", masterFontComplexScript);
            }
            SetLayout(LayoutEdit, xStyle);
            // The style element is expected to already have a drawingarea child, as written by
            // CreateUserStyle or the migration.
            XmlElement xContentArea = (XmlElement)xStyle.SelectSingleNode("./drawingarea");
            // Invariant culture keeps the decimal separator a dot, so a value such as 12.5 is
            // written as "12.5" on any system locale.
            xContentArea.SetAttribute("left", ContentLeft.ToString(CultureInfo.InvariantCulture));
            xContentArea.SetAttribute("top", ContentTop.ToString(CultureInfo.InvariantCulture));
            xContentArea.SetAttribute("width", ContentWidth.ToString(CultureInfo.InvariantCulture));
            xContentArea.SetAttribute("height", ContentHeight.ToString(CultureInfo.InvariantCulture));
            // Styles written by MigrateQuickCustomization have no agenda element, so one is
            // created here on first update.
            XmlElement xAgenda = (XmlElement)xStyle.SelectSingleNode("./agenda");
            if (xAgenda == null)
            {
                xAgenda = xStyle.OwnerDocument.CreateElement("agenda");
                xStyle.AppendChild(xAgenda);
            }
            XmlElement xAgendaArea = (XmlElement)xAgenda.SelectSingleNode("./drawingarea");
            if (xAgendaArea == null)
            {
                xAgendaArea = xStyle.OwnerDocument.CreateElement("drawingarea");
                xAgenda.AppendChild(xAgendaArea);
            }
            SetLayout(AgendaLayoutEdit, xAgenda);
            xAgendaArea.SetAttribute("left", AgendaLeft.ToString(CultureInfo.InvariantCulture));
            xAgendaArea.SetAttribute("top", AgendaTop.ToString(CultureInfo.InvariantCulture));
            xAgendaArea.SetAttribute("width", AgendaWidth.ToString(CultureInfo.InvariantCulture));
            xAgendaArea.SetAttribute("height", AgendaHeight.ToString(CultureInfo.InvariantCulture));
            ((XmlElement)xStyle.SelectSingleNode("./template")).SetAttribute("name", name);
            xStyle.OwnerDocument.Save(Paths.User + "Templates.xml");
            StyleManager.Initialize();
        }

        /// <summary>
        /// Builds a new style entry in memory, copies the active presentation to a new template
        /// file, trims and tags that file, and only then saves Templates.xml; makeDefault also
        /// makes the new file PowerPoint's default template.
        /// </summary>
        private void CreateUserStyle(bool makeDefault)
        {
            string styleGuid = Guid.NewGuid().ToString();
            string parentId = ((Style)StyleEdit.EditValue).Id;
            string templateGuid = Guid.NewGuid().ToString();
            string name = NameEdit.Text.Trim();
            string description = TemplatePath.Text;
            // The template file is named after its own GUID, so each created style gets a distinct
            // file under Paths.Templates.
            string templatePath = templateGuid + ".pptx";
            string tempFile = Paths.Templates + templatePath;
            // Insert style into Templates.xml.
            SafeXmlDocument doc = FileHelpers.LoadXmlDocument(Paths.User + "Templates.xml");
            // With no readable Templates.xml, a new document with just the rendavo root is
            // started, and the styles element is added below.
            if (doc == null)
            {
                doc = new SafeXmlDocument();
                XmlElement xRoot = doc.CreateElement("rendavo");
                doc.AppendChild(xRoot);
            }
            XmlElement xStyles = (XmlElement)doc.SelectSingleNode("/rendavo/styles");
            if (xStyles == null)
            {
                xStyles = doc.CreateElement("styles");
                doc.DocumentElement.AppendChild(xStyles);
            }
            XmlElement xStyle = doc.CreateElement("style");
            xStyle.SetAttribute("id", styleGuid);
            xStyle.SetAttribute("parentId", parentId);
            xStyle.SetAttribute("name", name);
            xStyle.SetAttribute("description", "");
            xStyle.SetAttribute("background1", ((int)lastFontColorField.PaletteColor.ThemeColorIndex).ToString());
            xStyle.SetAttribute("accent1", ((int)lastFillColorField.PaletteColor.ThemeColorIndex).ToString());
            xStyle.SetAttribute("text1", ((int)lastTextColorField.PaletteColor.ThemeColorIndex).ToString());
            // Unlike UpdateUserStyle, when both the font box and the master font are empty, no
            // font attribute is written at all.
            if (!string.IsNullOrWhiteSpace(FontEdit.Text))
            {
                xStyle.SetAttribute("font", FontEdit.Text);
            }
            else if (masterFont != null)
            {
                xStyle.SetAttribute("font", masterFont);
            }
            if (!string.IsNullOrWhiteSpace(FontFarEastEdit.Text))
            {
                xStyle.SetAttribute("fontFarEast", FontFarEastEdit.Text);
            }
            else if (masterFontFarEast != null)
            {
                xStyle.SetAttribute("fontFarEast", masterFontFarEast);
            }
            if (!string.IsNullOrWhiteSpace(FontComplexScriptEdit.Text))
            {
                xStyle.SetAttribute("fontComplexScript", FontComplexScriptEdit.Text);
            }
            else if (masterFontComplexScript != null)
            {
                xStyle.SetAttribute("fontComplexScript", masterFontComplexScript);
            }
            // Writes design and layout from the content layout gallery; with nothing selected, the
            // style gets neither attribute.
            SetLayout(LayoutEdit, xStyle);
            xStyles.AppendChild(xStyle);
            XmlElement xContentArea = doc.CreateElement("drawingarea");
            xContentArea.SetAttribute("left", ContentLeft.ToString(CultureInfo.InvariantCulture));
            xContentArea.SetAttribute("top", ContentTop.ToString(CultureInfo.InvariantCulture));
            xContentArea.SetAttribute("width", ContentWidth.ToString(CultureInfo.InvariantCulture));
            xContentArea.SetAttribute("height", ContentHeight.ToString(CultureInfo.InvariantCulture));
            xStyle.AppendChild(xContentArea);
            XmlElement xAgenda = doc.CreateElement("agenda");
            XmlElement xAgendaArea = doc.CreateElement("drawingarea");
            SetLayout(AgendaLayoutEdit, xAgenda);
            xAgendaArea.SetAttribute("left", AgendaLeft.ToString(CultureInfo.InvariantCulture));
            xAgendaArea.SetAttribute("top", AgendaTop.ToString(CultureInfo.InvariantCulture));
            xAgendaArea.SetAttribute("width", AgendaWidth.ToString(CultureInfo.InvariantCulture));
            xAgendaArea.SetAttribute("height", AgendaHeight.ToString(CultureInfo.InvariantCulture));
            xAgenda.AppendChild(xAgendaArea);
            xStyle.AppendChild(xAgenda);
            XmlElement xTemp = doc.CreateElement("template");
            xTemp.SetAttribute("name", name);
            xTemp.SetAttribute("description", "");
            xTemp.SetAttribute("id", templateGuid);
            xTemp.SetAttribute("file", templatePath);
            xStyle.AppendChild(xTemp);
            XmlElement xLevels = doc.CreateElement("levels");
            // Fills the levels element from the body text style of the active slide's master; if
            // that read fails, only an empty level 1 is added.
            AppendBulletAndNumberingXml(xLevels);
            xStyle.AppendChild(xLevels);
            // COM references are kept in locals so the finally block can release every one that
            // was obtained, in reverse order.
            Presentation newPptx = null;
            Microsoft.Office.Interop.PowerPoint.Presentations pptxs = null;
            Presentation tempPptx = null;
            Microsoft.Office.Interop.PowerPoint.Slides slds = null;
            Microsoft.Office.Interop.PowerPoint.Slides slds2 = null;
            Microsoft.Office.Interop.PowerPoint.Tags tags = null;
            try
            {
                // Create new Presentation
                Directory.CreateDirectory(Paths.Templates);
                newPptx = PowerPointHelpers.PptApp.ActivePresentation;
                // The active presentation is saved as a copy in Open XML format, so the template
                // starts from its current masters and slides.
                PowerPointHelpers.SaveCopyAs(newPptx, tempFile, PpSaveAsFileType.ppSaveAsOpenXMLPresentation, MsoTriState.msoTriStateMixed, MsoTriState.msoFalse);
                pptxs = PowerPointHelpers.PptApp.Presentations;
                tempPptx = pptxs.Open(tempFile, WithWindow: MsoTriState.msoFalse);
                slds = tempPptx.Slides;
                // Slides beyond slideCount are removed from the hidden copy and from the
                // presentation in the pptx field alike.
                DeleteSampleSlides(slds);
                slds2 = pptx.Slides;
                DeleteSampleSlides(slds2);
                tags = tempPptx.Tags;
                // The tag links the new template file to the new style entry through styleGuid.
                tags.Add("RENDAVO_STYLE_ID", styleGuid);
                PowerPointHelpers.SavingFromCode = true;
                try
                {
                    tempPptx.Save();
                }
                finally
                {
                    PowerPointHelpers.SavingFromCode = false;
                }
                if (makeDefault)
                {
                    // MakeDefault receives the copy after it has been saved, so the default
                    // template has the trimmed slides and the tag.
                    PowerPointHelpers.MakeDefault(tempPptx);
                }
                // Closed through ClosePresentation so the closing flag is set while PowerPoint
                // closes the copy.
                ClosePresentation(tempPptx);
                if (!forceCurrent)
                {
                    // Unless forceCurrent is set, the template is reopened as an untitled
                    // presentation in a window, so the user starts a new presentation based on it
                    // without overwriting the template file.
                    pptxs.Open(tempFile, WithWindow: MsoTriState.msoTrue, Untitled: MsoTriState.msoTrue);
                }
                // Templates.xml is written only after all PowerPoint steps succeeded; an exception
                // above skips this save and the style entry is not added.
                doc.Save(Paths.User + "Templates.xml");
                StyleManager.Initialize();
            }
            finally
            {
                if (tags != null)
                {
                    Marshal.ReleaseComObject(tags);
                }
                if (slds2 != null)
                {
                    Marshal.ReleaseComObject(slds2);
                }
                if (slds != null)
                {
                    Marshal.ReleaseComObject(slds);
                }
                if(tempPptx != null)
                {
                    Marshal.ReleaseComObject(tempPptx);
                }
                if (pptxs != null)
                {
                    Marshal.ReleaseComObject(pptxs);
                }
                if (newPptx != null)
                {
                    Marshal.ReleaseComObject(newPptx);
                }
            }
        }

        /// <summary>
        /// Returns the first DesignLayout in a gallery edit value; a value that is not a
        /// List&lt;object&gt;, or a list with no DesignLayout, gives null.
        /// </summary>
        private DesignLayout GetDesignLayout(object editValue)
        {
            var items = editValue as List<object>;
            if (items == null)
            {
                return null;
            }
            return items.OfType<DesignLayout>().FirstOrDefault();
        }

        /// <summary>
        /// Replaces the checked gallery items with the item whose value equals dl; when no item
        /// matches, the gallery ends with nothing checked.
        /// </summary>
        private void SetLayout(PopupGalleryEdit edit, DesignLayout dl)
        {
            edit.CheckedItems.Clear();
            var item = edit.Properties.Gallery.GetItemByValue(dl);
            if (item != null)
            {
                edit.CheckedItems.Add(item);
            }
        }

        /// <summary>
        /// Unlike SetLayout, this checks the given item directly without looking it up by value.
        /// </summary>
        private void SetLayoutItem(PopupGalleryEdit edit, GalleryItem item)
        {
            edit.CheckedItems.Clear();
            edit.CheckedItems.Add(item);
        }

        /// <summary>
        /// Selects the gallery item described by an XML element, trying the design and layout
        /// attributes first, then a 1-based layoutIndex attribute, then defaultValue, and at last
        /// the first item of the first group.
        /// </summary>
        private void GetLayout(PopupGalleryEdit edit, XmlElement xElement, DesignLayout defaultValue = null)
        {
            string design = xElement.GetAttribute("design");
            string layout = xElement.GetAttribute("layout");
            var dl = new DesignLayout(design, layout);
            if (edit.Properties.Gallery.GetItemByValue(dl) != null)
            {
                SetLayout(edit, dl);
            }
            else
            {
                // -1 is the fallback passed to ParseInt, used for an absent or unparsable
                // layoutIndex.
                int layoutIndex = FileHelpers.ParseInt(xElement.GetAttribute("layoutIndex"), -1);
                if (layoutIndex == -1)
                {
                    if (defaultValue != null)
                    {
                        SetLayout(edit, defaultValue);
                    }
                }
                else
                {
                    // layoutIndex counts from 1 while Items counts from 0, so a layoutIndex of 3
                    // selects Items[2] of the first group.
                    SetLayoutItem(edit, edit.Properties.Gallery.Groups[0].Items[layoutIndex - 1]);
                }
            }
            // Also covers a defaultValue that matched no gallery item, so the gallery never stays
            // without a checked item.
            if (edit.CheckedItems.Count == 0)
            {
                SetLayoutItem(edit, edit.Properties.Gallery.Groups[0].Items[0]);
            }
        }

        /// <summary>
        /// Writes the selected gallery layout into an element; removing layoutIndex makes GetLayout
        /// read design and layout on the next load instead of the older index.
        /// </summary>
        private void SetLayout(PopupGalleryEdit edit, XmlElement xElement)
        {
            DesignLayout dl = GetDesignLayout(edit.EditValue);
            if (dl != null)
            {
                xElement.SetAttribute("design", dl.Design);
                xElement.SetAttribute("layout", dl.Layout);
                xElement.RemoveAttribute("layoutIndex");
            }
        }

        /// <summary>
        /// Sets the closing flag only for the duration of Close; the finally clears it even when
        /// Close throws.
        /// </summary>
        private void ClosePresentation(Presentation pptx)
        {
            try
            {
                closing = true;
                pptx.Close();
            }
            finally
            {
                closing = false;
            }
        }

        /// <summary>
        /// Deletes every slide after the first slideCount slides, working from the end so deleting
        /// a slide does not shift the indices still to visit; with 5 slides and slideCount 2,
        /// slides 5, 4 and 3 are deleted.
        /// </summary>
        private void DeleteSampleSlides(Microsoft.Office.Interop.PowerPoint.Slides slds)
        {
            for (int i = slds.Count; i > slideCount; i--)
            {
                Slide sld = null;
                // A slide that cannot be fetched or deleted is skipped and the loop goes on with
                // the next lower index.
                try
                {
                    sld = slds[i];
                    sld.Delete();
                }
                catch
                {
                }
                finally
                {
                    if (sld != null)
                    {
                        Marshal.ReleaseComObject(sld);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the bullet of the first body text level from 1 to 9 that has an unnumbered
        /// bullet, read from the master of the slide shown in PowerPoint's active window; returns
        /// null when no level has one or when any COM call fails.
        /// </summary>
        private Bullet GetBullet()
        {
            Bullet bullet = null;
            DocumentWindow wnd = null;
            Microsoft.Office.Interop.PowerPoint.View view = null;
            Slide sld = null;
            Master m = null;
            TextStyles ts = null;
            TextStyle style = null;
            TextStyleLevels levels = null;
            try
            {
                wnd = PowerPointHelpers.PptApp.ActiveWindow;
                view = wnd.View;
                // The cast assumes the active view shows a slide; otherwise the exception is
                // caught below and null is returned.
                sld = (Slide)view.Slide;
                m = sld.Master;
                ts = m.TextStyles;
                style = ts[PpTextStyleType.ppBodyStyle];
                levels = style.Levels;
                for (int i = 1; i <= 9; i++)
                {
                    TextStyleLevel level = levels[i];
                    ParagraphFormat pf = level.ParagraphFormat;
                    BulletFormat format = pf.Bullet;
                    if (format.Type == PpBulletType.ppBulletUnnumbered)
                    {
                        Microsoft.Office.Interop.PowerPoint.Font font = format.Font;
                        // Colour is taken from the bullet font and stored in its XML form through
                        // ToXml.
                        bullet = new Bullet(
                            font.Name,
                            format.Character,
                            format.UseTextColor == Microsoft.Office.Core.MsoTriState.msoTrue,
                            format.UseTextFont == Microsoft.Office.Core.MsoTriState.msoTrue,
                            format.RelativeSize,
                            font.Color.ToXml());
                        Marshal.ReleaseComObject(font);
                    }
                    Marshal.ReleaseComObject(format);
                    Marshal.ReleaseComObject(pf);
                    Marshal.ReleaseComObject(level);
                    // The loop stops at the first level that produced a bullet, so lower levels
                    // win over higher ones.
                    if (bullet != null)
                    {
                        break;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (levels != null)
                {
                    Marshal.ReleaseComObject(levels);
                }
                if (style != null)
                {
                    Marshal.ReleaseComObject(style);
                }
                if (ts != null)
                {
                    Marshal.ReleaseComObject(ts);
                }
                if (m != null)
                {
                    Marshal.ReleaseComObject(m);
                }
                if (sld != null)
                {
                    Marshal.ReleaseComObject(sld);
                }
                if (view != null)
                {
                    Marshal.ReleaseComObject(view);
                }
                if (wnd != null)
                {
                    Marshal.ReleaseComObject(wnd);
                }
            }
            return bullet;
        }

        /// <summary>
        /// Adds a single level element with index 1 to xLevels and fills it from the first body
        /// text level, 1 to 9, of the active slide's master that has a numbered or unnumbered
        /// bullet.
        /// </summary>
        private void AppendBulletAndNumberingXml(XmlElement xLevels)
        {
            XmlElement xLevel = xLevels.OwnerDocument.CreateElement("level");
            xLevel.SetAttribute("index", "1");
            xLevels.AppendChild(xLevel);

            DocumentWindow wnd = null;
            Microsoft.Office.Interop.PowerPoint.View view = null;
            Slide sld = null;
            Master m = null;
            TextStyles ts = null;
            TextStyle style = null;
            TextStyleLevels levels = null;
            try
            {
                wnd = PowerPointHelpers.PptApp.ActiveWindow;
                view = wnd.View;
                sld = (Slide)view.Slide;
                m = sld.Master;
                ts = m.TextStyles;
                style = ts[PpTextStyleType.ppBodyStyle];
                levels = style.Levels;
                bool bulletFound = false;
                for (int i = 1; i <= 9; i++)
                {
                    TextStyleLevel level = levels[i];
                    ParagraphFormat pf = level.ParagraphFormat;
                    BulletFormat format = pf.Bullet;
                    // Numbered and unnumbered bullets are treated alike: both produce a bullet and
                    // a numbering child from the same BulletFormat.
                    if (format.Type == PpBulletType.ppBulletNumbered || format.Type == PpBulletType.ppBulletUnnumbered)
                    {
                        Microsoft.Office.Interop.PowerPoint.Font font = format.Font;
                        XmlElement xBullet = xLevel.OwnerDocument.CreateElement("bullet");
                        xBullet.SetAttribute("font", font.Name);
                        xBullet.SetAttribute("character", format.Character.ToString());
                        // Tri-state flags are written as "1" only for msoTrue and "0" for every
                        // other value.
                        xBullet.SetAttribute("useTextColor", format.UseTextColor == Microsoft.Office.Core.MsoTriState.msoTrue ? "1" : "0");
                        xBullet.SetAttribute("useTextFont", format.UseTextFont == Microsoft.Office.Core.MsoTriState.msoTrue ? "1" : "0");
                        xBullet.SetAttribute("relativeSize", format.RelativeSize.ToString(CultureInfo.InvariantCulture));
                        xBullet.SetAttribute("color", font.Color.ToXml());
                        xLevel.AppendChild(xBullet);
                        XmlElement xNumbering = xLevel.OwnerDocument.CreateElement("numbering");
                        xNumbering.SetAttribute("useTextColor", format.UseTextColor == Microsoft.Office.Core.MsoTriState.msoTrue ? "1" : "0");
                        xNumbering.SetAttribute("relativeSize", format.RelativeSize.ToString(CultureInfo.InvariantCulture));
                        xNumbering.SetAttribute("color", font.Color.ToXml());
                        // The numbering style is stored as the integer value of the PowerPoint
                        // numbering style enum.
                        xNumbering.SetAttribute("style", ((int)format.Style).ToString());
                        xLevel.AppendChild(xNumbering);
                        // Records which master level supplied the formatting; if level 1 has no
                        // bullet and level 2 does, firstBulletLevel becomes "2" while the level
                        // element's index stays "1".
                        xLevels.SetAttribute("firstBulletLevel", i.ToString());
                        Marshal.ReleaseComObject(font);
                        bulletFound = true;
                    }
                    Marshal.ReleaseComObject(format);
                    Marshal.ReleaseComObject(pf);
                    Marshal.ReleaseComObject(level);
                    // Only the first bulleted level is read, so the level element gets at most one
                    // bullet and one numbering child.
                    if (bulletFound)
                    {
                        break;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (levels != null)
                {
                    Marshal.ReleaseComObject(levels);
                }
                if (style != null)
                {
                    Marshal.ReleaseComObject(style);
                }
                if (ts != null)
                {
                    Marshal.ReleaseComObject(ts);
                }
                if (m != null)
                {
                    Marshal.ReleaseComObject(m);
                }
                if (sld != null)
                {
                    Marshal.ReleaseComObject(sld);
                }
                if (view != null)
                {
                    Marshal.ReleaseComObject(view);
                }
                if (wnd != null)
                {
                    Marshal.ReleaseComObject(wnd);
                }
            }
        }
    }
}
