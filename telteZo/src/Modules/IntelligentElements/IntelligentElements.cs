/*
 * Keeps tagged PowerPoint text shapes filled with generated text: file name and path, slide count
 * and number, title texts, user name and initials, document variables and the current date.
 * Application events for new, opened and saved presentations call the presentation-wide update.
 * That update walks the slides, slide masters and custom layouts and hands each shapes collection
 * to the per-shape update. The per-shape update reads a template or a regex rule from each shape's
 * tags, rewrites the text, and uses ReplaceTitleVariable to pull text from title placeholders.
 * Before a save the full name is recorded, so the save handler can spot a new name or path and
 * refresh again. The document Title property can also be set from the first slide, and the COM
 * objects fetched along the way are released explicitly as soon as each is done with.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using telteZo.Core;
using telteZo.Helpers;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.IntelligentElements
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    public class IntelligentElements
    {
        /// <summary>
        /// Full name of each presentation as it was just before its last save, keyed by the
        /// presentation. The save handler compares it with the name after saving to spot a save
        /// under a new name or path.
        /// </summary>
        private Dictionary<Presentation, string> lastFileNames;
        /// <summary>
        /// Static switch checked by both update methods. While it is true, updates do nothing,
        /// except a shapes update called with force.
        /// </summary>
        private static bool disabled;

        /// <summary>
        /// When true, all four event handlers return at once. The static update methods do not read
        /// it and still run when called directly.
        /// </summary>
        public static bool DisableEvents { get; set; }

        /// <summary>
        /// Hooks the PowerPoint events that fill the fields; one instance is created at start-up.
        /// </summary>
        public IntelligentElements()
        {
            lastFileNames = new Dictionary<Presentation, string>();
            // The before-save and save events work as a pair: the first records the full name and
            // the second compares against it.
            PowerPointHelpers.PptApp.AfterNewPresentation += PptApp_AfterNewPresentation;
            PowerPointHelpers.PptApp.AfterPresentationOpen += PptApp_AfterPresentationOpen;
            PowerPointHelpers.PptApp.PresentationBeforeSave += PptApp_PresentationBeforeSave;
            PowerPointHelpers.PptApp.PresentationSave += PptApp_PresentationSave;
        }

        private void PptApp_AfterNewPresentation(Presentation Pres)
        {
            if (DisableEvents) return;

            try
            {
                // Presentations the helper reports as SharePoint-restricted or read-only are
                // skipped, so nothing is written into their shapes or tags.
                if (PowerPointHelpers.IsSharePointOrPermissionReadOnly(Pres))
                    return;

                // afterNew lets shapes flagged SelfDestroy lose their tags once filled, so a
                // presentation created from a template keeps the generated text as plain text.
                UpdateIntelligentElements(Pres, afterNew: true);
                // The refresh changes shape text, which marks the presentation as modified.
                // Resetting Saved keeps a freshly created file from counting as having unsaved
                // changes.
                Pres.Saved = MsoTriState.msoTrue;
            }
            catch (Exception e)
            {
                UiHelpers.LogError(e);
            }
        }

        private void PptApp_AfterPresentationOpen(Presentation Pres)
        {
            if (DisableEvents) return;

            try
            {
                if (PowerPointHelpers.IsSharePointOrPermissionReadOnly(Pres))
                    return;

                // Opened files get the same refresh as new ones but without afterNew, so
                // SelfDestroy tags are kept.
                UpdateIntelligentElements(Pres);
                Pres.Saved = MsoTriState.msoTrue;
            }
            catch (Exception e)
            {
                UiHelpers.LogError(e);
            }
        }

        private void PptApp_PresentationBeforeSave(Presentation Pres, ref bool Cancel)
        {
            if (DisableEvents) return;

            try
            {
                if (PowerPointHelpers.IsSharePointOrPermissionReadOnly(Pres))
                    return;

                // An entry left from an earlier save is removed first, because Dictionary.Add
                // throws on a duplicate key.
                if (lastFileNames.ContainsKey(Pres))
                    lastFileNames.Remove(Pres);
                lastFileNames.Add(Pres, Pres.FullName);

                // Fields are refreshed before the data is written, so the saved file carries
                // current values.
                UpdateIntelligentElements(Pres);
                // Runs after the field refresh, so the Title property comes from the first slide's
                // title as it will be saved.
                UpdateTitleProperty(Pres);
            }
            catch (Exception e)
            {
                UiHelpers.LogError(e);
            }
        }

        private void PptApp_PresentationSave(Presentation Pres)
        {
            if (DisableEvents) return;

            try
            {
                // Only a presentation recorded by the before-save handler is checked. If its full
                // name is unchanged, the entry stays and is replaced at the next before-save.
                if (lastFileNames.TryGetValue(Pres, out var lastFileName))
                {
                    // A different full name means the file was saved under a new name or location,
                    // so name and path fields filled before the save hold the old values and are
                    // filled again.
                    if (lastFileName != Pres.FullName)
                    {
                        lastFileNames.Remove(Pres);

                        // The entry is removed before this check, so it is dropped even when the
                        // presentation is then skipped.
                        if (PowerPointHelpers.IsSharePointOrPermissionReadOnly(Pres))
                            return;

                        UpdateIntelligentElements(Pres);
                        // Saved is reset so this second refresh does not by itself flag the
                        // presentation as changed.
                        Pres.Saved = MsoTriState.msoTrue;
                    }
                }
            }
            catch (Exception e)
            {
                UiHelpers.LogError(e);
            }
        }

        /// <summary>
        /// Refreshes fields across the whole presentation: first the shapes of each slide, then,
        /// for each design, the slide master's shapes and each of its custom layouts' shapes.
        /// </summary>
        public static void UpdateIntelligentElements(Presentation ppt, bool afterNew = false)
        {
            if (disabled)
                return;

            // Presentations handled while the PowerPoint application is not visible are left as
            // they are.
            if (PowerPointHelpers.PptApp.Visible == MsoTriState.msoFalse)
                return;

            Slides slds = null;
            Microsoft.Office.Interop.PowerPoint.Designs dsgns = null;
            try
            {
                slds = ppt.Slides;
                // Each slide has its own try, so an error on one slide is logged and the loop goes
                // on with the next. The slide and its shapes are released in finally either way.
                foreach (Slide sld in slds)
                {
                    Microsoft.Office.Interop.PowerPoint.Shapes shps = null;
                    try
                    {
                        shps = sld.Shapes;
                        UpdateIntelligentElements(ppt, shps, afterNew: afterNew);
                    }
                    catch (Exception e)
                    {
                        UiHelpers.LogError(e);
                    }
                    finally
                    {
                        if (shps != null)
                            Marshal.ReleaseComObject(shps);
                        Marshal.ReleaseComObject(sld);
                    }
                }

                dsgns = ppt.Designs;
                // Master and layout shapes go through the same shapes update. There a shape's
                // parent is not a Slide, so {SlideNo} stays unresolved in them.
                foreach (Design dsgn in dsgns)
                {
                    Master msm = null;
                    Microsoft.Office.Interop.PowerPoint.Shapes mshps = null;
                    CustomLayouts cls = null;
                    try
                    {
                        msm = dsgn.SlideMaster;
                        mshps = msm.Shapes;
                        UpdateIntelligentElements(ppt, mshps, afterNew: afterNew);

                        cls = msm.CustomLayouts;
                        // Custom layouts are enumerated as dynamic, and each one and its shapes
                        // are released right after use inside the loop.
                        foreach (dynamic cl in cls)
                        {
                            Microsoft.Office.Interop.PowerPoint.Shapes clshps = null;
                            try
                            {
                                clshps = cl.Shapes;
                                UpdateIntelligentElements(ppt, clshps, afterNew: afterNew);
                            }
                            catch (Exception e)
                            {
                                UiHelpers.LogError(e);
                            }

                            if (clshps != null)
                                Marshal.ReleaseComObject(clshps);
                            Marshal.ReleaseComObject(cl);
                        }
                    }
                    catch (Exception e)
                    {
                        UiHelpers.LogError(e);
                    }
                    finally
                    {
                        if (cls != null)
                            Marshal.ReleaseComObject(cls);
                        if (mshps != null)
                            Marshal.ReleaseComObject(mshps);
                        if (msm != null)
                            Marshal.ReleaseComObject(msm);
                        Marshal.ReleaseComObject(dsgn);
                    }
                }
            }
            catch (Exception e)
            {
                UiHelpers.LogError(e);
            }
            finally
            {
                if (dsgns != null)
                    Marshal.ReleaseComObject(dsgns);
                if (slds != null)
                    Marshal.ReleaseComObject(slds);
            }
        }

        /// <summary>
        /// Rewrites the text of each tagged shape in shps. force lets the call run even while
        /// disabled is set and also includes shapes flagged ForceOnly; afterNew enables removal of
        /// SelfDestroy tags.
        /// </summary>
        public static void UpdateIntelligentElements(Presentation ppt, Microsoft.Office.Interop.PowerPoint.Shapes shps, bool force = false, bool afterNew = false)
        {
            if (disabled && !force)
                return;

            Slides slds = null;
            Microsoft.Office.Interop.PowerPoint.Tags tgs = null;
            try
            {
                slds = ppt.Slides;
                var slidesCountString = "0";
                // {TotalSlideNo} counts the slides of the whole presentation, also when shps
                // belongs to a master or layout.
                slidesCountString = slds.Count.ToString();

                var userName = PowerPointHelpers.GetOfficeUserName();
                var userInitials = PowerPointHelpers.GetOfficeUserInitials();

                tgs = ppt.Tags;
                // Document variables come as two presentation tags split on ¶ and paired by
                // position. Names a¶b with values 1¶2 turn {a} into 1 and {b} into 2.
                var ieVariables = tgs["rendavo_intelligent_element_variables"].Split('¶');
                var ieValues = tgs["rendavo_intelligent_element_values"].Split('¶');

                foreach (Microsoft.Office.Interop.PowerPoint.Shape shp in shps)
                {
                    // Only shapes with a text frame are looked at; the others are just released.
                    if (shp.HasTextFrame == MsoTriState.msoTrue)
                    {
                        Microsoft.Office.Interop.PowerPoint.Tags  stgs = null;
                        Microsoft.Office.Interop.PowerPoint.TextFrame2 tf2 = null;
                        Microsoft.Office.Core.TextRange2 tr2 = null;
                        Slide sld = null;
                        try
                        {
                            stgs = shp.Tags;
                            // None is passed to ParseEnum as the fallback flags value.
                            var ieFlags = FileHelpers.ParseEnum(stgs["rendavo_intelligent_element_flags"], IntelligentElementFlags.None);
                            var el = stgs["rendavo_intelligent_element"];
                            var elReg = stgs["rendavo_intelligent_element_regex"];
                            // A shape takes part when it has a template tag, a regex tag or both.
                            // When it has both, the template runs first and the regex rule then
                            // works on the same text range.
                            if (!string.IsNullOrWhiteSpace(el) || !string.IsNullOrWhiteSpace(elReg))
                            {
                                // ForceOnly shapes are refreshed only by a call with force set,
                                // not by the event-driven updates, which never pass force.
                                if (force || !ieFlags.HasFlag(IntelligentElementFlags.ForceOnly))
                                {
                                    tf2 = shp.TextFrame2;
                                    tr2 = tf2.TextRange;

                                    if (!string.IsNullOrWhiteSpace(el))
                                    {
                                        // Fixed variables are replaced before the date pattern
                                        // below. That pattern's characters include backslash and
                                        // t, so {\t} must already be a tab before it runs, or it
                                        // would be read as a date format.
                                        el = el.Replace("{Name}", ppt.Name);
                                        el = el.Replace("{NameNoExt}", System.IO.Path.GetFileNameWithoutExtension(ppt.Name));
                                        el = el.Replace("{Path}", ppt.Path);
                                        el = el.Replace("{FullName}", ppt.FullName);
                                        el = el.Replace("{TotalSlideNo}", slidesCountString);
                                        el = ReplaceTitleVariable(el, "Title", slds);
                                        el = ReplaceTitleVariable(el, "Subtitle", slds);
                                        el = ReplaceTitleVariable(el, "TitlePagePlaceholder", slds);
                                        el = el.Replace("{UserInitials}", userInitials);
                                        el = el.Replace("{UserName}", userName);
                                        el = el.Replace("{\\r}", "\r");
                                        el = el.Replace("{\\v}", "\v");
                                        el = el.Replace("{\\t}", "\t");
                                        // User variables come after the built-in ones, so a
                                        // document variable cannot override {Name} and the others.
                                        // They come before the date pattern, so a variable named
                                        // with date letters, such as {dd}, takes the variable
                                        // value.
                                        for (var i = 0; i < ieVariables.Length; i++)
                                            el = el.Replace("{" + ieVariables[i] + "}", ieValues[i]);

                                        // Any remaining brace group made only of date format
                                        // characters becomes the current time, and an optional
                                        // ¦culture part picks the culture. For {dd.MM.yyyy¦de-DE},
                                        // the time is formatted as dd.MM.yyyy in de-DE. An unknown
                                        // culture leaves cultureInfo null, so the current culture
                                        // is used.
                                        el = Regex.Replace(el, @"{([dMyghHmst \.\|\\,:;/\-_#\+~\*\(\)\[\]=$%&!\?@]+)(¦([^}]+))?}", match =>
                                        {
                                            var format = match.Groups[1].Value;
                                            CultureInfo cultureInfo = null;
                                            var cultureInfoStr = match.Groups[3].Value;
                                            if (!string.IsNullOrWhiteSpace(cultureInfoStr))
                                            {
                                                try
                                                {
                                                    cultureInfo = CultureInfo.GetCultureInfo(cultureInfoStr);
                                                }
                                                catch
                                                {
                                                    /* Do nothing */
                                                }
                                            }

                                            return DateTime.Now.ToString(format, cultureInfo);
                                        });

                                        // {SlideNo} is resolved only for shapes on a slide. On a
                                        // master or layout the cast gives null and the placeholder
                                        // text stays as it is.
                                        sld = shp.Parent as Slide;
                                        if (sld != null)
                                            el = el.Replace("{SlideNo}", sld.SlideNumber.ToString());

                                        // Writing only when the text differs leaves unchanged
                                        // text, and its formatting, untouched.
                                        if (tr2.Text != el)
                                            tr2.Text = el; // To create a brand new textrange
                                    }

                                    if (!string.IsNullOrWhiteSpace(elReg))
                                    {
                                        // The regex tag holds a pattern followed by one
                                        // replacement per capture group, split on ¶. Part 0 is the
                                        // pattern and part i replaces group i, so a tag with only
                                        // a pattern changes nothing.
                                        var elRegParts = elReg.Split('¶');
                                        if (elRegParts.Length > 1)
                                        {
                                            var offset = 0;
                                            // Matches come from one read of the text, so their
                                            // indexes refer to the text before any replacement in
                                            // this loop. The offset maps them onto the changing
                                            // range.
                                            foreach (Match m in Regex.Matches(tr2.Text, elRegParts[0]))
                                            {
                                                // Groups beyond the given replacements, and
                                                // replacements beyond the groups, are ignored. Group
                                                // 0, the whole match, is never replaced.
                                                for (var i = 1; i < Math.Min(m.Groups.Count, elRegParts.Length); i++)
                                                {
                                                    var replacement = elRegParts[i];
                                                    // No culture part is allowed here. The whole match,
                                                    // braces included, is used as the format, and custom
                                                    // date formatting copies braces literally, so
                                                    // Substring cuts the first and last characters. For
                                                    // {yyyy} the formatted text is the year inside
                                                    // braces, and the cut leaves just the year.
                                                    replacement = Regex.Replace(replacement, @"{([dMyghHmst \.\|\\,:;/\-_#\+~\*\(\)\[\]=$%&!\?@]+)}", match =>
                                                    {
                                                        var formatted = DateTime.Now.ToString(match.ToString());
                                                        return formatted.Substring(1, formatted.Length - 2);
                                                    });
                                                    // Document variables and {SlideNo} are not expanded
                                                    // in regex replacements; only the fixed variables
                                                    // below are.
                                                    replacement = replacement.Replace("{Name}", ppt.Name);
                                                    replacement = replacement.Replace("{NameNoExt}", System.IO.Path.GetFileNameWithoutExtension(ppt.Name));
                                                    replacement = replacement.Replace("{Path}", ppt.Path);
                                                    replacement = replacement.Replace("{FullName}", ppt.FullName);
                                                    replacement = replacement.Replace("{TotalSlideNo}", slidesCountString);
                                                    replacement = ReplaceTitleVariable(replacement, "Title", slds);
                                                    replacement = ReplaceTitleVariable(replacement, "Subtitle", slds);
                                                    replacement = ReplaceTitleVariable(replacement, "TitlePagePlaceholder", slds);
                                                    replacement = replacement.Replace("{UserInitials}", userInitials);
                                                    replacement = replacement.Replace("{UserName}", userName);
                                                    replacement = replacement.Replace("{\\r}", "\r");
                                                    replacement = replacement.Replace("{\\v}", "\v");
                                                    replacement = replacement.Replace("{\\t}", "\t");
                                                    var matchGroup = m.Groups[i];
                                                    // A group that took no part in the match is skipped
                                                    // without moving the offset.
                                                    if (!matchGroup.Success)
                                                        continue;

                                                    // Characters is 1-based, and each earlier group
                                                    // replacement in this pass changes the text length.
                                                    // The offset shifts later group positions to match.
                                                    // For example, a 5-character group at index 10
                                                    // replaced by 2 characters gives an offset of 3, so
                                                    // a group found at index 20 is written at position
                                                    // 20 - 3 + 1 = 18. Writing into the existing range
                                                    // keeps the formatting of the replaced characters.
                                                    var range = tr2.get_Characters(matchGroup.Index - offset + 1, matchGroup.Length); // To keep the original variable formatting
                                                    range.Text = replacement;
                                                    Marshal.ReleaseComObject(range);
                                                    // Grows when the replacement is shorter than the
                                                    // group and shrinks when it is longer. The offset
                                                    // carries over from match to match, so groups in
                                                    // later matches are shifted too.
                                                    offset += matchGroup.Length - replacement.Length;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // SelfDestroy applies only on the refresh after a new presentation is
                            // created. Every tag of this shape whose name starts with the element
                            // prefix is deleted, so later updates no longer see the shape as a
                            // field.
                            if (afterNew && ieFlags.HasFlag(IntelligentElementFlags.SelfDestroy))
                            {
                                // Counts down because Delete shifts the indexes of later tags.
                                // Counting up would skip the tag after each deleted one.
                                for (var i = stgs.Count; i > 0; i--)
                                {
                                    var tagName = stgs.Name(i);
                                    if (tagName.StartsWith("rendavo_intelligent_element", StringComparison.OrdinalIgnoreCase))
                                        stgs.Delete(tagName);
                                }
                            }
                        }
                        catch { /* Do nothing */ }
                        finally
                        {
                            if (sld != null)
                                Marshal.ReleaseComObject(sld);
                            if (tr2 != null)
                                Marshal.ReleaseComObject(tr2);
                            if (tf2 != null)
                                Marshal.ReleaseComObject(tf2);
                            if (stgs != null)
                                Marshal.ReleaseComObject(stgs);
                        }
                    }
                    // Released for each shape, including those without a text frame.
                    Marshal.ReleaseComObject(shp);
                }
            }
            catch (Exception e)
            {
                UiHelpers.LogError(e);
            }
            finally
            {
                if (tgs != null)
                    Marshal.ReleaseComObject(tgs);
                if (slds != null)
                    Marshal.ReleaseComObject(slds);
            }
        }

        /// <summary>
        /// Replaces {variable} or {variable:layoutRegex} with the whitespace-collapsed text of a
        /// placeholder on the first slide whose layout name matches. Title takes title, centered
        /// title or vertical title placeholders, and Subtitle takes subtitle placeholders.
        /// TitlePagePlaceholder takes the first placeholder of any other type, and if nothing is
        /// found the result is an empty string.
        /// </summary>
        private static string ReplaceTitleVariable(string tag, string variable, Slides slds)
        {
            // The name must be followed by a colon or a closing brace, so {Title} does not match
            // inside {TitlePagePlaceholder}.
            return Regex.Replace(tag, @"{" + variable + @"(:[^}]+)?}", match =>
            {
                var layout = match.Groups[1].Value;
                // The filter is matched unanchored against the layout name: {Title:Title} also
                // accepts a layout called Title and Content, while {Title:^Title Slide$} needs
                // that exact name. Without a filter, any layout matches.
                var filter = !string.IsNullOrEmpty(layout) ? layout.Substring(1) : ".*";
                // Each occurrence scans the slides again from the first one. Returning from inside
                // the loop still runs the finally blocks that release the slide and its parts.
                foreach (Slide sld in slds)
                {
                    dynamic layout1 = null;
                    Microsoft.Office.Interop.PowerPoint.Shapes shapes1 = null;
                    Placeholders plhs = null;
                    try
                    {
                        layout1 = sld.CustomLayout;
                        // A slide whose layout cannot be read throws into the empty catch below
                        // and is passed over.
                        if (layout1 != null && Regex.IsMatch(layout1.Name, filter))
                        {
                            shapes1 = sld.Shapes;
                            plhs = shapes1.Placeholders;
                            foreach (Microsoft.Office.Interop.PowerPoint.Shape shp in plhs)
                            {
                                Microsoft.Office.Interop.PowerPoint.TextFrame2 tf2 = null;
                                Microsoft.Office.Core.TextRange2 tr2 = null;
                                Microsoft.Office.Interop.PowerPoint.PlaceholderFormat plhf = null;
                                try
                                {
                                    if (shp.HasTextFrame == MsoTriState.msoTrue)
                                    {
                                        tf2 = shp.TextFrame2;
                                        tr2 = tf2.TextRange;
                                        plhf = shp.PlaceholderFormat;

                                        // Collapse all contiguous whitespace (including tabs, newlines, etc) into a single space
                                        var titleStr = Regex.Replace(tr2.Text, @"\s+", " ").Trim();

                                        // The first placeholder of a fitting type wins even when
                                        // its text is empty, because the return does not check for
                                        // text.
                                        switch (plhf.Type)
                                        {
                                            case PpPlaceholderType.ppPlaceholderTitle:
                                            case PpPlaceholderType.ppPlaceholderCenterTitle:
                                            case PpPlaceholderType.ppPlaceholderVerticalTitle:
                                                if (variable == "Title") return titleStr;
                                                break;
                                            case PpPlaceholderType.ppPlaceholderSubtitle:
                                                if (variable == "Subtitle") return titleStr;
                                                break;
                                            default:
                                                if (variable == "TitlePagePlaceholder") return titleStr;
                                                break;
                                        }
                                    }
                                }
                                catch { /* Do nothing */ }
                                finally
                                {
                                    if (plhf != null)
                                        Marshal.ReleaseComObject(plhf);
                                    if (tr2 != null)
                                        Marshal.ReleaseComObject(tr2);
                                    if (tf2 != null)
                                        Marshal.ReleaseComObject(tf2);
                                    Marshal.ReleaseComObject(shp);
                                }
                            }
                        }
                    }
                    catch { /* Do nothing */ }
                    finally
                    {
                        if (plhs != null)
                            Marshal.ReleaseComObject(plhs);
                        if (shapes1 != null)
                            Marshal.ReleaseComObject(shapes1);
                        if (layout1 != null)
                            Marshal.ReleaseComObject((object)layout1);
                        Marshal.ReleaseComObject(sld);
                    }
                }

                return "";
            });
        }

        /// <summary>
        /// When the updateTitleProperty setting is on, copies the first slide's title text into the
        /// built-in Title document property. With no slides or no title placeholder with text on
        /// the first slide, the property is set to an empty string.
        /// </summary>
        private void UpdateTitleProperty(Presentation ppt)
        {
            if (!Settings.Read("updateTitleProperty", false))
                return;

            Slides slds = null;
            Slide sld = null;
            Microsoft.Office.Interop.PowerPoint.Shapes shps = null;
            Placeholders plhs = null;
            DocumentProperties dps = null;
            DocumentProperty dp = null;
            try
            {
                var title = "";

                slds = ppt.Slides;
                if (slds.Count > 0)
                {
                    // Slides is 1-based, so index 1 is the first slide.
                    sld = slds[1];
                    shps = sld.Shapes;
                    plhs = shps.Placeholders;
                    // If the first slide holds more than one title-type placeholder with text, the
                    // last one enumerated wins, since title is overwritten each time.
                    foreach (Microsoft.Office.Interop.PowerPoint.Shape shp in plhs)
                    {
                        Microsoft.Office.Interop.PowerPoint.TextFrame2 tf2 = null;
                        Microsoft.Office.Core.TextRange2 tr2 = null;
                        Microsoft.Office.Interop.PowerPoint.PlaceholderFormat plhf = null;
                        try
                        {
                            if (shp.HasTextFrame == MsoTriState.msoTrue)
                            {
                                tf2 = shp.TextFrame2;
                                // Placeholders without text are skipped, so an empty title
                                // placeholder does not clear a title already found.
                                if (tf2.HasText == MsoTriState.msoTrue)
                                {
                                    tr2 = tf2.TextRange;
                                    plhf = shp.PlaceholderFormat;
                                    switch (plhf.Type)
                                    {
                                        case PpPlaceholderType.ppPlaceholderTitle:
                                        case PpPlaceholderType.ppPlaceholderCenterTitle:
                                        case PpPlaceholderType.ppPlaceholderVerticalTitle:
                                            title = Regex.Replace(tr2.Text, @"\s+", " ").Trim();
                                            break;
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            UiHelpers.LogError(e);
                        }
                        finally
                        {
                            if (plhf != null)
                                Marshal.ReleaseComObject(plhf);
                            if (tr2 != null)
                                Marshal.ReleaseComObject(tr2);
                            if (tf2 != null)
                                Marshal.ReleaseComObject(tf2);
                            if (shp != null)
                                Marshal.ReleaseComObject(shp);
                        }
                    }
                }

                dps = ppt.BuiltInDocumentProperties;
                // The property is written on each save while the setting is on, which also clears
                // an earlier Title when no title is found.
                dp = dps["Title"];
                dp.Value = title;
            }
            catch (Exception e)
            {
                UiHelpers.LogError(e);
            }
            finally
            {
                if (dp != null)
                    Marshal.ReleaseComObject(dp);
                if (dps != null)
                    Marshal.ReleaseComObject(dps);
                if (plhs != null)
                    Marshal.ReleaseComObject(plhs);
                if (shps != null)
                    Marshal.ReleaseComObject(shps);
                if (sld != null)
                    Marshal.ReleaseComObject(sld);
                if (slds != null)
                    Marshal.ReleaseComObject(slds);
            }
        }
    }
}
