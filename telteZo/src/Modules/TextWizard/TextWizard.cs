/*
 * Builds the text wizard drop-down menu and inserts text snippets at the PowerPoint text cursor.
 * Snippets come from two XML sources. TextWizard.xml is loaded through
 * LoadXmlDocumentInCurrentStyle, and its nested set elements become nested submenus. The user's
 * MyTexts.xml is loaded, or created when loading fails, by GetMyTextsXmlDoc and edited through the
 * add and manage forms. Each snippet menu item carries its XmlElement in Tag, and a click passes
 * it to PasteSnippet, where Expand can fill brace-wrapped date and time patterns with the current
 * time. The whole menu is rebuilt on every ShowTextWizard call, so both files are read anew each
 * time.
 */
using telteZo.Controls;
using telteZo.Core;
using telteZo.Helpers;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.TextWizard {
    public class TextWizard : Module {

        #region Properties

        /// <summary>
        /// Returns the path for the MyTexts XML file.
        /// </summary>
        public static string MyTextsXmlPath => Paths.User + @"MyTexts.xml";

        /// <summary>
        /// Returns the path for the TextWizard XML file.
        /// </summary>
        public static string TextWizardXml => "TextWizard.xml";

        #endregion

        #region Events

        public override void ResetFocus(string id, ref bool reset) {
            reset = false;
        }

        /// <summary>
        /// AddToMyTexts and ManageMyTexts are also reached from the menu items built in
        /// ShowTextWizard.
        /// </summary>
        public override void Execute(string id, object sender, string tag) {
            switch (id) {
                case "ShowTextWizard":
                    ShowTextWizard(sender);
                    break;
                case "AddToMyTexts":
                    AddToMyTexts();
                    break;
                case "ManageMyTexts":
                    ManageMyTexts();
                    break;
            }
        }

        /// <summary>
        /// Fills a menu and shows it. Called from a TaskPaneDropButton, the button's own DropMenu
        /// is cleared, refilled and shown by the button. From any other sender, a new
        /// ContextMenuStrip with the task pane renderer opens offset by UiHelpers.Zoom(16) in x and
        /// y from the mouse cursor. Item order: wizard snippets, optional customization hint,
        /// separator, MyTexts submenu, separator, then the add and manage entries.
        /// </summary>
        private void ShowTextWizard(object sender) {

            if (!PowerPointHelpers.HasActiveWindow(true, true)) { return; }

            TaskPaneDropButton tpb = sender as TaskPaneDropButton;
            ToolStripDropDown dropdown;

            if (tpb == null) {
                dropdown = new ContextMenuStrip();
                dropdown.Renderer = new TaskPaneToolStripRenderer();
            } else {
                dropdown = tpb.DropMenu;
                // The drop menu is reused on every call, so without clearing it would collect a
                // second copy of every item.
                dropdown.Items.Clear();
            }

            CreateTextWizardMenu(dropdown, tpb);

            if (Settings.Read("showCustomizationHints", false)) {
                ToolStripMenuItem tsmCustomizationHint = new ToolStripMenuItem();
                tsmCustomizationHint.Text = ResourceManager.GetString("CustomizationHint_Text");
                tsmCustomizationHint.Image = ResourceManager.GetObject("CustomizationHint_Image") as Image;
                tsmCustomizationHint.Click += CustomizationHint_Click;
                dropdown.Items.Add(tsmCustomizationHint);
            }

            dropdown.Items.Add(new ToolStripSeparator());

            ToolStripMenuItem myTexts = new ToolStripMenuItem();
            // Submenus open below-left from the task pane button and to the right from the context
            // menu; set submenus follow the same rule.
            myTexts.DropDownDirection = tpb != null ? ToolStripDropDownDirection.BelowLeft : ToolStripDropDownDirection.Right;
            myTexts.Text = ResourceManager.GetString("InsertMyTexts_Label");
            myTexts.Image = ResourceManager.GetObject("InsertMyTexts_Image") as Image;
            ((ToolStripDropDownMenu)myTexts.DropDown).ShowImageMargin = false;
            CreateMyTextsMenu(myTexts, tpb);
            dropdown.Items.Add(myTexts);

            dropdown.Items.Add(new ToolStripSeparator());

            ToolStripMenuItem tsmAddToMyTexts = new ToolStripMenuItem();
            tsmAddToMyTexts.Text = ResourceManager.GetString("AddToMyTexts_Label");
            tsmAddToMyTexts.Image = ResourceManager.GetObject("AddToMyTexts_Image") as Image;
            tsmAddToMyTexts.Click += AddToMyTexts_Click;
            dropdown.Items.Add(tsmAddToMyTexts);

            ToolStripMenuItem tsmManageMyTexts = new ToolStripMenuItem();
            tsmManageMyTexts.Text = ResourceManager.GetString("ManageMyTexts_Label");
            tsmManageMyTexts.Image = ResourceManager.GetObject("ManageMyTexts_Image") as Image;
            tsmManageMyTexts.Click += ManageMyTexts_Click;
            dropdown.Items.Add(tsmManageMyTexts);

            if (tpb != null) {
                tpb.ShowDropdown();
            } else {
                dropdown.Show(Cursor.Position.X + UiHelpers.Zoom(16), Cursor.Position.Y + UiHelpers.Zoom(16));
            }
        }

        private void AddToMyTexts_Click(object sender, EventArgs e) {
            AddToMyTexts();
        }
        /// <summary>
        /// A null document means MyTexts.xml could neither be loaded nor created. The add form
        /// opens only for a text selection that passes HasTextSelection; otherwise nothing happens
        /// and no message is shown.
        /// </summary>
        private void AddToMyTexts() {

            SafeXmlDocument xMyTexts = GetMyTextsXmlDoc();

            if (xMyTexts == null) {

                UiHelpers.ShowError(ResourceManager.GetString("MyTexts_XmlNotCreated"), FormLocation.NearCursor);
                return;

            }

            if (PowerPointHelpers.HasTextSelection(true, 1, int.MaxValue)) {

                AddToMyTextsForm form = new AddToMyTextsForm(xMyTexts);
                PowerPointHelpers.GlueFormToTaskPane(form);
                // ShowDialog blocks until the form closes, so the form is disposed right after.
                form.ShowDialog();
                form.Dispose();

            }
        }

        private void ManageMyTexts_Click(object sender, EventArgs e) {
            ManageMyTexts();
        }

        /// <summary>
        /// Uses the same load check as AddToMyTexts but needs no text selection.
        /// </summary>
        private void ManageMyTexts() {

            SafeXmlDocument xMyTexts = GetMyTextsXmlDoc();

            if (xMyTexts == null) {

                UiHelpers.ShowError(ResourceManager.GetString("MyTexts_XmlNotCreated"), FormLocation.NearCursor);
                return;

            }

            ManageMyTextsForm form = new ManageMyTextsForm(xMyTexts);
            PowerPointHelpers.GlueFormToTaskPane(form);
            form.ShowDialog();
            form.Dispose();
        }

        /// <summary>
        /// Without a loadable TextWizard.xml, the menu holds one item with the same no-content text
        /// the MyTexts submenu uses. That item has no click handler.
        /// </summary>
        private void CreateTextWizardMenu(ToolStripDropDown dropdown, TaskPaneDropButton dropButton) {

            SafeXmlDocument xTextWizard = FileHelpers.LoadXmlDocumentInCurrentStyle(TextWizardXml);

            if (xTextWizard == null) {

                ToolStripMenuItem tsmTextWizard = new ToolStripMenuItem();
                tsmTextWizard.Text = ResourceManager.GetString("InsertMyTexts_NoContent");
                dropdown.Items.Add(tsmTextWizard);

            } else {
                IterateTextWizardMenu(xTextWizard.DocumentElement, dropdown, dropButton);
            }
        }

        /// <summary>
        /// Recursively adds one menu level. All set children of xElement come first as submenus,
        /// each filled by a recursive call, followed by all snippet children as items. Sets
        /// therefore always precede snippets, whatever their order in the XML. Elements with no
        /// name in the current culture are skipped, and a skipped set drops everything below it.
        /// </summary>
        private void IterateTextWizardMenu(XmlElement xElement, ToolStripDropDown dropdown, TaskPaneDropButton dropButton) {

            dropdown.ShowItemToolTips = true;

            foreach (XmlElement xSet in xElement.SelectNodes("set")) {

                string name = XmlHelpers.GetAttributeInCurrentCulture(xSet, "name");

                if (!string.IsNullOrEmpty(name)) {

                    ToolStripMenuItem tsmSet = new ToolStripMenuItem();
                    tsmSet.Text = name;
                    tsmSet.DropDownDirection = dropButton != null ? ToolStripDropDownDirection.BelowLeft : ToolStripDropDownDirection.Right;
                    ((ToolStripDropDownMenu)tsmSet.DropDown).ShowImageMargin = false;
                    dropdown.Items.Add(tsmSet);

                    IterateTextWizardMenu(xSet, tsmSet.DropDown, dropButton);
                } 

            }

            foreach (XmlElement xSnippet in xElement.SelectNodes("snippet")) {

                // Expand runs before the name is read, so placeholders in the name attributes and
                // in the text are already filled when the menu shows. It rewrites the element in
                // place, so the Tag handed to PasteSnippet holds the expanded text.
                Expand(xSnippet);
                string name = XmlHelpers.GetAttributeInCurrentCulture(xSnippet, "name");

                if (!string.IsNullOrEmpty(name)) {
                
                    ToolStripMenuItem tsmSnippet = new ToolStripMenuItem();

                    string fontName = xSnippet.GetAttribute("fontName");
                    // With useFont true and a font name present, the item shows the snippet text
                    // itself in that font, without a tooltip. Otherwise the item shows the name
                    // and uses the text as its tooltip.
                    if (!string.IsNullOrWhiteSpace(fontName) && FileHelpers.ParseBool(xSnippet.GetAttribute("useFont"))) {
                        tsmSnippet.Font = new Font(fontName, tsmSnippet.Font.Size);
                        tsmSnippet.Text = xSnippet.InnerText;
                    } else {
                        tsmSnippet.Text = name;
                        tsmSnippet.ToolTipText = xSnippet.InnerText;
                    }
                    tsmSnippet.Tag = xSnippet;
                    tsmSnippet.Click += TextWizardSnippet_Click;
                    dropdown.Items.Add(tsmSnippet);

                }

            }

        }

        /// <summary>
        /// Tag was set to the snippet element when the item was built; if it is not an XmlElement,
        /// PasteSnippet gets null and returns.
        /// </summary>
        private void TextWizardSnippet_Click(object sender, EventArgs e) {
            ToolStripMenuItem tsmSnippet = sender as ToolStripMenuItem;
            PasteSnippet(tsmSnippet.Tag as XmlElement);
        }

        /// <summary>
        /// Replaces the selected text, or inserts at the cursor, with the snippet text. It then
        /// applies any font attributes from the snippet element and leaves the cursor after the
        /// inserted text.
        /// </summary>
        private void PasteSnippet(XmlElement xSnippet) {

            if (xSnippet == null) { return; }

            // Without a text selection or cursor, the user is told and nothing is inserted.
            if (!PowerPointHelpers.HasTextSelection(false, 0, int.MaxValue)) {

                UiHelpers.ShowInformation(ResourceManager.GetString("PasteSnippet_InvalidSelection"), FormLocation.NearCursor, false);
                return;

            }

            PowerPoint.DocumentWindow window = PowerPointHelpers.PptApp.ActiveWindow;
            PowerPoint.Selection selection = window.Selection;
            PowerPoint.TextRange tr = selection.TextRange;

            // The formatting at the selection is recorded before anything changes. It is the
            // reference for deciding whether the snippet looks different and for restoring the
            // text after it.
            string originalFontName = tr.Font.Name;
            float originalFontSize = tr.Font.Size;
            Office.MsoTriState originalFontBold = tr.Font.Bold;
            Office.MsoTriState originalFontItalic = tr.Font.Italic;
            Office.MsoTriState originalFontUnderline = tr.Font.Underline;

            // Selected text is deleted and the cursor placed at its start, so the snippet takes
            // its place.
            if (tr.Length > 0) {
                tr.Delete();
                tr.Characters(1, 0).Select();
            }

            // For a MyTexts snippet this is the first expansion; a text wizard snippet was already
            // expanded when its menu was built.
            Expand(xSnippet);
            string snippet = xSnippet.InnerText;

            // tr now refers to the inserted snippet only, so the font settings below affect just
            // that text.
            tr = tr.InsertAfter(snippet);

            // colonAdded becomes true as soon as any attribute the snippet sets differs from the
            // recorded formatting. Example: a snippet whose fontName differs from the font at the
            // cursor.
            bool colonAdded = false;

            if (xSnippet.HasAttribute("fontName")) {
                string fontName = xSnippet.GetAttribute("fontName");
                tr.Font.Name = fontName;
                colonAdded = !originalFontName.Equals(fontName);
            }

            if (xSnippet.HasAttribute("fontSize")) {
                // Only attributes present on the element are applied, each parsed through
                // FileHelpers.
                float fontSize = FileHelpers.ParseFloat(xSnippet.GetAttribute("fontSize"));
                tr.Font.Size = fontSize;
                colonAdded = colonAdded || originalFontSize != fontSize;
            }

            if (xSnippet.HasAttribute("fontBold")) {
                Office.MsoTriState fontBold = FileHelpers.ParseMsoTriState(xSnippet.GetAttribute("fontBold"));
                tr.Font.Bold = fontBold;
                colonAdded = colonAdded || originalFontBold != fontBold;
            }

            if (xSnippet.HasAttribute("fontItalic")) {
                Office.MsoTriState fontItalic = FileHelpers.ParseMsoTriState(xSnippet.GetAttribute("fontItalic"));
                tr.Font.Italic = fontItalic;
                colonAdded = colonAdded || originalFontItalic != fontItalic;
            }

            if (xSnippet.HasAttribute("fontUnderline")) {
                Office.MsoTriState fontUnderline = FileHelpers.ParseMsoTriState(xSnippet.GetAttribute("fontUnderline"));
                tr.Font.Underline = fontUnderline;
                colonAdded = colonAdded || originalFontUnderline != fontUnderline;
            }

            // A differently formatted snippet is followed by one space in the recorded formatting,
            // so the cursor placed after it sits in the original formatting again.
            if (colonAdded) {

                tr = tr.InsertAfter(" ");
                tr.Font.Name = originalFontName;
                tr.Font.Size = originalFontSize;
                tr.Font.Bold = originalFontBold;
                tr.Font.Italic = originalFontItalic;
                tr.Font.Underline = originalFontUnderline;
            }

            // Selecting the empty range just past the last character puts the cursor after the
            // snippet, or after the added space.
            tr.Characters(tr.Length + 1, -1).Select();
            Marshal.ReleaseComObject(tr);

            Marshal.ReleaseComObject(selection);
            Marshal.ReleaseComObject(window);

        }

        /// <summary>
        /// Runs only when the expand attribute parses as true. The culture attribute picks the
        /// format culture, with the invariant culture when it is blank; a name the CultureInfo
        /// constructor does not know makes it throw. The inner text and every attribute whose name
        /// begins with "name" are rewritten in place on the element.
        /// </summary>
        private void Expand(XmlElement xSnippet) {

            if (FileHelpers.ParseBool(xSnippet.GetAttribute("expand"))) {

                string culture = xSnippet.GetAttribute("culture");
                CultureInfo cultureInfo = string.IsNullOrWhiteSpace(culture) ? CultureInfo.InvariantCulture : new CultureInfo(culture);

                xSnippet.InnerText = Expand(xSnippet.InnerText, cultureInfo);
                foreach (XmlAttribute attribute in xSnippet.Attributes) {
                    if (attribute.Name.StartsWith("name", StringComparison.Ordinal)) {
                        attribute.Value = Expand(attribute.Value, cultureInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces each brace-wrapped run of date and time format characters with the current
        /// local time. The braces stay in the format string and pass through DateTime.ToString as
        /// literal characters, and Substring(1, Length - 2) strips them. Keeping them also makes
        /// even "{d}" a three-character custom format, never the one-letter standard format d. Text
        /// without such a run is returned unchanged.
        /// </summary>
        private string Expand(string s, CultureInfo info) {
            return Regex.Replace(s, @"{([dMyghHmst \.\|\\,:;/\-_#\+~\*\(\)\[\]=$%&!\?@]+)}", match => {
                    string expanded = DateTime.Now.ToString(match.ToString(), info);
                    return expanded.Substring(1, expanded.Length - 2);
                }
            );
        }

        /// <summary>
        /// Builds one submenu per named set directly under the rendavo root. Within each set there
        /// is one item per snippet that has both a name in the current culture and an id attribute.
        /// Nested sets are not walked, and snippets are not expanded here, only when pasted. A
        /// missing document or a childless root gives a single no-content item; a root with
        /// children but no named set leaves the submenu empty.
        /// </summary>
        private void CreateMyTextsMenu(ToolStripMenuItem item, TaskPaneDropButton dropButton) {

            SafeXmlDocument xMyTexts = GetMyTextsXmlDoc();

            if (xMyTexts == null || !xMyTexts.DocumentElement.HasChildNodes) {
                item.DropDownItems.Clear();
                ToolStripMenuItem tsmMyTexts = new ToolStripMenuItem();
                tsmMyTexts.Text = ResourceManager.GetString("InsertMyTexts_NoContent");
                item.DropDownItems.Add(tsmMyTexts);
                return;
            }

            foreach (XmlElement xSet in xMyTexts.SelectNodes("/rendavo/set")) {

                string name = XmlHelpers.GetAttributeInCurrentCulture(xSet, "name");

                if (!string.IsNullOrEmpty(name)) {

                    ToolStripMenuItem tsmSet = new ToolStripMenuItem();
                    tsmSet.Text = name;
                    tsmSet.DropDownDirection = dropButton != null ? ToolStripDropDownDirection.BelowLeft : ToolStripDropDownDirection.Right;
                    tsmSet.DropDown.ShowItemToolTips = true;
                    ((ToolStripDropDownMenu)tsmSet.DropDown).ShowImageMargin = false;
                    item.DropDownItems.Add(tsmSet);

                    foreach (XmlElement xSnippet in xSet.SelectNodes("snippet")) {

                        string snippetName = XmlHelpers.GetAttributeInCurrentCulture(xSnippet, "name");

                        if (!string.IsNullOrEmpty(snippetName) && xSnippet.HasAttribute("id")) {

                            ToolStripMenuItem tsmSnippet = new ToolStripMenuItem();
                            tsmSnippet.Text = snippetName;
                            tsmSnippet.ToolTipText = xSnippet.InnerText;
                            tsmSnippet.Tag = xSnippet;
                            tsmSnippet.Click += MyTextsSnippet_Click;
                            tsmSet.DropDownItems.Add(tsmSnippet);

                        }
                    }

                }
            }

        }

        private void MyTextsSnippet_Click(object sender, EventArgs e) {
            ToolStripMenuItem tsmSnippet = sender as ToolStripMenuItem;
            PasteSnippet(tsmSnippet.Tag as XmlElement);
        }

        /// <summary>
        /// Loads the user's MyTexts.xml. If that fails, writes a new file with an empty "rendavo"
        /// root. Returns null if that save fails, and every caller checks for that.
        /// </summary>
        public static SafeXmlDocument GetMyTextsXmlDoc() {

            SafeXmlDocument xMyTexts = FileHelpers.LoadXmlDocument(MyTextsXmlPath);

            // Save overwrites whatever is at MyTextsXmlPath, so when loading returns null,
            // anything at that path is replaced by the empty root document.
            if (xMyTexts == null) {

                xMyTexts = new SafeXmlDocument();
                XmlElement rendavo = xMyTexts.CreateElement("rendavo");
                xMyTexts.AppendChild(rendavo);

                try {

                    xMyTexts.Save(MyTextsXmlPath);

                } catch {
                    return null;
                }

            }

            return xMyTexts;
        }

        /// <summary>
        /// Process.Start with a web address opens it in the system's default handler.
        /// </summary>
        private void CustomizationHint_Click(object sender, EventArgs e) {
            Process.Start("https://www.docs.example/powerpoint/customization");
        }

        #endregion

    }
}
