/*
 * Imports a user-chosen PowerPoint file into a new presentation built from a style template,
 * copying each slide onto a matching layout through the PowerPoint object model. ShowImportWizard
 * picks the template and the file, and Import does the work. For each source slide, Import finds a
 * target layout through rules in the style's ImportWizard.xml. It then moves title, subtitle,
 * footer and mapped placeholder text, pastes the remaining shapes through the clipboard, and can
 * rescale them into a drawing area. Finally it rewrites bullets, fonts, font sizes and colors.
 * Almost every COM object taken from PowerPoint is released explicitly once it is no longer
 * needed, and a failing slide is recorded while the rest of the import continues.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Alphaleonis.Win32.Filesystem;
using telteZo.Forms;
using telteZo.Helpers;
using telteZo.Styles;
using Microsoft.Office.Core;
using PPt = Microsoft.Office.Interop.PowerPoint;
using Runtime = System.Runtime;

namespace telteZo.Modules.ImportWizard
{
    /// <summary>
    /// Module that serves the "ShowImportWizard" command; all state of one import lives in local
    /// variables of Import, so nothing is kept between runs.
    /// </summary>
    public class ImportWizard : Module
    {
        public const int SLIDE_LIMIT = 1000;

        /// <summary>
        /// Only the id "ShowImportWizard" starts the wizard; any other id is ignored, and sender
        /// and tag are not used.
        /// </summary>
        public override void Execute(string id, object sender, string tag)
        {
            if (id == "ShowImportWizard")
            {
                ShowImportWizard();
            }
        }

        /// <summary>
        /// Runs the interactive part: it collects the usable templates, lets the user choose one
        /// when there is more than one, asks for a source file and hands both to Import.
        /// </summary>
        protected void ShowImportWizard()
        {
            // gather templates
            var templates = new List<Template>();
            // Styles marked Hidden or QCW are skipped entirely.
            foreach (var style in StyleManager.Styles.Values.Where(s => !(s.Hidden || s.QCW)))
            {
                // A style qualifies only when an ImportWizard.xml exists in its folder; LoadXml
                // later reads the same file through FileHelpers.
                if (!File.Exists(style.Path + "ImportWizard.xml")) continue;
                // Content templates are left out, and user templates count only when their Id is
                // blank or whitespace.
                foreach (var template in style.Templates.Where(t => !t.Content && (!t.User || String.IsNullOrWhiteSpace(t.Id))))
                {
                    templates.Add(template);
                }
            }

            // check for supported templates
            if (templates.Count == 0)
            {
                // With no qualifying template the user gets an information message and nothing
                // else happens.
                UiHelpers.ShowInformation(ResourceManager.GetString("NotSupported"));
                return;
            }

            Template selectedTemplate;
            // A single candidate is used directly, so the selection form is shown only for two or
            // more templates.
            if (templates.Count == 1)
            {
                selectedTemplate = templates[0];
            }
            else
            {
                // select template
                using (var frm = new ImportWizardForm())
                {
                    // The form is placed near the mouse cursor before it opens modally; its
                    // SelectedTemplate is read after it closes and may be null, which ends the
                    // wizard.
                    UiHelpers.ShowFormNearCursor(frm);
                    frm.ShowDialog();
                    selectedTemplate = frm.SelectedTemplate;
                }
            }

            // selected template?
            if (selectedTemplate == null) return;

            // select file to import
            using (var ofd = new OpenFileDialog())
            {
                ofd.Filter = ResourceManager.GetString("OpenFileDialog_Filter");
                ofd.Title = ResourceManager.GetString("OpenFileDialog_Title");
                if (ofd.ShowDialog() != DialogResult.OK) return;
                var fileName = ofd.FileName;
                // The extension check lowercases the name and then compares ordinally, so
                // "Deck.PPTX" is accepted; any extension other than .pptx, .pptm, .potx or .potm
                // ends the wizard with no message.
                if (!(fileName.ToLower().EndsWith(".pptx", StringComparison.Ordinal) || fileName.ToLower().EndsWith(".pptm", StringComparison.Ordinal) || fileName.ToLower().EndsWith(".potx", StringComparison.Ordinal) || fileName.ToLower().EndsWith(".potm", StringComparison.Ordinal))) return;

                // Import runs while the dialog object is still inside its using block; the dialog
                // itself has already closed at this point.
                Import(fileName, selectedTemplate);
            }
        }

        /// <summary>
        /// Returns the style's ImportWizard.xml, or null after telling the user the style is not
        /// supported, either when that XML cannot be loaded or when the template file itself is
        /// missing.
        /// </summary>
        protected SafeXmlDocument LoadXml(Template template)
        {
            var xdoc = FileHelpers.LoadXmlDocumentInStyle(template.Style, "ImportWizard.xml");
            // Both conditions are checked together, so a template whose file was removed is
            // rejected even if its style still has the XML.
            if (xdoc == null || !File.Exists(template.Path))
            {
                UiHelpers.ShowInformation(ResourceManager.GetString("StyleNotSupported"));
                return null;
            }
            return xdoc;
        }

        /// <summary>
        /// Builds the destination presentation slide by slide. Errors on one slide are collected
        /// and reported together at the end, while errors outside the slide loop go to
        /// UiHelpers.ReportError. The destination presentation is shown in a new window in the
        /// finally block, so even a partly failed import stays visible to the user.
        /// </summary>
        protected virtual void Import(string filename, Template template)
        {
            // load xml
            var xdocIWz = LoadXml(template);
            if (xdocIWz == null) return;
            // Indents.xml is optional: without it xLevels stays null and FixTexts skips the bullet
            // formatting.
            var xdocIdt = FileHelpers.LoadXmlDocumentInStyle(template.Style, "Indents.xml");
            XmlElement xLevels = null;
            // Only the first "/rendavo/levels" element is used, and it is passed unchanged to
            // FormatHelpers.FormatBullets.
            if (xdocIdt != null) xLevels = (XmlElement)xdocIdt.SelectSingleNode("/rendavo/levels");

            // These references are declared outside the try block so that the outer finally can
            // release each one that was actually obtained, in any order of failure.
            Progress progress = null;
            PPt.Presentations presentations = null;
            PPt.Presentation srcPptPres = null;
            PPt.Slides srcPptSlds = null;
            PPt.PageSetup srcPptSldSet = null;
            PPt.Tags srcPptTgs = null;
            PPt.Presentation dstPptPres = null;
            PPt.PageSetup dstPptSldSet = null;
            PPt.Designs dstPptDns = null;
            PPt.Slides dstPptSlds = null;
            PPt.Tags dstPptTgs = null;
            // Maps every custom layout of the destination presentation to the design that owns it;
            // the layout matching looks up names in this map and the finally block releases both
            // keys and values.
            var designs = new Dictionary<PPt.CustomLayout, PPt.Design>();
            // Each exception caught for one slide is added here; errorslides holds the matching
            // source slide numbers at the same positions.
            var errors = new List<Exception>();
            var errorslides = new List<int>();

            // Any exception before or between slides, such as a file that will not open, ends the
            // import and is reported as a warning; the finally block still cleans up.
            try
            {
                // open source presentation
                presentations = PowerPointHelpers.PptApp.Presentations;
                // The three msoFalse arguments open the source file as neither read-only nor
                // untitled, and without a window, so the user never sees it.
                srcPptPres = presentations.Open(filename, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
                srcPptSlds = srcPptPres.Slides;
                srcPptSldSet = srcPptPres.PageSetup;

                // open empty presentation based on selected template
                dstPptPres = PowerPointHelpers.OpenEmptyPresentation(template.Path, MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoFalse);
                // The slides, page setup and tag collections of both presentations are kept for
                // the whole import, because every slide needs them and the finally block releases
                // them once.
                dstPptDns = dstPptPres.Designs;
                dstPptSlds = dstPptPres.Slides;
                dstPptSldSet = dstPptPres.PageSetup;
                srcPptTgs = srcPptPres.Tags;
                dstPptTgs = dstPptPres.Tags;
                // Tag indexes in PowerPoint start at 1, so the loop runs from 1 to Count
                // inclusive.
                for (var t = 1; t <= srcPptTgs.Count; t++)
                {
                    var key = srcPptTgs.Name(t);
                    // The RENDAVO_STYLE_ID tag is the only presentation tag not carried over;
                    // every other name and value pair is added to the destination presentation.
                    if (key == "RENDAVO_STYLE_ID") continue;
                    var val = srcPptTgs.Value(t);
                    dstPptTgs.Add(key, val);
                }

                // gather designs
                foreach (PPt.Design design in dstPptDns)
                {
                    // The slide master is needed only to enumerate its layouts, so it is released
                    // at once; the design itself stays referenced as a dictionary value.
                    var master = design.SlideMaster;
                    foreach (PPt.CustomLayout cl in master.CustomLayouts)
                    {
                        // Dictionary.Add throws on a duplicate key, but each CustomLayout object
                        // is enumerated once per master, so every layout is added once.
                        designs.Add(cl, design);
                    }
                    // The design stays referenced because it is still stored as a dictionary
                    // value; only the master is released here.
                    Runtime.InteropServices.Marshal.ReleaseComObject(master);
                }

                // show progress
                progress = new Progress(false);
                // The progress window starts at 0 of the source slide count; the per-slide finally
                // block advances it after each slide, whether that slide succeeded or failed.
                progress.Heading = ResourceManager.GetString("Import_Progress_Heading");
                // The resource string receives two arguments: the number of slides done and the
                // total.
                progress.Info = String.Format(ResourceManager.GetString("Import_Progress_Info"), 0, srcPptSlds.Count);
                progress.Title = ResourceManager.GetString("Import_Progress_Title");
                progress.Show();

                // go through slides
                foreach (PPt.Slide srcPptSld in srcPptSlds)
                {
                    // Every COM reference of one slide starts as null, so the finally block below
                    // releases exactly those that were obtained before a possible exception.
                    PPt.CustomLayout srcLayout = null;
                    PPt.Design srcMaster = null;
                    PPt.Slide dstPptSld = null;
                    PPt.Shapes srcPptShps = null;
                    PPt.Shapes dstPptShps = null;
                    PPt.Shape srcPptTtl = null, dstPptTtl = null;
                    PPt.Shape srcPptSbt = null, dstPptSbt = null;
                    PPt.Shape srcPptFtr = null, dstPptFtr = null;
                    PPt.Placeholders srcPptPhs = null;
                    PPt.Placeholders dstPptPhs = null;
                    PPt.ShapeRange srcPptShpsRng = null;
                    PPt.Tags srcTgs = null;
                    PPt.Tags dstTgs = null;

                    // Any exception in here, including the "no target layout" one, marks only this
                    // slide as failed; the loop then moves on to the next source slide.
                    try
                    {
                        // Both mapping flags are reset to true further down before the XML can
                        // override them; thinkCell turns true when a shape that
                        // PowerPointHelpers.IsThinkCellShape accepts appears among the destination
                        // shapes.
                        var mapTitle = false;
                        var mapSubtitle = false;
                        // When thinkCell is set, both the rescaling step and the later FixShape
                        // pass are skipped for the slide.
                        var thinkCell = false;
                        // Holds the first layout rule that both resolves to a destination layout
                        // and matches the source slide; null afterwards means the slide cannot be
                        // placed.
                        XmlElement xLayout = null;

                        // get target layout
                        srcLayout = srcPptSld.CustomLayout;
                        // The design of the source layout supplies the master name that two-part
                        // patterns are matched against.
                        srcMaster = srcLayout.Design;
                        PPt.CustomLayout dstLayout = null;
                        // Rules are tried in document order and the first full match wins, so more
                        // specific rules must come before general ones in ImportWizard.xml.
                        foreach (XmlElement x in xdocIWz.SelectNodes("/rendavo/layouts/layout"))
                        {
                            var name = x.GetAttribute("name");
                            // The name attribute is split on '¦': one part names a destination
                            // layout in any design, and two parts name a design and then a layout,
                            // such as "Main¦Title Slide".
                            var nameParts = name.Split('¦');
                            // A name with three or more parts matches neither branch; dstLayout
                            // then keeps its value from the previous rule, or stays null if there
                            // was none.
                            if (nameParts.Length == 1)
                            {
                                // FirstOrDefault on the dictionary yields a default pair when
                                // nothing matches, and its Key is then null, which the next check
                                // catches.
                                dstLayout = designs.FirstOrDefault(kvp => kvp.Key.Name == nameParts[0]).Key;
                            }
                            else if (nameParts.Length == 2)
                            {
                                // Both the design name and the layout name must be equal; the
                                // comparison is exact and case-sensitive.
                                dstLayout = designs.FirstOrDefault(kvp => kvp.Value.Name == nameParts[0] && kvp.Key.Name == nameParts[1]).Key;
                            }
                            // A rule whose destination layout does not exist in this template is
                            // skipped, even if its pattern would match the source slide.
                            if (dstLayout == null) continue;
                            // The pattern attribute is also split on '¦': one part is a regular
                            // expression for the source layout name, and two parts test the source
                            // master name and then the layout name. Regex.IsMatch matches anywhere
                            // in the name unless the pattern is anchored.
                            var patterns = x.GetAttribute("pattern").Split('¦');
                            // With two pattern parts, both expressions must match; a pattern with
                            // any other number of parts never matches.
                            if ((patterns.Length == 1 && Regex.IsMatch(srcLayout.Name, patterns[0])) ||
                                (patterns.Length == 2 && Regex.IsMatch(srcMaster.Name, patterns[0]) && Regex.IsMatch(srcLayout.Name, patterns[1])))
                            {
                                xLayout = x;
                                break;
                            }
                        }
                        // The exception text names the source layout and master, so the log shows
                        // which layout rule is missing.
                        if (xLayout == null) throw new Exception(String.Format("No target layout for source layout '{0}' in master '{1}' found.", srcLayout.Name, srcMaster.Name));

                        // create new destination slide
                        dstPptSld = dstPptSlds.AddSlide(dstPptSlds.Count + 1, dstLayout);
                        // From here on srcPptShps and dstPptShps are the working shape collections
                        // of both slides; the title, subtitle, footer and placeholder steps below
                        // all search them.
                        srcPptShps = srcPptSld.Shapes;
                        dstPptShps = dstPptSld.Shapes;

                        // tags
                        srcTgs = srcPptSld.Tags;
                        // All tags of the source slide are copied to the new slide without
                        // filtering, unlike the presentation tags above.
                        dstTgs = dstPptSld.Tags;
                        // Tag indexes start at 1, so the loop covers 1 to Count inclusive.
                        for (var i = 1; i <= srcTgs.Count; i++)
                        {
                            dstTgs.Add(srcTgs.Name(i), srcTgs.Value(i));
                        }

                        // get placeholder options
                        {
                            // The placeholders element is taken from the layout rule first and
                            // otherwise from the document root; see GetXmlElement.
                            var placeholders = GetXmlElement(xLayout, "placeholders");
                            // Title and subtitle mapping default to on, so a layout rule without a
                            // placeholders element maps both.
                            mapTitle = true;
                            mapSubtitle = true;
                            if (placeholders != null)
                            {
                                // FileHelpers.ParseBool receives true as its fallback, so a
                                // missing mapTitle or mapSubtitle attribute keeps the mapping on.
                                mapTitle = FileHelpers.ParseBool(placeholders.GetAttribute("mapTitle"), true);
                                mapSubtitle = FileHelpers.ParseBool(placeholders.GetAttribute("mapSubtitle"), true);
                            }

                            // map title
                            srcPptTtl = srcPptShps.HasTitle == MsoTriState.msoTrue ? srcPptShps.Title : null;
                            // The title references are kept even when mapTitle is off, because
                            // titleBottom below is used later during rescaling.
                            dstPptTtl = dstPptShps.HasTitle == MsoTriState.msoTrue ? dstPptShps.Title : null;
                            // titleBottom is the lower edge of the source title, such as 40 + 60 =
                            // 100 points; Single.MinValue marks a slide without a title and turns
                            // the title test in the transform loop off.
                            var titleBottom = srcPptTtl != null ? srcPptTtl.Top + srcPptTtl.Height : Single.MinValue;
                            // CopyText deletes the source title after copying its text, so the
                            // shape copy step below will not paste the title a second time.
                            if (mapTitle && srcPptTtl != null && dstPptTtl != null)
                            {
                                CopyText(srcPptTtl, dstPptTtl);
                            }

                            // find subtitle and footer placeholder
                            dstPptSbt = FindSubtitle(dstPptShps);
                            // FindSubtitle and FindFooter hand back a shape that the caller owns;
                            // the per-slide finally releases all four.
                            srcPptSbt = FindSubtitle(srcPptShps);
                            // As with the title, the source subtitle is deleted after its text is
                            // moved, but srcPptSbt stays non-null, which the later titleBottom
                            // test relies on.
                            if (mapSubtitle && srcPptSbt != null && dstPptSbt != null)
                            {
                                CopyText(srcPptSbt, dstPptSbt);
                            }
                            // Footer text is always mapped when both slides have a footer
                            // placeholder; there is no XML switch for it.
                            dstPptFtr = FindFooter(dstPptShps);
                            srcPptFtr = FindFooter(srcPptShps);
                            // The source footer is deleted after the copy, and other footer
                            // placeholders are excluded in the copy step anyway.
                            if (srcPptFtr != null && dstPptFtr != null)
                            {
                                CopyText(srcPptFtr, dstPptFtr);
                            }

                            // map explicit placeholders based on position
                            if (placeholders != null)
                            {
                                // Each placeholder rule pairs an area on the source slide with an
                                // area on the destination slide, each given as x, y, width and
                                // height.
                                foreach (XmlElement placeholder in placeholders.SelectNodes("placeholder"))
                                {
                                    // FileHelpers.ParseFloatList turns the attribute into a list;
                                    // FindPlaceholder returns null unless it holds exactly four
                                    // values.
                                    var src = FileHelpers.ParseFloatList(placeholder.GetAttribute("sourceArea"));
                                    var dst = FileHelpers.ParseFloatList(placeholder.GetAttribute("destinationArea"));
                                    // The two flags are passed on so that title and subtitle
                                    // placeholders are not picked up again when they are mapped
                                    // separately.
                                    var srcPptPh = FindPlaceholder(srcPptShps, src, mapTitle, mapSubtitle);
                                    var dstPptPh = FindPlaceholder(dstPptShps, dst, mapTitle, mapSubtitle);
                                    // Because CopyText deletes the source shape, the following
                                    // shape copy does not carry this text over a second time.
                                    if (srcPptPh != null && dstPptPh != null)
                                    {
                                        CopyText(srcPptPh, dstPptPh);
                                    }
                                    // Both found shapes are released here at once, since
                                    // FindPlaceholder hands over ownership.
                                    if (dstPptPh != null) Runtime.InteropServices.Marshal.ReleaseComObject(dstPptPh);
                                    if (srcPptPh != null) Runtime.InteropServices.Marshal.ReleaseComObject(srcPptPh);
                                }
                            }

                            // copy shapes
                            {
                                // Collects the 1-based indexes of the source shapes that will be
                                // copied; a shape is added only when it is not excluded below.
                                var shapes2Exclude = new List<int>();
                                // Shapes deleted by CopyText are already gone at this point, so
                                // Count and the indexes reflect the remaining shapes.
                                for (int i = 1; i <= srcPptShps.Count; i++)
                                {
                                    var srcPptShp = srcPptShps[i];
                                    var exclude = false;
                                    // Only placeholders can be excluded; every other shape type is
                                    // copied.
                                    if (srcPptShp.Type == MsoShapeType.msoPlaceholder)
                                    {
                                        var phf = srcPptShp.PlaceholderFormat;
                                        // Slide number, footer and date placeholders are never
                                        // pasted; the destination layout supplies its own.
                                        if (phf.Type == PPt.PpPlaceholderType.ppPlaceholderSlideNumber ||
                                            phf.Type == PPt.PpPlaceholderType.ppPlaceholderFooter ||
                                            phf.Type == PPt.PpPlaceholderType.ppPlaceholderDate)
                                        {
                                            exclude = true;
                                        }
                                        else if (phf.ContainedType == MsoShapeType.msoTextBox || phf.ContainedType == MsoShapeType.msoAutoShape)
                                        {
                                            // A text or autoshape placeholder without text would
                                            // paste as an empty prompt box, so it is left out.
                                            var tf2 = srcPptShp.TextFrame2;
                                            if (tf2.HasText == MsoTriState.msoFalse)
                                            {
                                                exclude = true;
                                            }
                                            Runtime.InteropServices.Marshal.ReleaseComObject(tf2);
                                        }
                                        Runtime.InteropServices.Marshal.ReleaseComObject(phf);
                                    }
                                    // Each index is added in increasing order, which matches the
                                    // order Range expects.
                                    if (!exclude) shapes2Exclude.Add(i);
                                    Runtime.InteropServices.Marshal.ReleaseComObject(srcPptShp);
                                }
                                // Range receives the collected indexes as an int array; with
                                // nothing to copy the range stays null.
                                srcPptShpsRng = shapes2Exclude.Count > 0 ? srcPptShps.Range(shapes2Exclude.ToArray()) : null;

                                // scaling factor
                                var scaling = new double[] { 1.0, 1.0 };
                                // With no indices there is no range; nothing is copied then, and
                                // scaling stays 1:1.
                                if (srcPptShpsRng != null && srcPptShpsRng.Count > 0)
                                {
                                    // The clipboard is cleared first so that the wait below cannot
                                    // mistake older clipboard content for these shapes.
                                    ClipboardHelpers.ClearClipboard();
                                    // The copied range still lives on the source slide; it is
                                    // later the reference for CopyPasteTextFormats.
                                    srcPptShpsRng.Copy();
                                    // ClipboardHelpers.WaitForShapes waits for the copied shapes
                                    // before the paste is attempted.
                                    ClipboardHelpers.WaitForShapes();
                                    object pastedObject;
                                    // TryPaste reports success through its return value; on
                                    // failure the else branch throws, which marks only this slide
                                    // as failed.
                                    if (PowerPointHelpers.TryPaste(() => dstPptShps.Paste(), out pastedObject))
                                    {
                                        // The pasted result is expected to be a ShapeRange, and it
                                        // is released after the transform step.
                                        var paste = pastedObject as PPt.ShapeRange;
                                        // Application.DoEvents lets pending window messages run
                                        // once the paste returns and before formats are copied.
                                        Application.DoEvents();

                                        // A failure in CopyPasteTextFormats is logged with the
                                        // slide number and does not fail the slide.
                                        try
                                        {
                                            FormatHelpers.CopyPasteTextFormats(srcPptShpsRng, paste);
                                        }
                                        catch (Exception ex)
                                        {
                                            UiHelpers.LogError("Could not copy & paste text formats on slide " + srcPptSld.SlideNumber + ":\r\n" + ex);
                                        }

                                        // Rescaling runs only for layout rules with a transform
                                        // attribute that ParseBool accepts as true; without it,
                                        // scaling stays 1:1 and FixFontSizes changes nothing.
                                        if (FileHelpers.ParseBool(xLayout.GetAttribute("transform")))
                                        {
                                            // transform
                                            var shapes2Transform = new List<int>();
                                            // Every shape on the new slide is considered, not only
                                            // the pasted ones; each index is added first and then
                                            // removed again by any rule that excludes it.
                                            for (int i = 1; i <= dstPptShps.Count; i++)
                                            {
                                                var shp = dstPptShps[i];
                                                shapes2Transform.Add(i);
                                                // Placeholders keep the position the layout gives
                                                // them and are never rescaled.
                                                if (shp.Type == MsoShapeType.msoPlaceholder)
                                                {
                                                    if (shapes2Transform.Contains(i)) shapes2Transform.Remove(i);
                                                }
                                                else
                                                {
                                                    // A shape beyond the right edge of the source slide
                                                    // keeps its distance to the right edge on the
                                                    // destination slide. For example, with a source
                                                    // width of 720, a destination width of 960 and Left
                                                    // 750, the new Left is 990; such a shape is then
                                                    // left out of the rescale.
                                                    if (shp.Left > srcPptSldSet.SlideWidth)
                                                    {
                                                        shp.Left += dstPptSldSet.SlideWidth - srcPptSldSet.SlideWidth;
                                                        if (shapes2Transform.Contains(i)) shapes2Transform.Remove(i);
                                                    }
                                                    // The same shift applies vertically for shapes below
                                                    // the bottom edge of the source slide.
                                                    if (shp.Top > srcPptSldSet.SlideHeight)
                                                    {
                                                        shp.Top += dstPptSldSet.SlideHeight - srcPptSldSet.SlideHeight;
                                                        if (shapes2Transform.Contains(i)) shapes2Transform.Remove(i);
                                                    }
                                                }
                                                // When the source slide has a title but no subtitle,
                                                // shapes whose top lies above the title's bottom
                                                // edge keep their place; for example, with
                                                // titleBottom 100, a shape with Top 80 is not
                                                // rescaled.
                                                if (titleBottom > Single.MinValue && srcPptSbt == null && shp.Top < titleBottom)
                                                {
                                                    if (shapes2Transform.Contains(i)) shapes2Transform.Remove(i);
                                                }
                                                // Only a visible embedded OLE object that
                                                // IsThinkCellShape accepts sets the flag.
                                                if (shp.Type == MsoShapeType.msoEmbeddedOLEObject && shp.Visible == MsoTriState.msoTrue && PowerPointHelpers.IsThinkCellShape(shp))
                                                {
                                                    thinkCell = true;
                                                }
                                                Runtime.InteropServices.Marshal.ReleaseComObject(shp);
                                                // Once such a shape is found the slide is left as
                                                // pasted: the list is emptied and the loop stops, so
                                                // no rescale happens and FixShape is skipped later.
                                                if (thinkCell)
                                                {
                                                    shapes2Transform.Clear();
                                                    break;
                                                }
                                            }
                                            // An empty list, or a missing drawingarea element in
                                            // both the layout rule and the document root, leaves
                                            // scaling at 1:1.
                                            if (shapes2Transform.Count > 0)
                                            {
                                                var xDaShape = GetXmlElement(xLayout, "drawingarea");
                                                if (xDaShape != null)
                                                {
                                                    // DrawingArea is built from the XML element and
                                                    // provides the target rectangle for
                                                    // TransformShapeRange.
                                                    var daShape = new DrawingArea(xDaShape);
                                                    var shpOrg = dstPptShps.Range(shapes2Transform.ToArray());
                                                    // Fill stretches the collected shapes to the full
                                                    // drawing area and centers them; the returned
                                                    // horizontal and vertical factors later drive
                                                    // FixFontSizes.
                                                    scaling = TransformShapeRange(shpOrg, daShape, SizeMode.Fill, HorizontalAlignment.Center, VerticalAlignment.Middle);
                                                    Runtime.InteropServices.Marshal.ReleaseComObject(shpOrg);
                                                }
                                            }
                                        }
                                        // The pasted range is released even when the transform was
                                        // skipped; any exception before this line leaves the
                                        // release to garbage collection.
                                        Runtime.InteropServices.Marshal.ReleaseComObject(paste);
                                    }
                                    else throw new Exception("Clipboard error while pasting elements. Please restart your machine and try again.");
                                }

                                // copy speech notes
                                CopySpeechNotes(srcPptSld, dstPptSld);

                                // to keep thinkcell slides as they are
                                if (!thinkCell)
                                {
                                    // The loop runs from the last shape down to the first.
                                    for (int i = dstPptShps.Count; i > 0; i--)
                                    {
                                        var shp = dstPptShps[i];
                                        // Groups are handled through their members, since text and
                                        // colors live on the members; members are also visited
                                        // from last to first.
                                        if (shp.Type == MsoShapeType.msoGroup)
                                        {
                                            // PowerPointHelpers.GetGroupItems returns the members
                                            // as separate shapes, and each one is released after
                                            // it has been fixed.
                                            var groupItems = PowerPointHelpers.GetGroupItems(shp);
                                            for (int j = groupItems.Count - 1; j >= 0; j--)
                                            {
                                                var grpItm = groupItems[j];
                                                FixShape(xLayout, xLevels, dstPptShps, grpItm, scaling);
                                                Runtime.InteropServices.Marshal.ReleaseComObject(grpItm);
                                            }
                                        }
                                        else if (shp.Type != MsoShapeType.msoPlaceholder)
                                        {
                                            // Placeholders get no FixShape call of their own, so
                                            // their text keeps the formatting the destination
                                            // layout gives it.
                                            FixShape(xLayout, xLevels, dstPptShps, shp, scaling);
                                        }
                                        // Tables are fixed cell by cell, whether or not the table
                                        // shape itself went through FixShape above.
                                        if (shp.HasTable == MsoTriState.msoTrue)
                                        {
                                            // Row and column indexes start at 1; each cell's shape
                                            // is fixed with tableShape set, which FixColors passes
                                            // on to ReplaceColors.
                                            var table = shp.Table;
                                            var rows = table.Rows;
                                            var cols = table.Columns;
                                            // Rows and Columns are read once, and their Count is
                                            // checked on each pass through the loops.
                                            for (int row = 1; row <= rows.Count; row++)
                                            {
                                                for (int col = 1; col <= cols.Count; col++)
                                                {
                                                    var cell = table.Cell(row, col);
                                                    var sh = cell.Shape;
                                                    // The cell shape gets the same scaling as the rest
                                                    // of the slide, so table text shrinks together with
                                                    // the other shapes.
                                                    FixShape(xLayout, xLevels, dstPptShps, sh, scaling, true);
                                                    Runtime.InteropServices.Marshal.ReleaseComObject(sh);
                                                    Runtime.InteropServices.Marshal.ReleaseComObject(cell);
                                                }
                                            }

                                            Runtime.InteropServices.Marshal.ReleaseComObject(cols);
                                            Runtime.InteropServices.Marshal.ReleaseComObject(rows);
                                            Runtime.InteropServices.Marshal.ReleaseComObject(table);
                                        }
                                        Runtime.InteropServices.Marshal.ReleaseComObject(shp);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception and the source slide number are stored at the same
                        // position so that both can be reported together after the loop.
                        errors.Add(ex);
                        // SlideNumber is the number PowerPoint shows, which may differ from
                        // SlideIndex used for the progress display.
                        errorslides.Add(srcPptSld.SlideNumber);
                    }
                    finally
                    {
                        // Progress moves on even for a failed slide, so the bar always reaches the
                        // total.
                        progress.Info = String.Format(ResourceManager.GetString("Import_Progress_Info"), srcPptSld.SlideIndex, srcPptSlds.Count);
                        // SetPercentage receives the slide index and the total count; the
                        // percentage itself is computed there.
                        progress.SetPercentage(srcPptSld.SlideIndex, srcPptSlds.Count);
                        // References are released roughly in the reverse order they were taken,
                        // child objects before the slides that own them.
                        if (dstTgs != null) Runtime.InteropServices.Marshal.ReleaseComObject(dstTgs);
                        if (srcTgs != null) Runtime.InteropServices.Marshal.ReleaseComObject(srcTgs);
                        if (srcPptShpsRng != null) Runtime.InteropServices.Marshal.ReleaseComObject(srcPptShpsRng);
                        if (dstPptPhs != null) Runtime.InteropServices.Marshal.ReleaseComObject(dstPptPhs);
                        if (srcPptPhs != null) Runtime.InteropServices.Marshal.ReleaseComObject(srcPptPhs);
                        if (dstPptFtr != null) Runtime.InteropServices.Marshal.ReleaseComObject(dstPptFtr);
                        if (srcPptFtr != null) Runtime.InteropServices.Marshal.ReleaseComObject(srcPptFtr);
                        if (dstPptSbt != null) Runtime.InteropServices.Marshal.ReleaseComObject(dstPptSbt);
                        if (srcPptSbt != null) Runtime.InteropServices.Marshal.ReleaseComObject(srcPptSbt);
                        if (dstPptTtl != null) Runtime.InteropServices.Marshal.ReleaseComObject(dstPptTtl);
                        if (srcPptTtl != null) Runtime.InteropServices.Marshal.ReleaseComObject(srcPptTtl);
                        if (dstPptShps != null) Runtime.InteropServices.Marshal.ReleaseComObject(dstPptShps);
                        if (srcPptShps != null) Runtime.InteropServices.Marshal.ReleaseComObject(srcPptShps);
                        if (dstPptSld != null) Runtime.InteropServices.Marshal.ReleaseComObject(dstPptSld);
                        if (srcMaster != null) Runtime.InteropServices.Marshal.ReleaseComObject(srcMaster);
                        if (srcLayout != null) Runtime.InteropServices.Marshal.ReleaseComObject(srcLayout);
                        // The source slide from the foreach is released on every pass, because the
                        // enumerator hands out a new COM reference for each slide.
                        Runtime.InteropServices.Marshal.ReleaseComObject(srcPptSld);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures outside the per-slide handling, such as a file that will not open, are
                // reported as warnings; any collected slide errors are still reported after the
                // finally block.
                UiHelpers.ReportError(ex, EventLogEntryType.Warning);
            }
            finally
            {
                // The progress window is closed first, even if the import failed early.
                if (progress != null) progress.Close();
                // Each layout key is released once.
                foreach (var layout in designs.Keys)
                {
                    Runtime.InteropServices.Marshal.ReleaseComObject(layout);
                }
                // Each design appears as the value of every one of its layouts, so Distinct makes
                // sure each design is released only once.
                foreach (var design in designs.Values.Distinct())
                {
                    Runtime.InteropServices.Marshal.ReleaseComObject(design);
                }
                if (dstPptSlds != null) Runtime.InteropServices.Marshal.ReleaseComObject(dstPptSlds);
                if (dstPptDns != null) Runtime.InteropServices.Marshal.ReleaseComObject(dstPptDns);
                if (dstPptTgs != null) Runtime.InteropServices.Marshal.ReleaseComObject(dstPptTgs);
                if (dstPptSldSet != null) Runtime.InteropServices.Marshal.ReleaseComObject(dstPptSldSet);
                // A non-null destination presentation is always shown in a new window, even after
                // an error, so the user gets whatever part was imported.
                if (dstPptPres != null)
                {
                    // The presentation is presumably created without a window, given the msoFalse
                    // arguments passed to OpenEmptyPresentation; NewWindow makes it visible.
                    dstPptPres.NewWindow();
                    Runtime.InteropServices.Marshal.ReleaseComObject(dstPptPres);
                }
                if (srcPptTgs != null) Runtime.InteropServices.Marshal.ReleaseComObject(srcPptTgs);
                if (srcPptSldSet != null) Runtime.InteropServices.Marshal.ReleaseComObject(srcPptSldSet);
                if (srcPptSlds != null) Runtime.InteropServices.Marshal.ReleaseComObject(srcPptSlds);
                // The source file is closed without saving, which discards the title, subtitle,
                // footer and placeholder deletions made by CopyText.
                if (srcPptPres != null)
                {
                    // Close runs after the source's slides, tags and page setup have been
                    // released.
                    srcPptPres.Close();
                    Runtime.InteropServices.Marshal.ReleaseComObject(srcPptPres);
                }
                if (presentations != null) Runtime.InteropServices.Marshal.ReleaseComObject(presentations);
                // The clipboard is cleared at the end so that no pasted shapes from the import are
                // left behind.
                ClipboardHelpers.ClearClipboard();
                // PowerPointHelpers.ZoomToFit runs last, after the new window has been opened.
                PowerPointHelpers.ZoomToFit();
            }

            // All slide errors go into one AggregateException that lists the failing slide
            // numbers, such as "Slide(s) 3, 7".
            if (errors.Count > 0)
            {
                // The log entry keeps each inner exception, so every failure can be traced to its
                // slide.
                UiHelpers.LogError(new AggregateException(String.Format("Slide(s) {0} could not be imported successfully.", String.Join(", ", errorslides)), errors));
            }

            // Besides the log entry, the user sees a warning that lists the same slide numbers.
            if (errorslides.Count > 0)
            {
                // The Import_Issues resource string receives the comma-separated slide numbers as
                // its only argument.
                UiHelpers.ShowWarning(String.Format(ResourceManager.GetString("Import_Issues"), String.Join(", ", errorslides)));
            }
        }

        /// <summary>
        /// Finds a shape within an area given as x, y, width and height. The first pass looks only
        /// at placeholders that IsValidPlaceholder accepts. The second pass looks at every shape,
        /// which must also be more than half as wide and half as tall as the area. The caller owns
        /// the shape that is returned and must release it.
        /// </summary>
        private PPt.Shape FindPlaceholder(PPt.Shapes shps, List<float> area, bool mapTitle, bool mapSubtitle)
        {
            // A list that does not hold exactly four numbers, such as a missing or malformed
            // attribute, gives no match.
            if (area.Count != 4) return null;
            var x = area[0];
            var y = area[1];
            var w = area[2];
            var h = area[3];
            PPt.Placeholders phs = null;
            try
            {
                phs = shps.Placeholders;
                // Only the top-left corner has to lie in the area, and the size may not exceed the
                // area's size. For example, with area 10, 20, 400, 300, a 300 × 200 shape at Left
                // 350 passes, even though its right edge is at 650.
                foreach (PPt.Shape shp in phs)
                {
                    // The first shape that fits is returned without being released; every other
                    // shape is released right away.
                    if (IsValidPlaceholder(shp, mapTitle, mapSubtitle) && shp.Left >= x && shp.Left <= x + w && shp.Top >= y && shp.Top <= y + h && shp.Width <= w && shp.Height <= h) return shp;
                    Runtime.InteropServices.Marshal.ReleaseComObject(shp);
                }
                // The second pass does not call IsValidPlaceholder, so any shape type can match
                // here. For example, in a 400 × 300 area a 150-point-wide shape fails, because 150
                // is not more than 200.
                foreach (PPt.Shape shp in shps)
                {
                    if (shp.Left >= x && shp.Left <= x + w && shp.Top >= y && shp.Top <= y + h && shp.Width <= w && shp.Height <= h && shp.Width > w / 2f && shp.Height > h / 2f) return shp;
                    Runtime.InteropServices.Marshal.ReleaseComObject(shp);
                }
            }
            catch { }
            finally
            {
                if (phs != null) Runtime.InteropServices.Marshal.ReleaseComObject(phs);
            }
            return null;
        }

        /// <summary>
        /// Returns true only for a placeholder whose contained type is an autoshape. A title,
        /// center title or vertical title is rejected while mapTitle is set, and a subtitle while
        /// mapSubtitle is set, because those are mapped earlier on their own.
        /// </summary>
        protected bool IsValidPlaceholder(PPt.Shape shp, bool mapTitle, bool mapSubtitle)
        {
            // A shape that is not a placeholder returns false without touching PlaceholderFormat.
            if (shp.Type != MsoShapeType.msoPlaceholder) return false;
            PPt.PlaceholderFormat phf = null;
            try
            {
                phf = shp.PlaceholderFormat;
                var ph = phf.Type;
                // An exception while reading the placeholder format is swallowed, and the method
                // then returns false.
                if (phf.ContainedType == MsoShapeType.msoAutoShape)
                {
                    // The empty blocks fall through to the final return false; only the else
                    // branch reports the placeholder as valid.
                    if (mapTitle && (ph == PPt.PpPlaceholderType.ppPlaceholderTitle || ph == PPt.PpPlaceholderType.ppPlaceholderCenterTitle || ph == PPt.PpPlaceholderType.ppPlaceholderVerticalTitle)) { }
                    else if (mapSubtitle && ph == PPt.PpPlaceholderType.ppPlaceholderSubtitle) { }
                    else return true;
                }
            }
            catch { }
            finally
            {
                if (phf != null) Runtime.InteropServices.Marshal.ReleaseComObject(phf);
            }
            return false;
        }

        /// <summary>
        /// Returns the first footer placeholder on the slide, or null. The caller owns the returned
        /// shape, and every other shape is released during the search.
        /// </summary>
        protected PPt.Shape FindFooter(PPt.Shapes shps)
        {
            foreach (PPt.Shape shp in shps)
            {
                if (shp.Type == MsoShapeType.msoPlaceholder)
                {
                    var phf = shp.PlaceholderFormat;
                    var ph = phf.Type;
                    // The format is released before the type test, and its type has already been
                    // copied into a local variable.
                    Runtime.InteropServices.Marshal.ReleaseComObject(phf);
                    if (ph == PPt.PpPlaceholderType.ppPlaceholderFooter)
                    {
                        // The returned shape is not released here; the caller must release it.
                        return shp;
                    }
                }
                Runtime.InteropServices.Marshal.ReleaseComObject(shp);
            }
            return null;
        }

        /// <summary>
        /// Looks up a child element by name, first under the layout rule and then under the root of
        /// the same document. Settings for one layout therefore override the document-wide ones,
        /// and null means neither has the element.
        /// </summary>
        protected XmlElement GetXmlElement(XmlElement xLayout, string name)
        {
            var xExplicitPlaceholders = (XmlElement)xLayout.SelectSingleNode(name);
            if (xExplicitPlaceholders == null)
            {
                // OwnerDocument.DocumentElement is the root element of ImportWizard.xml, so global
                // settings are direct children of the root.
                xExplicitPlaceholders = (XmlElement)xLayout.OwnerDocument.DocumentElement.SelectSingleNode(name);
            }
            return xExplicitPlaceholders;
        }

        /// <summary>
        /// Same search pattern as FindFooter, but for the subtitle placeholder; the returned shape
        /// belongs to the caller.
        /// </summary>
        protected PPt.Shape FindSubtitle(PPt.Shapes shps)
        {
            foreach (PPt.Shape shp in shps)
            {
                if (shp.Type == MsoShapeType.msoPlaceholder)
                {
                    var phf = shp.PlaceholderFormat;
                    var ph = phf.Type;
                    Runtime.InteropServices.Marshal.ReleaseComObject(phf);
                    if (ph == PPt.PpPlaceholderType.ppPlaceholderSubtitle)
                    {
                        return shp;
                    }
                }
                Runtime.InteropServices.Marshal.ReleaseComObject(shp);
            }
            return null;
        }

        /// <summary>
        /// Same search pattern as FindFooter, for the first picture placeholder; the shape returned
        /// is not released here.
        /// </summary>
        protected PPt.Shape FindPicturePlaceholder(PPt.Shapes shps)
        {
            foreach (PPt.Shape shp in shps)
            {
                if (shp.Type == MsoShapeType.msoPlaceholder)
                {
                    var phf = shp.PlaceholderFormat;
                    var ph = phf.Type;
                    Runtime.InteropServices.Marshal.ReleaseComObject(phf);
                    if (ph == PPt.PpPlaceholderType.ppPlaceholderPicture)
                    {
                        return shp;
                    }
                }
                Runtime.InteropServices.Marshal.ReleaseComObject(shp);
            }
            return null;
        }

        /// <summary>
        /// Moves plain text from src to dst and then deletes src from its slide. Only the Text
        /// string is copied, so character formatting of the source is not carried over, and the
        /// caller's reference to src no longer points at a shape on the slide.
        /// </summary>
        protected void CopyText(PPt.Shape src, PPt.Shape dst)
        {
            var srcTf = src.TextFrame2;
            var dstTf = dst.TextFrame2;
            var srcTr = srcTf.TextRange;
            var dstTr = dstTf.TextRange;
            // Setting Text replaces all text in the destination, including any prompt text from
            // the layout.
            dstTr.Text = srcTr.Text;
            srcTr.Delete();
            // Deleting the source shape keeps the later range copy on the source slide from
            // pasting the same text a second time.
            src.Delete();
            Runtime.InteropServices.Marshal.ReleaseComObject(dstTr);
            Runtime.InteropServices.Marshal.ReleaseComObject(srcTr);
            Runtime.InteropServices.Marshal.ReleaseComObject(dstTf);
            Runtime.InteropServices.Marshal.ReleaseComObject(srcTf);
        }

        /// <summary>
        /// Applies the text fixes first and then the color fixes to one shape; tableShape is passed
        /// on for table cells.
        /// </summary>
        private void FixShape(XmlElement xLayout, XmlElement xLevels, PPt.Shapes shps, PPt.Shape shp, double[] scaling, bool tableShape = false)
        {
            FixTexts(xLayout, xLevels, shp, scaling, tableShape);
            FixColors(xLayout, shp, tableShape);
        }

        /// <summary>
        /// Reformats a shape that has text: bullets follow Indents.xml when it was loaded, and each
        /// text run gets font replacement and downscaling.
        /// </summary>
        private void FixTexts(XmlElement xLayout, XmlElement xLevels, PPt.Shape shp, double[] scaling, bool tableShape)
        {
            // Shapes without a text frame, or with a frame but no text, are left untouched.
            if (shp.HasTextFrame == MsoTriState.msoTrue)
            {
                var txtFrm = shp.TextFrame2;
                if (txtFrm.HasText == MsoTriState.msoTrue)
                {
                    var txtRng = txtFrm.TextRange;

                    // paragraph formats
                    if (xLevels != null) FormatHelpers.FormatBullets(txtRng, xLevels);

                    // texts
                    var txtRuns = txtRng.get_Runs(-1, -1);
                    // The runs are collected into a list and their collection is released before
                    // any font is changed.
                    var txtSubRngs = new List<TextRange2>();
                    foreach (TextRange2 subRng in txtRuns)
                    {
                        txtSubRngs.Add(subRng);
                    }
                    Runtime.InteropServices.Marshal.ReleaseComObject(txtRuns);
                    // For each run, FixFonts renames the font first and FixFontSizes then scales
                    // it, and the run is released after both.
                    foreach (TextRange2 subRng in txtSubRngs)
                    {
                        var fnt = subRng.Font;
                        FixFonts(xLayout, shp, fnt);
                        FixFontSizes(xLayout, shp, fnt, scaling);
                        Runtime.InteropServices.Marshal.ReleaseComObject(fnt);
                        Runtime.InteropServices.Marshal.ReleaseComObject(subRng);
                    }
                    Runtime.InteropServices.Marshal.ReleaseComObject(txtRng);
                }
                Runtime.InteropServices.Marshal.ReleaseComObject(txtFrm);
            }
        }

        /// <summary>
        /// Replaces colors in one shape according to the color rules found through GetXmlElement.
        /// Pairs written in '#' notation are kept as they are. Other pairs first pass through
        /// ColorHelpers.SanitizeColorReplacement and are then appended after the '#' pairs, so
        /// index i of the search array always lines up with index i of the replace array.
        /// </summary>
        private void FixColors(XmlElement xLayout, PPt.Shape shp, bool tableShape)
        {
            var xColors = GetXmlElement(xLayout, "colors");

            // Without a colors element in the layout rule or the document root, the shape's colors
            // stay as they are.
            if (xColors == null) return;

            var searchHex = new List<string>(); // # hex codes
            var repHex = new List<string>(); // # hex codes
            var searchColors = new List<string>(); // non # hex codes
            var repColors = new List<string>(); // non # hex codes

            foreach (XmlElement color in xColors.SelectNodes("color"))
            {
                // A color element missing either the search or the replace attribute is ignored.
                if (color.HasAttribute("search") && color.HasAttribute("replace"))
                {
                    var srch = color.GetAttribute("search");
                    var rplc = color.GetAttribute("replace");

                    // The pair counts as hex when either side starts with '#', so a mixed pair
                    // also goes into the hex lists.
                    if (srch.StartsWith("#") || rplc.StartsWith("#"))
                    {
                        searchHex.Add(srch);
                        repHex.Add(rplc);
                    }
                    else
                    {
                        searchColors.Add(srch);
                        repColors.Add(rplc);
                    }
                }
            }

            // Only the non-hex pairs are passed to SanitizeColorReplacement, which may change both
            // lists before they are merged.
            ColorHelpers.SanitizeColorReplacement(searchColors, repColors);

            // The hex pairs stay first in the combined lists, and the sanitized pairs are added
            // after them in matching order.
            searchHex.AddRange(searchColors);
            repHex.AddRange(repColors);

            // tableShape lets ReplaceColors treat table cell shapes differently.
            ColorHelpers.ReplaceColors(shp, searchHex.ToArray(), repHex.ToArray(), tableShape);
        }

        private void FixCharts(XmlElement xLayout, PPt.Shape shp)
        {
            PowerPointHelpers.IsChart(shp);
        }

        private void FixTables(XmlElement xLayout, PPt.Shape shp)
        {
            PowerPointHelpers.IsTable(shp);
        }

        private void FixLineSpacing(XmlElement xLayout, ParagraphFormat2 pf)
        {
        }

        /// <summary>
        /// Shrinks a font by the vertical scale factor only; a factor of 1 or more leaves the size
        /// alone. For example, size 18 at factor 0.8 gives Floor(14.4) = 14, and since the change
        /// of 4 is more than 0.5, the font is set to 14.
        /// </summary>
        private void FixFontSizes(XmlElement xLayout, PPt.Shape shp, Font2 fnt, double[] scaling)
        {
            if (scaling[1] < 1)
            {
                float oldSize = fnt.Size;
                // Floor always rounds down, so for example size 12 at factor 0.97 gives
                // Floor(11.64) = 11 rather than 12.
                float newSize = (float)Math.Floor(oldSize * scaling[1]);
                // The size is written only when it changes by more than half a point; after Floor,
                // any real shrink is at least a fraction, so small factors can still trigger it.
                if (Math.Abs(oldSize - newSize) > 0.5)
                {
                    // Very small results are raised to 1 point; for example, size 1 at factor 0.5
                    // floors to 0 and is set to 1.
                    fnt.Size = Math.Max(newSize, 1f);
                }
            }
        }

        /// <summary>
        /// Renames the font of one text run: the first font rule whose search pattern matches the
        /// current name, ignoring case, sets the name to that rule's replace value.
        /// </summary>
        private void FixFonts(XmlElement xLayout, PPt.Shape shp, Font2 fnt)
        {
            // A run with no font name is skipped, so mixed or empty runs are not renamed.
            if (fnt == null || String.IsNullOrEmpty(fnt.Name)) return;
            var xFonts = GetXmlElement(xLayout, "fonts");
            if (xFonts == null) return;
            // Rules come from the layout rule's fonts element, or otherwise from the document
            // root's, and are tried in document order.
            foreach (XmlElement el in xFonts.SelectNodes("font"))
            {
                // The search value is a regular expression that matches anywhere in the name; for
                // example, "arial" also matches "Arial Narrow" unless it is anchored.
                if (el.HasAttribute("search") &&
                    el.HasAttribute("replace") &&
                    Regex.IsMatch(fnt.Name, el.GetAttribute("search"), RegexOptions.IgnoreCase))
                {
                    fnt.Name = el.GetAttribute("replace");
                    return;
                }
            }
        }

        private void FixLines(XmlElement xLayout, PPt.Shape shp)
        {
            var weights = new float[] {.75f, 1.5f, 3f};
            PPt.LineFormat lf = null;
            try
            {
                lf = shp.Line;
                if (lf.Visible == MsoTriState.msoTrue)
                {
                    // line thickness
                    try
                    {
                        var weight = lf.Weight;
                        var optimal = weights.OrderBy(w => Math.Abs(w - weight)).First();
                        if (optimal != weight) lf.Weight = optimal;
                    }
                    catch { }

                    // arrows
                    try
                    {
                        if (lf.BeginArrowheadStyle == MsoArrowheadStyle.msoArrowheadDiamond) lf.BeginArrowheadStyle = MsoArrowheadStyle.msoArrowheadOval;
                        if (lf.BeginArrowheadStyle == MsoArrowheadStyle.msoArrowheadStealth) lf.BeginArrowheadStyle = MsoArrowheadStyle.msoArrowheadTriangle;
                        if (lf.BeginArrowheadStyle == MsoArrowheadStyle.msoArrowheadOpen) lf.BeginArrowheadStyle = MsoArrowheadStyle.msoArrowheadTriangle;
                        if (lf.EndArrowheadStyle == MsoArrowheadStyle.msoArrowheadDiamond) lf.EndArrowheadStyle = MsoArrowheadStyle.msoArrowheadOval;
                        if (lf.EndArrowheadStyle == MsoArrowheadStyle.msoArrowheadStealth) lf.EndArrowheadStyle = MsoArrowheadStyle.msoArrowheadTriangle;
                        if (lf.EndArrowheadStyle == MsoArrowheadStyle.msoArrowheadOpen) lf.EndArrowheadStyle = MsoArrowheadStyle.msoArrowheadTriangle;
                    }
                    catch { }

                    // line style
                    try
                    {
                        if (lf.DashStyle == MsoLineDashStyle.msoLineRoundDot)
                        {
                            lf.Weight = 1.5f;
                        }
                    }
                    catch { }
                }
            }
            catch { }
            finally
            {
                if (lf != null) Runtime.InteropServices.Marshal.ReleaseComObject(lf);
            }
        }

        /// <summary>
        /// Clears a shape's title and alternative text. The title is read inside a try, and when
        /// that read fails val stays empty, so no title is written.
        /// </summary>
        protected void RemoveAltTexts(XmlElement xLayout, PPt.Shape shp)
        {
            var val = "";

            // Values are written only when they are not empty already.
            try
            {
                val = shp.Title;
            }
            catch { }

            if (val.Length > 0)
            {
                shp.Title = "";
            }

            if (shp.AlternativeText.Length > 0)
            {
                shp.AlternativeText = "";
            }
        }

        /// <summary>
        /// Copies the notes text of srcSld into dstSld through the clipboard, so the formatting is
        /// pasted along with the text. Any failure is swallowed, so notes that cannot be copied
        /// never fail the slide.
        /// </summary>
        protected void CopySpeechNotes(PPt.Slide srcSld, PPt.Slide dstSld)
        {
            PPt.SlideRange srcNp = null;
            PPt.Slide srcNpSld = null;
            PPt.Shapes srcNpShps = null;
            PPt.Placeholders srcNpPhs = null;
            PPt.Shape srcNpPshp = null;
            PPt.SlideRange dstNp = null;
            PPt.Slide dstNpSld = null;
            PPt.Shapes dstShps = null;
            PPt.Placeholders dstPhs = null;
            PPt.Shape dstPshp = null;
            PPt.TextFrame2 dstPshpTf = null;
            TextRange2 dstNtPlhTr = null;
            try
            {
                // Slides without a notes page are skipped, and the destination notes stay as the
                // layout made them.
                if (srcSld.HasNotesPage == Microsoft.Office.Core.MsoTriState.msoTrue)
                {
                    srcNp = srcSld.NotesPage;
                    srcNpSld = srcNp[1];
                    srcNpShps = srcNpSld.Shapes;
                    srcNpPhs = srcNpShps.Placeholders;
                    // The second placeholder of each notes page is used as the notes text on both
                    // sides; index 1 of the NotesPage range is its single notes slide.
                    srcNpPshp = srcNpPhs[2];
                    // The copy is followed by WaitForClipboard so that the paste does not run
                    // before the clipboard holds the text.
                    srcNpPshp.TextFrame2.TextRange.Copy();
                    ClipboardHelpers.WaitForClipboard();
                    dstNp = dstSld.NotesPage;
                    dstNpSld = dstNp[1];
                    dstShps = dstNpSld.Shapes;
                    dstPhs = dstShps.Placeholders;
                    dstPshp = dstPhs[2];
                    dstPshpTf = dstPshp.TextFrame2;
                    dstNtPlhTr = dstPshpTf.TextRange;
                    // The destination text is deleted first, so the paste replaces it instead of
                    // adding to it.
                    dstNtPlhTr.Delete();
                    // TryPaste retries or reports through its own logic, and its result is not
                    // checked here.
                    PowerPointHelpers.TryPaste(() => dstNtPlhTr.Paste());
                }
            }
            catch { }
            finally
            {
                if (dstPshp != null) Runtime.InteropServices.Marshal.ReleaseComObject(dstPshp);
                if (dstPhs != null) Runtime.InteropServices.Marshal.ReleaseComObject(dstPhs);
                if (dstShps != null) Runtime.InteropServices.Marshal.ReleaseComObject(dstShps);
                if (dstNpSld != null) Runtime.InteropServices.Marshal.ReleaseComObject(dstNpSld);
                if (dstNp != null) Runtime.InteropServices.Marshal.ReleaseComObject(dstNp);
                if (srcNpPshp != null) Runtime.InteropServices.Marshal.ReleaseComObject(srcNpPshp);
                if (srcNpPhs != null) Runtime.InteropServices.Marshal.ReleaseComObject(srcNpPhs);
                if (srcNpShps != null) Runtime.InteropServices.Marshal.ReleaseComObject(srcNpShps);
                if (srcNpSld != null) Runtime.InteropServices.Marshal.ReleaseComObject(srcNpSld);
                if (srcNp != null) Runtime.InteropServices.Marshal.ReleaseComObject(srcNp);
            }
        }

        /// <summary>
        /// Removes shadow, reflection, glow, text effects and 3D formatting; for a group, each
        /// member is handled through a recursive call, and the group itself gets no changes.
        /// </summary>
        protected void RemoveShadowReflectionGlowTextEffects3D(XmlElement xLayout, PPt.Shape shp)
        {
            // Groups are handled through their members, each of which is released after its
            // recursive call.
            if (shp.Type == MsoShapeType.msoGroup)
            {
                var groupItems = PowerPointHelpers.GetGroupItems(shp);
                foreach (var grpItm in groupItems)
                {
                    RemoveShadowReflectionGlowTextEffects3D(xLayout, grpItm);
                    Runtime.InteropServices.Marshal.ReleaseComObject(grpItm);
                }
            }
            else
            {
                // Each Remove helper swallows its own errors, so an effect that a shape type does
                // not support does not stop the others.
                RemoveShadow(shp);
                RemoveReflection(shp);
                RemoveGlow(shp);
                RemoveTextEffects(shp);
                Remove3D(shp);
            }
        }

        /// <summary>
        /// Turns off 3D formatting when it is on; shapes that do not allow ThreeD to be read or
        /// written are left as they are.
        /// </summary>
        protected void Remove3D(PPt.Shape shp)
        {
            PPt.ThreeDFormat thd = null;
            try
            {
                thd = shp.ThreeD;
                if (thd.Visible != MsoTriState.msoFalse) thd.Visible = MsoTriState.msoFalse;
            }
            catch { }
            finally
            {
                if (thd != null) Runtime.InteropServices.Marshal.ReleaseComObject(thd);
            }
        }

        /// <summary>
        /// Removes glow, shadow and reflection from the text of a shape, using the font of its
        /// whole text range. Each effect has its own try, so one failure does not keep the others
        /// from running.
        /// </summary>
        protected void RemoveTextEffects(PPt.Shape shp)
        {
            PPt.TextFrame2 txtfrm = null;
            TextRange2 txtrng = null;
            Font2 fnt = null;
            GlowFormat gf = null;
            ShadowFormat shf = null;
            ReflectionFormat rf = null;

            try
            {
                // The early returns still pass through finally, which releases whatever was
                // obtained.
                if (shp.HasTextFrame == MsoTriState.msoFalse) return;
                txtfrm = shp.TextFrame2;
                if (txtfrm.HasText == MsoTriState.msoFalse) return;
                txtrng = txtfrm.TextRange;
                fnt = txtrng.Font;
                try
                {
                    gf = fnt.Glow;
                    if (gf.Radius != 0f) gf.Radius = 0f;
                }
                catch { }
                try
                {
                    shf = fnt.Shadow;
                    if (shf.Visible != MsoTriState.msoFalse) shf.Visible = MsoTriState.msoFalse;
                }
                catch { }
                try
                {
                    rf = fnt.Reflection;
                    if (rf.Type != MsoReflectionType.msoReflectionTypeNone) rf.Type = MsoReflectionType.msoReflectionTypeNone;
                }
                catch { }
            }
            catch { }
            finally
            {
                if (rf != null) Runtime.InteropServices.Marshal.ReleaseComObject(rf);
                if (shf != null) Runtime.InteropServices.Marshal.ReleaseComObject(shf);
                if (gf != null) Runtime.InteropServices.Marshal.ReleaseComObject(gf);
                if (fnt != null) Runtime.InteropServices.Marshal.ReleaseComObject(fnt);
                if (txtrng != null) Runtime.InteropServices.Marshal.ReleaseComObject(txtrng);
                if (txtfrm != null) Runtime.InteropServices.Marshal.ReleaseComObject(txtfrm);
            }
        }

        /// <summary>
        /// Sets the glow radius of the shape to zero, writing only when it is not zero already.
        /// </summary>
        protected void RemoveGlow(PPt.Shape shp)
        {
            GlowFormat gf = null;
            try
            {
                gf = shp.Glow;
                if (gf.Radius != 0f) gf.Radius = 0f;
            }
            catch { }
            finally
            {
                if (gf != null) Runtime.InteropServices.Marshal.ReleaseComObject(gf);
            }
        }

        /// <summary>
        /// Sets the reflection type of the shape to none, writing only when it differs.
        /// </summary>
        protected void RemoveReflection(PPt.Shape shp)
        {
            ReflectionFormat rf = null;
            try
            {
                rf = shp.Reflection;
                if (rf.Type != MsoReflectionType.msoReflectionTypeNone) rf.Type = MsoReflectionType.msoReflectionTypeNone;
            }
            catch { }
            finally
            {
                if (rf != null) Runtime.InteropServices.Marshal.ReleaseComObject(rf);
            }
        }

        /// <summary>
        /// Zeroes the size, blur and offsets of the shadow and turns off obscuring and rotation
        /// before hiding it; a failing setter ends the attempt, and the shadow keeps the settings
        /// that were not yet reached.
        /// </summary>
        protected void RemoveShadow(PPt.Shape shp)
        {
            PPt.ShadowFormat sf = null;
            try
            {
                sf = shp.Shadow;
                sf.Size = 0f;
                sf.Blur = 0f;
                sf.Obscured = MsoTriState.msoFalse;
                sf.OffsetX = 0f;
                sf.OffsetY = 0f;
                sf.RotateWithShape = MsoTriState.msoFalse;
                // Visible is set last, so when an earlier setter throws, the shadow stays visible.
                sf.Visible = MsoTriState.msoFalse;
            }
            catch { }
            finally
            {
                if (sf != null) Runtime.InteropServices.Marshal.ReleaseComObject(sf);
            }
        }

        /// <summary>
        /// Resizes a shape range into dstArea according to sizeMode and aligns it there. It returns
        /// the width and height factors as a two-element array, such as {2, 1.5}. Shapes that
        /// KeepAspectRatio accepts are then corrected to the smaller factor, so they are not
        /// distorted.
        /// </summary>
        protected double[] TransformShapeRange(PPt.ShapeRange shprng, DrawingArea dstArea, SizeMode sizeMode, HorizontalAlignment hAlign, VerticalAlignment vAlign)
        {
            var scale = new double[] { 1.0, 1.0 };
            // PowerPointShapeRange wraps the range; its Left, Top, Width and Height describe the
            // whole range and can be set as a whole.
            var rng = new PowerPointShapeRange(shprng);
            var shpL = rng.Left;
            var shpT = rng.Top;
            var shpW = rng.Width;
            var shpH = rng.Height;

            var onlyL = shpL;
            var onlyT = shpT;
            var onlyW = shpW;
            var onlyH = shpH;

            // The aspect ratios are width divided by height; for example, a 400 × 200 range gives
            // 2.0, and an 800 × 300 area gives about 2.67.
            var shpRelAspect = shpW / shpH;
            var dstRelAspect = dstArea.Width / dstArea.Height;
            // Width is the limit when the range is at least as wide, relative to its height, as
            // the area; in the example above it is not, so height is the limit.
            var widthIsBottleneck = shpRelAspect >= dstRelAspect;

            switch (sizeMode)
            {
                // Fill takes the area's exact width and height, so the two factors can differ; for
                // example, 400 × 200 into 800 × 300 gives the factors {2, 1.5}.
                case SizeMode.Fill:
                    onlyW = dstArea.Width;
                    onlyH = dstArea.Height;
                    break;
                // Zoom keeps the aspect ratio of the range and fits it by its limiting side; in
                // the example, the height becomes 300 and the width 200 × 1.5 = 600... more
                // exactly 400 × 300 / 200 = 600.
                case SizeMode.Zoom:
                    if (widthIsBottleneck)
                    {
                        onlyW = dstArea.Width;
                        onlyH = shpH * dstArea.Width / shpW;
                    }
                    else
                    {
                        onlyH = dstArea.Height;
                        onlyW = shpW * dstArea.Height / shpH;
                    }
                    break;
                case SizeMode.ZoomToWidth:
                    onlyW = dstArea.Width;
                    onlyH = shpH * dstArea.Width / shpW;
                    break;
                case SizeMode.ZoomToHeight:
                    onlyH = dstArea.Height;
                    onlyW = shpW * dstArea.Height / shpH;
                    break;
                // The Shrink modes act only when the range is larger than the area in at least one
                // direction; otherwise the size stays as it is.
                case SizeMode.Shrink:
                    if (shpW > dstArea.Width || shpH > dstArea.Height)
                    {
                        if (widthIsBottleneck)
                        {
                            onlyW = dstArea.Width;
                            onlyH = shpH * dstArea.Width / shpW;
                        }
                        else
                        {
                            onlyH = dstArea.Height;
                            onlyW = shpW * dstArea.Height / shpH;
                        }
                    }
                    break;
                case SizeMode.ShrinkToWidth:
                    if (shpW > dstArea.Width || shpH > dstArea.Height)
                    {
                        onlyW = dstArea.Width;
                        onlyH = shpH * dstArea.Width / shpW;
                    }
                    break;
                case SizeMode.ShrinkToHeight:
                    if (shpW > dstArea.Width || shpH > dstArea.Height)
                    {
                        onlyH = dstArea.Height;
                        onlyW = shpW * dstArea.Height / shpH;
                    }
                    break;
                // The Grow modes act when the range is smaller than the area in at least one
                // direction, and then fit it like Zoom or its one-sided variants.
                case SizeMode.Grow:
                    if (shpW < dstArea.Width || shpH < dstArea.Height)
                    {
                        if (widthIsBottleneck)
                        {
                            onlyW = dstArea.Width;
                            onlyH = shpH * dstArea.Width / shpW;
                        }
                        else
                        {
                            onlyH = dstArea.Height;
                            onlyW = shpW * dstArea.Height / shpH;
                        }
                    }
                    break;
                case SizeMode.GrowToWidth:
                    if (shpW < dstArea.Width || shpH < dstArea.Height)
                    {
                        onlyW = dstArea.Width;
                        onlyH = shpH * dstArea.Width / shpW;
                    }
                    break;
                case SizeMode.GrowToHeight:
                    if (shpW < dstArea.Width || shpH < dstArea.Height)
                    {
                        onlyH = dstArea.Height;
                        onlyW = shpW * dstArea.Height / shpH;
                    }
                    break;
                case SizeMode.Relative:
                    break;
                case SizeMode.RelativeToWidth:
                    break;
                case SizeMode.RelativeToHeight:
                    break;
                default:
                    break;
            }

            // The factors are computed before any shape is changed, so they describe the intended
            // resize of the whole range.
            scale[0] = (onlyW / shpW);
            scale[1] = (onlyH / shpH);

            // Collects the shapes that will keep their proportions; every other shape is released
            // right away, and each collected one is released after its correction.
            var aspectRatioShapesInRange = new List<PPt.Shape>();
            foreach (PPt.Shape shp in shprng)
            {
                if (shp.Type == MsoShapeType.msoGroup)
                {
                    var grpItms = PowerPointHelpers.GetGroupItems(shp);
                    foreach (var grpItm in grpItms)
                    {
                        // Inside groups, freeforms are never corrected, while a freeform at the
                        // top level is, because KeepAspectRatio accepts freeforms.
                        if (grpItm.Type != MsoShapeType.msoFreeform && KeepAspectRatio(grpItm))
                        {
                            aspectRatioShapesInRange.Add(grpItm);
                        }
                        else
                        {
                            Runtime.InteropServices.Marshal.ReleaseComObject(grpItm);
                        }
                    }
                }
                else
                {
                    // A top-level shape is added only when KeepAspectRatio accepts it.
                    if (KeepAspectRatio(shp))
                    {
                        aspectRatioShapesInRange.Add(shp);
                    }
                    else
                    {
                        Runtime.InteropServices.Marshal.ReleaseComObject(shp);
                    }
                }
            }
            // The whole range is resized in one step; the shapes collected above are corrected
            // only afterwards.
            if (onlyW != shpW) rng.Width = onlyW;
            if (onlyH != shpH) rng.Height = onlyH;
            // Each collected shape is shrunk on the side that grew more and kept centered there.
            // For example, with factors {2, 1.5}, a shape that became 200 wide is narrowed to 200
            // × 1.5 / 2 = 150 and moved right by 25, so it ends up scaled by 1.5 in both
            // directions.
            foreach (PPt.Shape shp in aspectRatioShapesInRange)
            {
                var locky = shp.LockAspectRatio;
                // An aspect-ratio lock would make PowerPoint change the other side as well, so it
                // is turned off during the correction and restored afterwards.
                if (locky == MsoTriState.msoTrue) shp.LockAspectRatio = MsoTriState.msoFalse;
                // For rotations that are whole multiples of 90°, the change goes through
                // RotatedShape; for other angles, the shape's own Height and Width are used.
                if (shp.Rotation % 90 == 0f)
                {
                    var rshp = new RotatedShape(shp);
                    // When the horizontal factor is smaller, the height is reduced instead; for
                    // example, with factors {1.2, 2} a height of 100 becomes 60 and the top moves
                    // down by 20.
                    if (scale[0] < scale[1])
                    {
                        var ht = rshp.Height;
                        var htn = (float)(ht * scale[0] / scale[1]);
                        rshp.Height = htn;
                        rshp.Top += (ht - htn) / 2f;
                    }
                    else
                    {
                        var wt = rshp.Width;
                        var wtn = (float)(wt * scale[1] / scale[0]);
                        rshp.Width = wtn;
                        rshp.Left += (wt - wtn) / 2f;
                    }
                }
                else
                {
                    // The same correction as above, applied to the raw shape for angles that are
                    // not multiples of 90°.
                    if (scale[0] < scale[1])
                    {
                        var ht = shp.Height;
                        var htn = (float)(ht * scale[0] / scale[1]);
                        shp.Height = htn;
                        shp.Top += (ht - htn) / 2f;
                    }
                    else
                    {
                        var wt = shp.Width;
                        var wtn = (float)(wt * scale[1] / scale[0]);
                        shp.Width = wtn;
                        shp.Left += (wt - wtn) / 2f;
                    }
                }
                // The lock is set again only on shapes that had it before.
                if (locky == MsoTriState.msoTrue) shp.LockAspectRatio = MsoTriState.msoTrue;
                Runtime.InteropServices.Marshal.ReleaseComObject(shp);
            }
            // The size is read again, because the aspect corrections can change the bounds of the
            // range, and the alignment below needs the real size.
            onlyW = rng.Width;
            onlyH = rng.Height;

            // align rng
            switch (hAlign)
            {
                case HorizontalAlignment.Left:
                    onlyL = dstArea.Left;
                    break;
                // Centering puts the middle of the range at the middle of the area; for example,
                // an area at Left 50 and 800 wide with a 600-wide range gives Left 50 + 400 − 300
                // = 150.
                case HorizontalAlignment.Center:
                    onlyL = dstArea.Left + dstArea.Width / 2f - onlyW / 2f;
                    break;
                case HorizontalAlignment.Right:
                    onlyL = dstArea.Left + dstArea.Width - onlyW;
                    break;
                default:
                    break;
            }
            switch (vAlign)
            {
                case VerticalAlignment.Top:
                    onlyT = dstArea.Top;
                    break;
                // Vertical centering uses the same formula with Top and Height.
                case VerticalAlignment.Middle:
                    onlyT = dstArea.Top + dstArea.Height / 2f - onlyH / 2f;
                    break;
                case VerticalAlignment.Bottom:
                    onlyT = dstArea.Top + dstArea.Height - onlyH;
                    break;
                default:
                    break;
            }
            // Position setters run only when the value changes, which avoids needless writes
            // through COM.
            if (onlyL != shpL) rng.Left = onlyL;
            if (onlyT != shpT) rng.Top = onlyT;
            return scale;
        }

        /// <summary>
        /// Decides whether a shape should keep its proportions when a range is stretched. Pictures,
        /// linked pictures, freeforms and picture-filled shapes count, and so do shapes accepted by
        /// IsEnumeration and nearly square shapes.
        /// </summary>
        public bool KeepAspectRatio(PPt.Shape shp)
        {
            // These three shape types are accepted without reading their fill.
            if (shp.Type == MsoShapeType.msoPicture || shp.Type == MsoShapeType.msoLinkedPicture || shp.Type == MsoShapeType.msoFreeform) return true;
            PPt.FillFormat ff = null;
            try
            {
                ff = shp.Fill;
                // An error while reading the fill is ignored, and the remaining checks still run.
                if (ff.Type == MsoFillType.msoFillPicture) return true;
            }
            catch { }
            finally
            {
                if (ff != null) Runtime.InteropServices.Marshal.ReleaseComObject(ff);
            }
            // Round enumeration markers accepted by IsEnumeration are kept round, whatever their
            // size.
            if (IsEnumeration(shp)) return true;
            var asp = shp.Width / shp.Height;
            // Nearly square means a width-to-height ratio strictly between 0.97 and 1.03; for
            // example, 100 × 102 gives about 0.98 and counts, while 100 × 104 gives about 0.96 and
            // does not.
            if (asp > .97 && asp < 1.03) return true;
            return false;
        }

        /// <summary>
        /// Returns true for an oval autoshape whose whole text is one to three characters, each a
        /// letter, digit, '.', '+' or '-'.
        /// </summary>
        public bool IsEnumeration(PPt.Shape shp)
        {
            var isEnum = false;
            if (shp.Type == MsoShapeType.msoAutoShape && shp.AutoShapeType == MsoAutoShapeType.msoShapeOval && shp.HasTextFrame == MsoTriState.msoTrue)
            {
                var tf = shp.TextFrame2;
                if (tf.HasText == MsoTriState.msoTrue)
                {
                    var tr = tf.TextRange;
                    // The pattern is anchored at both ends, so for example "1", "A." and "+5"
                    // pass, while "10%" and "1234" do not.
                    if (Regex.IsMatch(tr.Text, @"^[0-9a-zA-Z\.+-]{1,3}$")) isEnum = true;
                    Runtime.InteropServices.Marshal.ReleaseComObject(tr);
                }
                Runtime.InteropServices.Marshal.ReleaseComObject(tf);
            }
            return isEnum;
        }

        /// <summary>
        /// Always reports true for every id.
        /// </summary>
        public override bool RestoreClipboard(string id)
        {
            return true;
        }
    }
}
