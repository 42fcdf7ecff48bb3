/*
 * Shows a dialog whose grid pairs search colors with replacement colors and applies them to
 * PowerPoint shapes. Rows come from the profile chosen in the drop-down. The three scope profiles
 * scan the selection, the current slide or the whole presentation and list each distinct color
 * found. Customization profiles, read from the active style's file, and user profiles, read from
 * the user file, list stored color pairs. Save, duplicate, rename and delete edit the user XML
 * document held in xDoc and write it to disk at once. On Replace, rows with both colors set go as
 * parallel arrays to ColorHelpers.ReplaceColors for every shape in the chosen scope, and then the
 * form closes.
 */
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using telteZo.Core;
using telteZo.Forms;
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Resources.Ribbon;
using telteZo.Resources.TaskPane;
using telteZo.Styles;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using ColorFormat = Microsoft.Office.Interop.PowerPoint.ColorFormat;
using FillFormat = Microsoft.Office.Interop.PowerPoint.FillFormat;
using Font = Microsoft.Office.Interop.PowerPoint.Font;
using LineFormat = Microsoft.Office.Interop.PowerPoint.LineFormat;
using Point = System.Drawing.Point;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;
using Shapes = Microsoft.Office.Interop.PowerPoint.Shapes;
using Table = Microsoft.Office.Interop.PowerPoint.Table;
using TextFrame = Microsoft.Office.Interop.PowerPoint.TextFrame;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;
using View = Microsoft.Office.Interop.PowerPoint.View;

namespace telteZo.Modules.ColorTools
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    /// <summary>
    /// A fixed dialog form in which the profile selection decides what the grid shows, and the grid
    /// decides what Apply replaces.
    /// </summary>
    public class ReplaceColors : XtraForm
    {
        /// <summary>
        /// Active style from StyleManager; both the color palette and the customization profiles
        /// are loaded from files in this style, so it must be set before PopulateColorEdit and
        /// PopulateProfileEdit run.
        /// </summary>
        private telteZo.Styles.Style style;

        /// <summary>
        /// User profile document; it is null when no user file was loaded, and the save and
        /// duplicate handlers then create it with a rendavo/profiles skeleton on first use.
        /// Customization profiles live in a separate document that is not kept here.
        /// </summary>
        private SafeXmlDocument xDoc;
        private static telteZo.Resources.CustomizableResourceManager resources = new telteZo.Resources.CustomizableResourceManager(typeof(telteZo.Resources.Modules.ColorTools.ReplaceColors));
        /// <summary>
        /// Scratch list of distinct color strings filled by ColorIteratorGetColors through the
        /// AddColor overloads; it is replaced with a new list each time a scope profile is
        /// selected.
        /// </summary>
        private List<string> colors = new List<string>();
        private DXPopupMenu ProfileSettingsMenu;
        private DXMenuItem SaveProfileButton;
        private DXMenuItem DuplicateProfileButton;
        private DXMenuItem RenameProfileButton;
        private DXMenuItem DeleteProfileButton;
        /// <summary>
        /// The same file name serves two roles: it is looked up inside the style for customization
        /// profiles, and it is joined to Paths.User for the user's own profiles.
        /// </summary>
        private const string REPLACE_COLORS_XML = "ReplaceColors.xml";

        private IContainer components = null;
        private DevExpress.XtraGrid.GridControl ReplaceColorsGridControl;
        private GridView ReplaceColorsGridView;
        private DevExpress.XtraGrid.Columns.GridColumn ReplaceColumn;
        private DevExpress.XtraGrid.Columns.GridColumn SearchColumn;
        private LabelControl ProfileLabel;
        private ComboBoxEdit ProfileEdit;
        private SimpleButton CloseButton;
        private RepositoryItemColorComboBox ColorEdit;
        private FlowLayoutPanel ButtonPanel;
        private SimpleButton OkButton;
        private CheckEdit PresentationRadio;
        private CheckEdit SlideRadio;
        private CheckEdit SelectionRadio;
        private FlowLayoutPanel ApplyToPanel;
        private LabelControl ApplyToLabel;
        private DevExpress.XtraGrid.Columns.GridColumn SearchBrightnessColumn;
        private RepositoryItemSpinEdit SpinEdit;
        private DevExpress.XtraGrid.Columns.GridColumn SearchTintAndShadeColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ReplaceBrightnessColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ReplaceTintAndShadeColumn;
        private FlowLayoutPanel flowLayoutPanel1;
        private DropDownButton ProfileSettingsButton;

        /// <summary>
        /// The grid is bound to replaceColorItems before PopulateProfileEdit selects an initial
        /// profile, because that selection fires ProfileEdit_SelectedIndexChanged, which fills the
        /// bound list. The style must be fetched before either Populate call reads it.
        /// </summary>
        public ReplaceColors()
        {
            InitializeComponent();

            this.style = StyleManager.GetStyle();

            this.ReplaceColorsGridControl.DataSource = this.replaceColorItems;

            this.PopulateColorEdit();
            this.PopulateProfileEdit();

            // Menu items

            this.ProfileSettingsMenu = new DXPopupMenu();

            this.SaveProfileButton = new DXMenuItem();
            this.SaveProfileButton.Image = Resources.Modules.ColorTools.ReplaceColors.SaveProfile_Image;
            this.SaveProfileButton.Click += this.SaveProfileButton_Click;

            this.DuplicateProfileButton = new DXMenuItem();
            this.DuplicateProfileButton.Image = Resources.Modules.DesignChecker.CheckTaskPane.DuplicateProfile_Image;
            this.DuplicateProfileButton.Click += this.DuplicateProfileButton_Click;

            this.RenameProfileButton = new DXMenuItem();
            this.RenameProfileButton.Image = Resources.Modules.DesignChecker.CheckTaskPane.RenameProfile_Image;
            this.RenameProfileButton.Click += this.RenameProfileButton_Click;

            this.DeleteProfileButton = new DXMenuItem();
            this.DeleteProfileButton.Image = Resources.Modules.DesignChecker.CheckTaskPane.DeleteProfile_Image;
            this.DeleteProfileButton.Click += this.DeleteProfileButton_Click;

            this.ProfileSettingsMenu.Items.Add(this.SaveProfileButton);
            this.ProfileSettingsMenu.Items.Add(this.DuplicateProfileButton);
            this.ProfileSettingsMenu.Items.Add(this.RenameProfileButton);
            this.ProfileSettingsMenu.Items.Add(this.DeleteProfileButton);
            this.ProfileSettingsMenu.BeforePopup += this.ProfileSettingsMenu_BeforePopup;

            // The popup is attached to the drop-down button, and its item states are recomputed
            // each time it opens, in ProfileSettingsMenu_BeforePopup.
            this.ProfileSettingsButton.DropDownControl = this.ProfileSettingsMenu;

            // Text and localization

            this.Text = resources.GetString("Form_Text");

            this.ProfileLabel.Text = resources.GetString("ProfileLabel_Text");

            this.SaveProfileButton.Caption = resources.GetString("AddProfileButton_Caption");
            this.DuplicateProfileButton.Caption = resources.GetString("DuplicateProfileButton_Caption");
            this.RenameProfileButton.Caption = resources.GetString("RenameProfileButton_Caption");
            this.DeleteProfileButton.Caption = resources.GetString("DeleteProfileButton_Caption");

            this.SearchColumn.Caption = resources.GetString("SearchColumn_Caption");
            this.SearchBrightnessColumn.Caption = resources.GetString("SearchBrightnessColumn_Caption");
            this.SearchTintAndShadeColumn.Caption = resources.GetString("SearchTintAndShadeColumn_Caption");
            this.ReplaceColumn.Caption = resources.GetString("ReplaceColumn_Caption");
            this.ReplaceBrightnessColumn.Caption = resources.GetString("ReplaceBrightnessColumn_Caption");
            this.ReplaceTintAndShadeColumn.Caption = resources.GetString("ReplaceTintAndShadeColumn_Caption");

            this.ApplyToLabel.Text = resources.GetString("ApplyToLabel_Text");
            this.SelectionRadio.Text = resources.GetString("Selection");
            this.SlideRadio.Text = resources.GetString("CurrentSlide");
            this.PresentationRadio.Text = resources.GetString("CompletePresentation");

            this.OkButton.Text = resources.GetString("OkButton_Text");
            this.CloseButton.Text = resources.GetString("CloseButton_Text");

            // Widths

            this.SearchBrightnessColumn.BestFit();
            this.SearchTintAndShadeColumn.BestFit();
            this.ReplaceBrightnessColumn.BestFit();
            this.ReplaceTintAndShadeColumn.BestFit();

            // Widths are fitted after the captions above are localized, then frozen with
            // FixedWidth so later layout passes keep them.
            this.SearchBrightnessColumn.OptionsColumn.FixedWidth = true;
            this.SearchTintAndShadeColumn.OptionsColumn.FixedWidth = true;
            this.ReplaceBrightnessColumn.OptionsColumn.FixedWidth = true;
            this.ReplaceTintAndShadeColumn.OptionsColumn.FixedWidth = true;

            this.PresentationRadio.Width = this.PresentationRadio.CalcBestSize().Width;
            this.SlideRadio.Width = this.SlideRadio.CalcBestSize().Width;
            this.SelectionRadio.Width = this.SelectionRadio.CalcBestSize().Width;

            // Buttons get 10 extra pixels over their best size, while the radio buttons above are
            // sized exactly to their localized text.
            this.OkButton.Width = this.OkButton.CalcBestSize().Width + 10;
            this.CloseButton.Width = this.CloseButton.CalcBestSize().Width + 10;
        }

        /// <summary>
        /// Runs each time the profile menu opens and enables actions by profile kind. Save needs at
        /// least one grid row and is off for customization profiles. Duplicate works on user and
        /// customization profiles, and Rename and Delete work only on user profiles. The built-in
        /// entries at indices 0 to 3 allow only Save, which then creates a new profile.
        /// </summary>
        private void ProfileSettingsMenu_BeforePopup(object sender, EventArgs e)
        {
            ProfileItem profile = (ProfileItem)this.ProfileEdit.SelectedItem;

            this.SaveProfileButton.Enabled = this.replaceColorItems.Count > 0 &&
                profile.ProfileType != ProfileType.Customization;

            this.DuplicateProfileButton.Enabled = (profile.ProfileType == ProfileType.User || profile.ProfileType == ProfileType.Customization);

            this.RenameProfileButton.Enabled = profile.ProfileType == ProfileType.User;

            this.DeleteProfileButton.Enabled = profile.ProfileType == ProfileType.User;
        }

        /// <summary>
        /// Writes the grid rows into a profile. When the selected item lies past the four fixed
        /// entries, the existing profile is overwritten in place; otherwise the user is asked for a
        /// name and a new user profile is created. Either way the user document is saved to disk
        /// immediately.
        /// </summary>
        private void SaveProfileButton_Click(object sender, EventArgs e)
        {
            // Commits the cell being edited so its value is part of the rows written below.
            this.ReplaceColorsGridView.CloseEditor();

            if (this.ProfileEdit.SelectedIndex > 3) // Built-in profiles (1, 2, 3), one separator, zero-based index
            {
                // Update an existing profile

                XmlElement xProfile = ((ProfileItem)this.ProfileEdit.SelectedItem).XmlElement;
                // Setting IsEmpty removes all child color elements and keeps the name and other
                // attributes. Only user profiles reach this path, because the menu disables Save
                // for customization profiles, whose elements belong to the style document rather
                // than xDoc.
                xProfile.IsEmpty = true; // Remove existing colors

                // Rows without a search color are skipped. A row with a search color but no
                // replacement is still stored, without a replace attribute, so it reloads as a row
                // with only Search filled.
                foreach (SearchAndReplaceItem colorItem in this.replaceColorItems)
                {
                    if (colorItem.Search != null)
                    {
                        XmlElement xColor = this.xDoc.CreateElement("color");

                        xColor.SetAttribute("search", colorItem.Search.NewXmlValue);

                        if (colorItem.Replace != null)
                        {
                            xColor.SetAttribute("replace", colorItem.Replace.NewXmlValue);
                        }

                        xProfile.AppendChild(xColor);
                    }
                }

                SaveProfiles();
            }
            else
            {
                // Create a new profile
                using (TextInput frmInput = new TextInput(resources.GetString("AddProfile_Prompt"), resources.GetString("AddProfile_Caption"),""))
                {
                    frmInput.StartPosition = FormStartPosition.CenterParent;

                    if (frmInput.ShowDialog(this) == DialogResult.OK)
                    {
                        string name = frmInput.Input;

                        // Blank or whitespace-only names are refused with a warning, and nothing
                        // is saved.
                        if (string.IsNullOrWhiteSpace(name))
                        {
                            UiHelpers.ShowWarning(resources.GetString("Profile_InvalidName"));
                            return;
                        }
                        else if (this.GetProfileXml(name) == null)
                        {
                            // There is no user profile file yet the first time a profile is saved,
                            // so the document and its rendavo/profiles path are built on demand.
                            if (this.xDoc == null)
                            {
                                this.xDoc = new SafeXmlDocument();
                            }

                            XmlElement xRoot = this.xDoc.SelectSingleNode("/rendavo") as XmlElement;

                            if (xRoot == null)
                            {
                                xRoot = this.xDoc.CreateElement("rendavo");
                                this.xDoc.AppendChild(xRoot);
                            }

                            XmlElement xProfiles = this.xDoc.SelectSingleNode("/rendavo/profiles") as XmlElement;

                            if (xProfiles == null)
                            {
                                xProfiles = this.xDoc.CreateElement("profiles");
                                xRoot.AppendChild(xProfiles);
                            }

                            XmlElement xNewProfile = this.xDoc.CreateElement("profile");

                            // The new element receives the typed name as entered; GetProfileXml
                            // compared that exact string, so names differing only in case or
                            // spacing count as distinct.
                            xNewProfile.SetAttribute("name", name);
                            xProfiles.AppendChild(xNewProfile);

                            // Same rule as the update path: a row needs a search color, and the
                            // replacement is optional.
                            foreach (SearchAndReplaceItem colorItem in this.replaceColorItems)
                            {
                                if (colorItem.Search != null)
                                {
                                    XmlElement xColor = this.xDoc.CreateElement("color");

                                    xColor.SetAttribute("search", colorItem.Search.NewXmlValue);

                                    if (colorItem.Replace != null)
                                    {
                                        xColor.SetAttribute("replace", colorItem.Replace.NewXmlValue);
                                    }

                                    xNewProfile.AppendChild(xColor);
                                }
                            }

                            // Saving comes before adding the list item, so if writing the file
                            // throws, the new profile does not appear in the drop-down.
                            this.SaveProfiles();

                            this.ProfileEdit.Properties.Items.Add(new ProfileItem(xNewProfile, ProfileType.User));
                            // Selecting the appended item fires ProfileEdit_SelectedIndexChanged,
                            // which rebuilds the grid from the element just written, so the grid
                            // now shows the saved profile.
                            this.ProfileEdit.SelectedIndex = this.ProfileEdit.Properties.Items.Count - 1;
                        }
                        else
                        {
                            // An existing name only informs the user, and nothing is overwritten.
                            // GetProfileXml searches only the user document, so a name used by a
                            // customization profile does not trigger this message.
                            UiHelpers.ShowInformation(string.Format(resources.GetString("Profile_Existing"), name), FormLocation.NearCursor, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the selected user or customization profile, colors included, under a new name as
        /// a user profile and saves it. The copy comes from the stored XML, not from the grid, so
        /// unsaved grid edits are not carried over.
        /// </summary>
        private void DuplicateProfileButton_Click(object sender, EventArgs e)
        {
            using (TextInput frmInput = new TextInput(resources.GetString("DuplicateProfile_Prompt"), resources.GetString("DuplicateProfile_Caption"), ""))
            {
                frmInput.StartPosition = FormStartPosition.CenterParent;

                if (frmInput.ShowDialog(this) == DialogResult.OK)
                {
                    string name = frmInput.Input;

                    if (string.IsNullOrWhiteSpace(name))
                    {
                        UiHelpers.ShowWarning(resources.GetString("Profile_InvalidName"));
                        return;
                    }
                    else if (this.GetProfileXml(name) == null)
                    {
                        ProfileItem profile = (ProfileItem)this.ProfileEdit.SelectedItem;
                        // The user document and its profiles element are built on demand when they
                        // do not exist yet; only user and customization profiles can be duplicated,
                        // per the popup menu.
                        if (this.xDoc == null)
                        {
                            this.xDoc = new SafeXmlDocument();
                        }

                        XmlElement xRoot = this.xDoc.SelectSingleNode("/rendavo") as XmlElement;

                        if (xRoot == null)
                        {
                            xRoot = this.xDoc.CreateElement("rendavo");
                            this.xDoc.AppendChild(xRoot);
                        }

                        XmlElement xProfiles = this.xDoc.SelectSingleNode("/rendavo/profiles") as XmlElement;

                        if (xProfiles == null)
                        {
                            xProfiles = this.xDoc.CreateElement("profiles");
                            xRoot.AppendChild(xProfiles);
                        }
                        // A user profile's element already belongs to xDoc and can be deep-cloned
                        // directly. A customization profile's element belongs to the style
                        // document, so ImportNode is needed to make a deep copy owned by xDoc
                        // before it can be appended there.
                        XmlElement xNewProfile = profile.ProfileType == ProfileType.User ? (XmlElement)profile.XmlElement.CloneNode(true)
                            : (XmlElement)this.xDoc.ImportNode(profile.XmlElement, true);

                        // Only the name attribute is overwritten, so other attributes of the
                        // source element, such as default, are copied along with it.
                        xNewProfile.SetAttribute("name", name);
                        xProfiles.AppendChild(xNewProfile);
                        SaveProfiles();

                        this.ProfileEdit.Properties.Items.Add(new ProfileItem(xNewProfile, ProfileType.User));
                        // As when saving, selecting the new last item reloads the grid from the
                        // copied element.
                        this.ProfileEdit.SelectedIndex = this.ProfileEdit.Properties.Items.Count - 1;
                    }
                    else
                    {
                        UiHelpers.ShowInformation(string.Format(resources.GetString("Profile_Existing"), name), FormLocation.NearCursor, false);
                    }
                }
            }
        }

        /// <summary>
        /// Renames the selected user profile and pre-fills the dialog with its current display
        /// text. GetProfileXml also finds the profile itself, so entering the unchanged name is
        /// reported as an existing name.
        /// </summary>
        private void RenameProfileButton_Click(object sender, EventArgs e)
        {
            using (TextInput frmInput = new TextInput(resources.GetString("RenameProfile_Prompt"), resources.GetString("RenameProfile_Caption"), this.ProfileEdit.Text))
            {
                frmInput.StartPosition = FormStartPosition.CenterParent;

                if (frmInput.ShowDialog(this) == DialogResult.OK)
                {
                    string name = frmInput.Input;

                    if (string.IsNullOrWhiteSpace(name))
                    {
                        UiHelpers.ShowWarning(resources.GetString("Profile_InvalidName"));
                        return;
                    }
                    else if (this.GetProfileXml(name) == null)
                    {
                        ProfileItem profile = (ProfileItem)this.ProfileEdit.SelectedItem;

                        // ToString reads this attribute, so the drop-down text follows the new
                        // name once the editor refreshes.
                        profile.XmlElement.SetAttribute("name", name);

                        this.SaveProfiles();
                        // Selecting index 0 and then the renamed item makes the editor show the
                        // new text. Each change fires ProfileEdit_SelectedIndexChanged: index 0
                        // has no element and no scope, so the grid is first cleared, and then it
                        // is reloaded from the saved XML, which drops unsaved grid edits.
                        this.ProfileEdit.SelectedIndex = 0;
                        this.ProfileEdit.SelectedItem = profile;
                    }
                    else
                    {
                        UiHelpers.ShowInformation(string.Format(resources.GetString("Profile_Existing"), name), FormLocation.NearCursor, false);
                    }
                }
            }
        }

        /// <summary>
        /// Asks for confirmation with No as the default button. On Yes it removes the profile
        /// element, saves, removes the list item and falls back to index 0.
        /// </summary>
        private void DeleteProfileButton_Click(object sender, EventArgs e)
        {
            if (UiHelpers.AskQuestion(string.Format(resources.GetString("DeleteProfile_Confirm"), this.ProfileEdit.Text), MessageBoxButtons.YesNo,
                MessageBoxDefaultButton.Button2, FormLocation.NearCursor) == DialogResult.No)
            {
                return;
            }

            XmlElement xProfile = (this.ProfileEdit.SelectedItem as ProfileItem).XmlElement;

            // Only user profiles can be deleted, as set by the popup menu, so the parent is the
            // profiles element of xDoc, which is what SaveProfiles writes.
            xProfile.ParentNode.RemoveChild(xProfile);

            this.SaveProfiles();

            this.ProfileEdit.Properties.Items.RemoveAt(this.ProfileEdit.SelectedIndex);
            // Index 0 holds the blank entry, so the grid ends up empty after this selection.
            this.ProfileEdit.SelectedIndex = 0;
        }

        /// <summary>
        /// Writes the whole user document to Paths.User joined with the file name by plain string
        /// concatenation. Every caller reaches this with a non-null xDoc, either created just
        /// before or holding the profile being edited.
        /// </summary>
        private void SaveProfiles()
        {
            this.xDoc.Save(Paths.User + REPLACE_COLORS_XML);
        }

        /// <summary>
        /// Finds a user profile by exact, case-sensitive name. It returns null when there is no
        /// user document or no match, and it does not search customization profiles.
        /// </summary>
        private XmlElement GetProfileXml(string name)
        {
            if (this.xDoc == null)
            {
                return null;
            }

            foreach (XmlElement xProfile in this.xDoc.SelectNodes("/rendavo/profiles/profile"))
            {
                if (xProfile.GetAttribute("name") == name)
                {
                    return xProfile;
                }
            }

            return null;
        }

        /// <summary>
        /// The three radio buttons share radio group 0, and Selection starts checked.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            if (this.PresentationRadio.Checked)
            {
                this.Apply(Scope.CompletePresentation);
            }
            else if (this.SlideRadio.Checked)
            {
                this.Apply(Scope.CurrentSlide);
            }
            else if (this.SelectionRadio.Checked)
            {
                this.Apply(Scope.Selection);
            }
        }

        /// <summary>
        /// Gathers the target shapes for the scope, builds parallel search and replacement arrays
        /// from the grid, and runs ColorHelpers.ReplaceColors on each shape. It closes the form
        /// even when no shapes were found.
        /// </summary>
        private void Apply(Scope mode)
        {
            List<Shape> shapes = this.GetShapes(mode);

            if (shapes.Count > 0)
            {
                Cursor.Current = Cursors.WaitCursor;

                List<string> searchColorXmls = new List<string>(),
                             replaceColorXmls = new List<string>();

                foreach(SearchAndReplaceItem colorItem in this.replaceColorItems)
                {
                    // A row counts only when both colors exist and have a non-blank XmlValue; the
                    // values passed on are NewXmlValue. Pairs keep grid order, and index i of one
                    // list matches index i of the other. For example, rows A→B, C→(none) and D→E
                    // give search [A, D] and replace [B, E].
                    if (colorItem.Search != null && !string.IsNullOrWhiteSpace(colorItem.Search.XmlValue) &&
                        colorItem.Replace != null && !string.IsNullOrWhiteSpace(colorItem.Replace.XmlValue))
                    {
                        searchColorXmls.Add(colorItem.Search.NewXmlValue);
                        replaceColorXmls.Add(colorItem.Replace.NewXmlValue);
                    }
                }
                
                // Each shape is released right after its colors are replaced, because GetShapes
                // hands over live COM references.
                foreach (Shape sh in shapes)
                {
                    ColorHelpers.ReplaceColors(sh, searchColorXmls.ToArray(), replaceColorXmls.ToArray());

                    Marshal.ReleaseComObject(sh);
                }

                Cursor.Current = Cursors.Default;
            }

            this.Close();
        }

        /// <summary>
        /// Values start at 1, so a ProfileItem built without a scope (value 0) can be told apart
        /// with Scope &gt; 0. The member names also serve as resource keys in ProfileItem.ToString.
        /// </summary>
        public enum Scope
        {
            Selection = 1,
            CurrentSlide = 2,
            CompletePresentation = 3
        }

        /// <summary>
        /// BuiltIn covers the four fixed list entries, Customization covers profiles from the style
        /// file, and User covers profiles from the user file. The popup menu and the duplicate path
        /// branch on it.
        /// </summary>
        public enum ProfileType
        {
            BuiltIn = 1,
            Customization = 2,
            User = 3
        }

        /// <summary>
        /// One drop-down entry: a stored profile backed by an XML element, a scope entry with no
        /// element, or the blank first entry.
        /// </summary>
        private class ProfileItem
        {
            public Scope Scope { get; private set; }
            public XmlElement XmlElement { get; private set; }
            /// <summary>
            /// Parsed from the default attribute, with false as the fallback; PopulateProfileEdit
            /// uses it to preselect the first customization profile marked this way.
            /// </summary>
            public bool Default { get; private set; }
            public ProfileType ProfileType { get; set; }

            /// <summary>
            /// Blank entry kept at index 0. With no element and a scope of 0, it displays as an
            /// empty string, and selecting it only clears the grid.
            /// </summary>
            public ProfileItem()
            {
                this.ProfileType = ProfileType.BuiltIn;
            }

            public ProfileItem(XmlElement xProfile, ProfileType profileType)
            {
                this.XmlElement = xProfile;
                this.ProfileType = profileType;
                this.Default = FileHelpers.ParseBool(xProfile.GetAttribute("default"), false);
            }

            public ProfileItem(Scope scope)
            {
                this.Scope = scope;
                this.ProfileType = ProfileType.BuiltIn;
            }

            /// <summary>
            /// Display text for the drop-down: the element's name attribute, otherwise the
            /// localized resource string whose key is the scope's enum name (Scope.CurrentSlide
            /// looks up CurrentSlide), otherwise an empty string.
            /// </summary>
            public override string ToString()
            {
                if (this.XmlElement != null)
                {
                    return this.XmlElement.GetAttribute("name");
                }
                else if (this.Scope > 0)
                {
                    return telteZo.Resources.Modules.ColorTools.ReplaceColors.ResourceManager.GetString(this.Scope.ToString());
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// One grid row. The grid binds Search and Replace directly, and their Brightness and
        /// TintAndShade sub-properties through the dotted field names set in InitializeComponent.
        /// </summary>
        private class SearchAndReplaceItem
        {
            public ColorItem Search { get; set; }
            public ColorItem Replace { get; set; }

            public SearchAndReplaceItem()
            {

            }

            public SearchAndReplaceItem(ColorItem search, ColorItem replace = null)
            {
                this.Search = search;
                this.Replace = replace;
            }

            /// <summary>
            /// Builds a row from a stored color element, resolving both values against the given
            /// theme colors. The replace attribute is read only when search is non-empty, so an
            /// element with only replace yields a row with both properties null.
            /// </summary>
            public SearchAndReplaceItem(XmlElement xColor, Dictionary<MsoThemeColorIndex, int> themeColors)
            {
                string search = xColor.GetAttribute("search");
                string replace = xColor.GetAttribute("replace");

                if (!string.IsNullOrEmpty(search))
                {
                    this.Search = new ColorItem(search, themeColors);

                    if (!string.IsNullOrEmpty(replace))
                    {
                        this.Replace = new ColorItem(replace, themeColors);
                    }
                }
            }
        }

        /// <summary>
        /// Grid data source. Because it is a BindingList, rows added or cleared here appear in the
        /// grid, and rows the user adds, edits or deletes in the grid change this list.
        /// </summary>
        private BindingList<SearchAndReplaceItem> replaceColorItems = new BindingList<SearchAndReplaceItem>();

        /// <summary>
        /// Fills the drop-down in a fixed order that the save logic depends on: the blank entry and
        /// the three scope entries at indices 0 to 3, then customization profiles from the style,
        /// then user profiles. The first customization profile with default true is selected;
        /// otherwise index 0 is. Setting SelectedIndex fires ProfileEdit_SelectedIndexChanged,
        /// which fills the grid.
        /// </summary>
        private void PopulateProfileEdit()
        {
            this.ProfileEdit.Properties.Items.Add(new ProfileItem());
            this.ProfileEdit.Properties.Items.Add(new ProfileItem(Scope.Selection));
            this.ProfileEdit.Properties.Items.Add(new ProfileItem(Scope.CurrentSlide));
            this.ProfileEdit.Properties.Items.Add(new ProfileItem(Scope.CompletePresentation));

            SafeXmlDocument xDocStyle = FileHelpers.LoadXmlDocumentInStyle(this.style, REPLACE_COLORS_XML);

            if (xDocStyle != null)
            {
                foreach (XmlElement xProfile in xDocStyle.SelectNodes("/rendavo/profiles/profile"))
                {
                    ProfileItem profile = new ProfileItem(xProfile, ProfileType.Customization);
                    // Add returns the new index, which is used to preselect the first default
                    // profile; later defaults are ignored because the index is no longer -1.
                    int i = this.ProfileEdit.Properties.Items.Add(profile);

                    if (this.ProfileEdit.SelectedIndex == -1 && profile.Default)
                    {
                        this.ProfileEdit.SelectedIndex = i;
                    }
                }
            }

            // User profiles are listed after the customization ones. If this returns null, xDoc is
            // created later by the first save or duplicate.
            this.xDoc = FileHelpers.LoadXmlDocument(Paths.User + REPLACE_COLORS_XML);

            if (this.xDoc != null)
            {
                foreach (XmlElement xProfile in this.xDoc.SelectNodes("/rendavo/profiles/profile"))
                {
                    this.ProfileEdit.Properties.Items.Add(new ProfileItem(xProfile, ProfileType.User));
                }
            }

            if (this.ProfileEdit.SelectedIndex == -1)
            {
                this.ProfileEdit.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Draws a top rule above the first customization profile and above the first user profile,
        /// so each group of stored profiles starts below a line. With no customization profiles,
        /// only the user group gets one. Other items keep default drawing, because Handled stays
        /// false for them.
        /// </summary>
        private void ProfileEdit_DrawItem(object sender, ListBoxDrawItemEventArgs e)
        {
            ProfileItem currentProfile = (ProfileItem)e.Item;
            List<ProfileItem> profiles = this.ProfileEdit.Properties.Items.OfType<ProfileItem>().ToList();

            if (currentProfile == profiles.FirstOrDefault(p => p.ProfileType == ProfileType.Customization) ||
                currentProfile == profiles.FirstOrDefault(p => p.ProfileType == ProfileType.User))
            {
                e.DefaultDraw();

                // Draw a line to separate built-in from user profiles

                e.Graphics.DrawLine(Pens.DarkGray, new Point(e.Bounds.Left, e.Bounds.Top), new Point(e.Bounds.Right, e.Bounds.Top));

                e.Handled = true;
            }
        }

        /// <summary>
        /// Rebuilds the grid whenever the selection changes. Stored profiles load their color
        /// elements as rows. Scope profiles scan the shapes in that scope and add one row per
        /// distinct color found, with Search set and Replace left empty, so Apply ignores such a
        /// row until a replacement is chosen. The blank entry just clears the grid.
        /// </summary>
        private void ProfileEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                this.replaceColorItems.Clear();

                List<Shape> shapes= new List<Shape>();

                // Theme colors are read once and passed to every ColorItem built below.
                Dictionary<MsoThemeColorIndex, int> themeColors = PowerPointHelpers.GetThemeColors((Slide)null);

                ProfileItem profile = (ProfileItem)this.ProfileEdit.SelectedItem;

                if (profile.XmlElement != null)
                {
                    foreach (XmlElement xColor in profile.XmlElement.SelectNodes("color"))
                    {
                        SearchAndReplaceItem replaceColorItem = new SearchAndReplaceItem(xColor, themeColors);

                        if (!this.replaceColorItems.Contains(replaceColorItem))
                        {
                            this.replaceColorItems.Add(replaceColorItem);
                        }
                    }
                }
                else if (profile.Scope > 0)
                {
                    shapes = this.GetShapes(profile.Scope);

                    // A fresh list for each scan keeps colors from a previous selection out, and
                    // AddColor removes duplicates within the list.
                    this.colors = new List<string>();

                    foreach (Shape sh in shapes)
                    {
                        this.ColorIteratorGetColors(sh);

                        Marshal.ReleaseComObject(sh);
                    }

                    // Sorted with the default string comparer, so rows follow the order of the
                    // color strings rather than the order in which shapes were visited.
                    this.colors.Sort();

                    foreach (string color in this.colors)
                    {
                        SearchAndReplaceItem replaceColorItem = new SearchAndReplaceItem();

                        replaceColorItem.Search = new ColorItem(color, themeColors);
                        this.replaceColorItems.Add(replaceColorItem);
                    }
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns live Shape COM objects for the scope, and the caller must release each one.
        /// Intermediate objects such as the window, selection, ranges, view and presentation are
        /// released in finally blocks. Errors are logged, and whatever was collected before the
        /// failure is returned, possibly an empty list.
        /// </summary>
        private List<Shape> GetShapes(Scope mode)
        {
            List<Shape> shapes = new List<Shape>();

            switch (mode)
            {
                case Scope.Selection:
                    {
                        DocumentWindow docWindow = null;
                        Selection sel = null;
                        SlideRange sldRange = null;
                        ShapeRange shpRange = null;

                        try
                        {
                            docWindow = PowerPointHelpers.PptApp.ActiveWindow;
                            sel = docWindow.Selection;

                            switch (sel.Type)
                            {
                                // With nothing selected, and likewise with slides selected, every
                                // shape on the slides in the selection's slide range is taken.
                                case PpSelectionType.ppSelectionNone:
                                    {
                                        sldRange = sel.SlideRange;

                                        foreach (Slide sld in sldRange)
                                        {
                                            shapes.AddRange(this.GetShapes(sld));

                                            Marshal.ReleaseComObject(sld);
                                        }

                                        break;
                                    }
                                case PpSelectionType.ppSelectionSlides:
                                    {
                                        sldRange = sel.SlideRange;

                                        foreach (Slide sld in sldRange)
                                        {
                                            shapes.AddRange(this.GetShapes(sld));

                                            Marshal.ReleaseComObject(sld);
                                        }

                                        break;
                                    }
                                case PpSelectionType.ppSelectionShapes:
                                case PpSelectionType.ppSelectionText:
                                    {
                                        // When the selection is inside a group, the selected child
                                        // shapes are used instead of the whole group. A text
                                        // selection counts as a selection of its shape.
                                        shpRange = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;

                                        foreach (Shape sh in shpRange)
                                        {
                                            shapes.Add(sh);
                                        }

                                        break;
                                    }
                            }
                        }
                        catch (Exception ex)
                        {
                            UiHelpers.LogError(ex);
                        }
                        finally
                        {
                            if (shpRange != null)
                            {
                                Marshal.ReleaseComObject(shpRange);
                            }

                            if (sldRange != null)
                            {
                                Marshal.ReleaseComObject(sldRange);
                            }

                            if (sel != null)
                            {
                                Marshal.ReleaseComObject(sel);
                            }

                            if (docWindow != null)
                            {
                                Marshal.ReleaseComObject(docWindow);
                            }
                        }

                        break;
                    }
                case Scope.CurrentSlide:
                    {
                        DocumentWindow docWindow = null;
                        View vw = null;
                        Slide sld = null;

                        try
                        {
                            docWindow = PowerPointHelpers.PptApp.ActiveWindow;
                            vw = docWindow.View;
                            sld = vw.Slide;
                            shapes.AddRange(this.GetShapes(sld));
                        }
                        catch (Exception ex)
                        {
                            UiHelpers.LogError(ex);
                        }
                        finally
                        {
                            if (sld != null)
                            {
                                Marshal.ReleaseComObject(sld);
                            }

                            if (vw != null)
                            {
                                Marshal.ReleaseComObject(vw);
                            }

                            if (docWindow != null)
                            {
                                Marshal.ReleaseComObject(docWindow);
                            }
                        }

                        break;
                    }
                case Scope.CompletePresentation:
                    {
                        Presentation pres = null;
                        Slides sldCollection = null;

                        try
                        {
                            pres = PowerPointHelpers.PptApp.ActivePresentation;
                            sldCollection = pres.Slides;

                            foreach (Slide sld in sldCollection)
                            {
                                shapes.AddRange(this.GetShapes(sld));
                                Marshal.ReleaseComObject(sld);
                            }
                        }
                        catch (Exception ex)
                        {
                            UiHelpers.LogError(ex);
                        }
                        finally
                        {
                            if (sldCollection != null)
                            {
                                Marshal.ReleaseComObject(sldCollection);
                            }

                            if (pres != null)
                            {
                                Marshal.ReleaseComObject(pres);
                            }
                        }

                        break;
                    }
            }

            return shapes;
        }

        /// <summary>
        /// Collects the top-level shapes of one slide without expanding groups;
        /// ColorIteratorGetColors recurses into groups when scanning. Only the Shapes collection is
        /// released here, and the Shape objects pass to the caller.
        /// </summary>
        private List<Shape> GetShapes(Slide sld)
        {
            List<Shape> shapes = new List<Shape>();
            Shapes shps = null;

            try
            {
                shps = sld.Shapes;

                foreach (Shape sh in shps)
                {
                    shapes.Add(sh);
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (shps != null)
                {
                    Marshal.ReleaseComObject(shps);
                }
            }

            return shapes;
        }

        /// <summary>
        /// Collects the colors a shape uses into colors. Tables contribute cell fill, visible
        /// borders and text. Charts contribute per-point line, fill, border, marker and data label
        /// colors. Groups are scanned by recursing into their items, and other shapes contribute
        /// fill, line and text.
        /// </summary>
        public void ColorIteratorGetColors(Shape shp)
        {
            if (shp.IsTable())
            {
                // Table rows and columns are 1-based, and Cell takes the row first, then the
                // column.
                for (int j = 1; j <= shp.Table.Rows.Count; j++)
                {
                    for (int i = 1; i <= shp.Table.Columns.Count; i++)
                    {
                        Cell cm = shp.Table.Cell(j, i);
                        Shape cell = cm.Shape;

                        FillFormat ff = cell.Fill;
                        this.AddColor(ff);
                        Marshal.ReleaseComObject(ff);

                        Borders brds = cm.Borders;

                        // Walks the border enum by incrementing it from top to diagonal-up, and
                        // reads colors only from visible borders.
                        for (PpBorderType j1 = PpBorderType.ppBorderTop; j1 <= PpBorderType.ppBorderDiagonalUp; j1++)
                        {
                            LineFormat ln = brds[j1];
                            if (ln.Visible == MsoTriState.msoTrue)
                            {
                                ColorFormat clr = ln.ForeColor;
                                this.AddColor(clr);
                                Marshal.ReleaseComObject(clr);
                            }
                            Marshal.ReleaseComObject(ln);
                        }
                        Marshal.ReleaseComObject(brds);

                        if (cell.HasTextFrame == MsoTriState.msoTrue)
                        {
                            TextFrame2 tf = cell.TextFrame2;

                            if (tf.HasText == MsoTriState.msoTrue)
                            {
                                TextRange2 txt = tf.TextRange;

                                this.AddColor(txt);

                                Marshal.ReleaseComObject(txt);
                            }

                            Marshal.ReleaseComObject(tf);
                        }
                        Marshal.ReleaseComObject(cell);
                    }
                }
            }
            else if (shp.IsChart())
            {
                // Each point's line, fill, border, marker and data label are read in separate try
                // blocks, so a failing property is logged and the rest of the point is still
                // scanned. A failure on a whole point or series moves on to the next one.
                Chart ch = null;
                SeriesCollection srss = null;

                try
                {
                    ch = shp.Chart;
                    srss = ch.SeriesCollection();

                    for (int i = 1; i <= srss.Count; i++)
                    {
                        Series srs = null;
                        Points pts = null;

                        try
                        {
                            srs = srss.Item(i);
                            pts = srs.Points();

                            for (int j = 1; j <= pts.Count; j++)
                            {
                                Microsoft.Office.Interop.PowerPoint.Point pt = null;
                                ChartFormat frm = null;

                                try
                                {
                                    pt = pts.Item(j);
                                    frm = pt.Format;

                                    try
                                    {
                                        LineFormat lnFrm = frm.Line;

                                        // A line counts only when it is visible and has a positive
                                        // weight.
                                        if (lnFrm.Visible == MsoTriState.msoTrue && lnFrm.Weight > 0)
                                        {
                                            this.AddColor(lnFrm);
                                        }

                                        Marshal.ReleaseComObject(lnFrm);
                                    }
                                    catch (Exception ex)
                                    {
                                        UiHelpers.LogError($"Error getting line color for {srs.Name} ({j})");
                                        UiHelpers.LogError(ex);
                                    }

                                    try
                                    {
                                        FillFormat fillFrm = frm.Fill;

                                        if (fillFrm.Visible == MsoTriState.msoTrue)
                                        {
                                            this.AddColor(fillFrm);
                                        }

                                        Marshal.ReleaseComObject(fillFrm);
                                    }
                                    catch (Exception ex)
                                    {
                                        UiHelpers.LogError($"Error getting fill color for {srs.Name} ({j})");
                                        UiHelpers.LogError(ex);
                                    }

                                    try
                                    {
                                        ChartBorder bdr = pt.Border;

                                        // A border color equal to -2 is not collected; any other
                                        // value is cast to int and converted with ToHtml.
                                        if (bdr.Color != -2) { this.AddColor((int)bdr.Color); }

                                        Marshal.ReleaseComObject(bdr);
                                    }
                                    catch (Exception ex)
                                    {
                                        UiHelpers.LogError($"Error getting border color for {srs.Name} ({j})");
                                        UiHelpers.LogError(ex);
                                    }

                                    try
                                    {
                                        // Marker colors are read only when the point has a marker,
                                        // and only non-negative values are collected.
                                        if (pt.MarkerStyle != XlMarkerStyle.xlMarkerStyleNone)
                                        {
                                            if (pt.MarkerForegroundColor > -1)
                                            {
                                                this.AddColor(pt.MarkerForegroundColor);
                                            }
                                            if (pt.MarkerBackgroundColor > -1)
                                            {
                                                this.AddColor(pt.MarkerBackgroundColor);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        UiHelpers.LogError($"Error getting marker color for {srs.Name} ({j})");
                                        UiHelpers.LogError(ex);
                                    }

                                    try
                                    {
                                        DataLabel dLbl = pt.DataLabel;
                                        ChartFormat dLblFrm = dLbl.Format;
                                        TextFrame2 dLblTf = dLblFrm.TextFrame2;
                                        TextRange2 dLblRng = dLblTf.TextRange;
                                        // Run-level font fill colors are used when the label text
                                        // has runs; otherwise the label's ChartFont color is used
                                        // instead.
                                        TextRange2 dLblRuns = dLblRng.Runs[-1, -1];

                                        if (dLblRuns.Count > 0)
                                        {
                                            foreach (TextRange2 run in dLblRuns)
                                            {
                                                Font2 f = run.Font;
                                                Microsoft.Office.Core.FillFormat fillFrm = f.Fill;
                                                Microsoft.Office.Core.ColorFormat cFormat = fillFrm.ForeColor;

                                                this.AddColor(cFormat);

                                                Marshal.ReleaseComObject(cFormat);
                                                Marshal.ReleaseComObject(fillFrm);
                                                Marshal.ReleaseComObject(f);
                                            }
                                        }
                                        else
                                        {
                                            ChartFont fnt = dLbl.Font;

                                            this.AddColor((int)fnt.Color);
                                        }
                                    }
                                    catch (COMException ex) when (ex.ErrorCode == -2147467259) // Only shapes can have Font
                                    { }
                                    catch (Exception ex)
                                    {
                                        UiHelpers.LogError($"Error getting data label color for {srs.Name} ({j})");
                                        UiHelpers.LogError(ex);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    UiHelpers.LogError($"Error getting colors for {srs.Name} ({j})");
                                    UiHelpers.LogError(ex);
                                }
                                finally
                                {
                                    if (pt != null)
                                    {
                                        Marshal.ReleaseComObject(pt);
                                    }

                                    if (frm != null)
                                    {
                                        Marshal.ReleaseComObject(frm);
                                    }

                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            UiHelpers.LogError($"Error getting colors for {srs.Name}");
                            UiHelpers.LogError(ex);
                        }
                        finally
                        {
                            if (pts != null)
                            {
                                Marshal.ReleaseComObject(pts);
                            }

                            if (srs != null)
                            {
                                Marshal.ReleaseComObject(srs);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    if (srss != null)
                    {
                        Marshal.ReleaseComObject(srss);
                    }

                    if (ch != null)
                    {
                        Marshal.ReleaseComObject(ch);
                    }
                }
            }
            else if (shp.Type == MsoShapeType.msoGroup) // Radar and radar-filled charts are MsoGroups
            {
                foreach (Shape sh in shp.GetGroupItems())
                {
                    this.ColorIteratorGetColors(sh);
                    Marshal.ReleaseComObject(sh);
                }
            }
            else
            {
                // For plain shapes the fill fore color is read without checking whether the fill
                // is visible, unlike the chart branch; the line is read when the Line property is
                // non-null.
                FillFormat shpFill = shp.Fill;
                this.AddColor(shpFill);
                Marshal.ReleaseComObject(shpFill);

                if (shp.Line != null)
                {
                    LineFormat shLine = shp.Line;
                    this.AddColor(shLine);
                    Marshal.ReleaseComObject(shLine);
                }

                if (shp.HasTextFrame == MsoTriState.msoTrue)
                {
                    TextFrame2 shTxFr = shp.TextFrame2;

                    if (shTxFr.HasText == MsoTriState.msoTrue)
                    {
                        TextRange2 txt = shTxFr.TextRange;

                        this.AddColor(txt);

                        Marshal.ReleaseComObject(txt);
                    }

                    Marshal.ReleaseComObject(shTxFr);
                }
            }
        }

        /// <summary>
        /// Every AddColor overload reduces its argument to a string and ends in AddColor(string).
        /// This overload and the LineFormat one read the fore color and release it afterwards.
        /// </summary>
        private void AddColor(FillFormat ff)
        {
            ColorFormat cf = ff.ForeColor;

            this.AddColor(cf);

            Marshal.ReleaseComObject(cf);
        }

        private void AddColor(LineFormat lf)
        {
            ColorFormat cf = lf.ForeColor;

            this.AddColor(cf);

            Marshal.ReleaseComObject(cf);
        }

        /// <summary>
        /// Reads each run of the text with Runs(-1, -1) and collects both the font fill color and
        /// the highlight color, releasing each run's objects after use.
        /// </summary>
        private void AddColor(TextRange2 tr)
        {
            TextRange2 runs = tr.Runs[-1, -1];

            foreach (TextRange2 rng in runs)
            {
                Font2 f = rng.Font;
                Microsoft.Office.Core.FillFormat fillFrm = f.Fill;
                Microsoft.Office.Core.ColorFormat cFormat = fillFrm.ForeColor;

                this.AddColor(cFormat);

                Marshal.ReleaseComObject(cFormat);
                Marshal.ReleaseComObject(fillFrm);

                // Highlight

                Microsoft.Office.Core.ColorFormat highlightColorFormat = f.Highlight;

                this.AddColor(highlightColorFormat);

                Marshal.ReleaseComObject(highlightColorFormat);

                Marshal.ReleaseComObject(f);
                Marshal.ReleaseComObject(rng);
            }

            Marshal.ReleaseComObject(runs);
        }

        /// <summary>
        /// Both ColorFormat types become strings through ToXml; ProfileEdit_SelectedIndexChanged
        /// later turns these strings into ColorItem values.
        /// </summary>
        private void AddColor(ColorFormat cf)
        {
            this.AddColor(cf.ToXml());
        }

        private void AddColor(Microsoft.Office.Core.ColorFormat cf)
        {
            this.AddColor(cf.ToXml());
        }

        /// <summary>
        /// Raw RGB integers from chart properties go through ToHtml, so they join the same list as
        /// strings.
        /// </summary>
        private void AddColor(int rgb)
        {
            this.AddColor(rgb.ToHtml());
        }

        /// <summary>
        /// Ignores null or empty strings and exact, case-sensitive duplicates, so colors keeps one
        /// entry per distinct string.
        /// </summary>
        private void AddColor(string color)
        {
            if (!string.IsNullOrEmpty(color) && !this.colors.Contains(color))
            {
                this.colors.Add(color);
            }
        }

        /// <summary>
        /// Fills the color drop-down that both color columns use. Palette colors come from the
        /// style's ColorPalette.xml, group by group. Without that file, the theme color indices
        /// from ThemeColorIndices10 are used, each as its numeric string, and a MoreColors entry is
        /// appended last in both cases.
        /// </summary>
        private void PopulateColorEdit()
        {
            SafeXmlDocument xDoc = FileHelpers.LoadXmlDocumentInStyle(this.style, "ColorPalette.xml");

            Dictionary<MsoThemeColorIndex, int> themeColors = PowerPointHelpers.GetThemeColors((Slide)null);

            if (xDoc != null)
            {
                foreach (XmlElement xGroup in xDoc.SelectNodes("/rendavo/palette/group"))
                {
                    bool beginGroup = true;

                    // Skips colors marked hide='1' and those whose fill, line and font flags are
                    // all '0'. A color with fill='0' and line='0' but no font attribute is still
                    // listed.
                    foreach (XmlElement xColor in xGroup.SelectNodes("color[not(@hide='1') and not(@fill='0' and @line='0' and @font='0')]"))
                    {
                        try
                        {
                            string value = null;

                            // rgb wins over theme when an element has both, and an element with
                            // neither is skipped without a message.
                            if (xColor.HasAttribute("rgb"))
                            {
                                value = xColor.GetAttribute("rgb");
                            }
                            else if (xColor.HasAttribute("theme"))
                            {
                                value = xColor.GetAttribute("theme");
                            }

                            if (value != null)
                            {
                                ColorItem colorItem = new ColorItem(value, themeColors, xColor.GetAttributeInCurrentCulture("name"));
                                // Only the first listed color of each palette group starts a new
                                // group in the drop-down.
                                colorItem.BeginGroup = beginGroup;
                                this.ColorEdit.Items.Add(colorItem);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A bad palette entry is logged with its XML and the style name and
                            // id, and the loop continues with the next color.
                            UiHelpers.LogError(ex);
                            UiHelpers.LogError(xColor.OuterXml);
                            UiHelpers.LogError($"Style: {this.style?.Name} ({this.style?.Id})");
                        }

                        beginGroup = false;
                    }
                }
            }
            else
            {
                foreach (MsoThemeColorIndex og in PowerPointHelpers.ThemeColorIndices10)
                {
                    ColorItem colorItem = new ColorItem(((int)og).ToString(), themeColors, null);

                    this.ColorEdit.Items.Add(colorItem);
                }
            }

            // Final entry built from the MoreColors resource text; it is added after both
            // branches.
            ColorItem moreColors = new ColorItem(resources.GetString("MoreColors"), true, true);
            this.ColorEdit.Items.Add(moreColors);
        }

        /// <summary>
        /// Escape closes the form from any focused control and reports the key as handled.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                this.Close();
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Delete removes the selected rows, working backwards from the end of the selected-row
        /// array. When that array is ascending, such as [2, 5], row 5 goes first, so row 2 keeps
        /// its index when its turn comes.
        /// </summary>
        private void ReplaceColorsGridControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                int[] selectedRows = this.ReplaceColorsGridView.GetSelectedRows();

                for (int i = selectedRows.Length - 1; i >= 0; i--)
                {
                    this.ReplaceColorsGridView.DeleteRow(selectedRows[i]);
                }
            }
        }

        /// <summary>
        /// Disposes the designer component container, then lets the base form dispose itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the grid, the editors, the profile row, the scope radio buttons and the dialog
        /// buttons. The spin editor shared by the four brightness and tint-and-shade columns runs
        /// from -1 to 1 in steps of 0.1 and shows values as whole percentages; those columns bind
        /// dotted paths such as Search.Brightness. The grid allows multi-select and shows a
        /// new-item row at the bottom. OK and Close are the accept and cancel buttons, and the
        /// radio buttons share one group with Selection checked.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.ReplaceColorsGridControl = new DevExpress.XtraGrid.GridControl();
            this.ReplaceColorsGridView = new GridView();
            this.SearchColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ColorEdit = new RepositoryItemColorComboBox();
            this.SearchBrightnessColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.SpinEdit = new RepositoryItemSpinEdit();
            this.SearchTintAndShadeColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ReplaceColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ReplaceBrightnessColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ReplaceTintAndShadeColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ProfileLabel = new LabelControl();
            this.ProfileEdit = new ComboBoxEdit();
            this.CloseButton = new SimpleButton();
            this.ButtonPanel = new FlowLayoutPanel();
            this.OkButton = new SimpleButton();
            this.PresentationRadio = new CheckEdit();
            this.SlideRadio = new CheckEdit();
            this.SelectionRadio = new CheckEdit();
            this.ApplyToPanel = new FlowLayoutPanel();
            this.ApplyToLabel = new LabelControl();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.ProfileSettingsButton = new DropDownButton();
            ((ISupportInitialize)this.ReplaceColorsGridControl).BeginInit();
            ((ISupportInitialize)this.ReplaceColorsGridView).BeginInit();
            ((ISupportInitialize)this.ColorEdit).BeginInit();
            ((ISupportInitialize)this.SpinEdit).BeginInit();
            ((ISupportInitialize)this.ProfileEdit.Properties).BeginInit();
            this.ButtonPanel.SuspendLayout();
            ((ISupportInitialize)this.PresentationRadio.Properties).BeginInit();
            ((ISupportInitialize)this.SlideRadio.Properties).BeginInit();
            ((ISupportInitialize)this.SelectionRadio.Properties).BeginInit();
            this.ApplyToPanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();

            this.ReplaceColorsGridControl.AllowDrop = true;
            this.ReplaceColorsGridControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gridLevelNode1.RelationName = "Level1";
            this.ReplaceColorsGridControl.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] { gridLevelNode1 });
            this.ReplaceColorsGridControl.Location = new Point(9, 40);
            this.ReplaceColorsGridControl.MainView = this.ReplaceColorsGridView;
            this.ReplaceColorsGridControl.Name = "ReplaceColorsGridControl";
            this.ReplaceColorsGridControl.RepositoryItems.AddRange(new RepositoryItem[] { this.ColorEdit, this.SpinEdit });
            this.ReplaceColorsGridControl.Size = new Size(772, 294);
            this.ReplaceColorsGridControl.TabIndex = 86;
            this.ReplaceColorsGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.ReplaceColorsGridView });
            this.ReplaceColorsGridControl.PreviewKeyDown += new PreviewKeyDownEventHandler(this.ReplaceColorsGridControl_PreviewKeyDown);

            this.ReplaceColorsGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                this.SearchColumn,
                this.SearchBrightnessColumn,
                this.SearchTintAndShadeColumn,
                this.ReplaceColumn,
                this.ReplaceBrightnessColumn,
                this.ReplaceTintAndShadeColumn});
            this.ReplaceColorsGridView.GridControl = this.ReplaceColorsGridControl;
            this.ReplaceColorsGridView.Name = "ReplaceColorsGridView";
            this.ReplaceColorsGridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.ReplaceColorsGridView.OptionsCustomization.AllowColumnMoving = false;
            this.ReplaceColorsGridView.OptionsCustomization.AllowFilter = false;
            this.ReplaceColorsGridView.OptionsCustomization.AllowGroup = false;
            this.ReplaceColorsGridView.OptionsCustomization.AllowQuickHideColumns = false;
            this.ReplaceColorsGridView.OptionsDetail.EnableMasterViewMode = false;
            this.ReplaceColorsGridView.OptionsMenu.EnableColumnMenu = false;
            this.ReplaceColorsGridView.OptionsMenu.EnableFooterMenu = false;
            this.ReplaceColorsGridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.ReplaceColorsGridView.OptionsNavigation.AutoFocusNewRow = true;
            this.ReplaceColorsGridView.OptionsSelection.MultiSelect = true;
            this.ReplaceColorsGridView.OptionsView.BestFitMaxRowCount = 0;
            this.ReplaceColorsGridView.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            this.ReplaceColorsGridView.OptionsView.RowAutoHeight = true;
            this.ReplaceColorsGridView.OptionsView.ShowGroupPanel = false;
            this.ReplaceColorsGridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.True;

            this.SearchColumn.Caption = "Search";
            this.SearchColumn.ColumnEdit = this.ColorEdit;
            this.SearchColumn.FieldName = "Search";
            this.SearchColumn.Name = "SearchColumn";
            this.SearchColumn.Visible = true;
            this.SearchColumn.VisibleIndex = 0;
            this.SearchColumn.Width = 149;

            this.ColorEdit.AutoHeight = false;
            this.ColorEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ColorEdit.DropDownRows = 11;
            this.ColorEdit.HideSelection = false;
            this.ColorEdit.Name = "ColorEdit";
            this.ColorEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;

            this.SearchBrightnessColumn.Caption = "Brightness";
            this.SearchBrightnessColumn.ColumnEdit = this.SpinEdit;
            this.SearchBrightnessColumn.FieldName = "Search.Brightness";
            this.SearchBrightnessColumn.Name = "SearchBrightnessColumn";
            this.SearchBrightnessColumn.Visible = true;
            this.SearchBrightnessColumn.VisibleIndex = 1;

            this.SpinEdit.AutoHeight = false;
            this.SpinEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.SpinEdit.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.SpinEdit.Mask.EditMask = "p0";
            this.SpinEdit.Mask.UseMaskAsDisplayFormat = true;
            this.SpinEdit.MaxValue = new decimal(new int[] { 1, 0, 0, 0 });
            this.SpinEdit.MinValue = new decimal(new int[] { 1, 0, 0, -2147483648 });
            this.SpinEdit.Name = "SpinEdit";

            this.SearchTintAndShadeColumn.Caption = "Tint and Shade";
            this.SearchTintAndShadeColumn.ColumnEdit = this.SpinEdit;
            this.SearchTintAndShadeColumn.FieldName = "Search.TintAndShade";
            this.SearchTintAndShadeColumn.Name = "SearchTintAndShadeColumn";
            this.SearchTintAndShadeColumn.Visible = true;
            this.SearchTintAndShadeColumn.VisibleIndex = 2;

            this.ReplaceColumn.Caption = "Replace";
            this.ReplaceColumn.ColumnEdit = this.ColorEdit;
            this.ReplaceColumn.FieldName = "Replace";
            this.ReplaceColumn.Name = "ReplaceColumn";
            this.ReplaceColumn.Visible = true;
            this.ReplaceColumn.VisibleIndex = 3;
            this.ReplaceColumn.Width = 149;

            this.ReplaceBrightnessColumn.Caption = "Brightness";
            this.ReplaceBrightnessColumn.ColumnEdit = this.SpinEdit;
            this.ReplaceBrightnessColumn.FieldName = "Replace.Brightness";
            this.ReplaceBrightnessColumn.Name = "ReplaceBrightnessColumn";
            this.ReplaceBrightnessColumn.Visible = true;
            this.ReplaceBrightnessColumn.VisibleIndex = 4;

            this.ReplaceTintAndShadeColumn.Caption = "Tint and Shade";
            this.ReplaceTintAndShadeColumn.ColumnEdit = this.SpinEdit;
            this.ReplaceTintAndShadeColumn.FieldName = "Replace.TintAndShade";
            this.ReplaceTintAndShadeColumn.Name = "ReplaceTintAndShadeColumn";
            this.ReplaceTintAndShadeColumn.Visible = true;
            this.ReplaceTintAndShadeColumn.VisibleIndex = 5;

            this.ProfileLabel.Location = new Point(0, 3);
            this.ProfileLabel.Margin = new Padding(0, 3, 10, 3);
            this.ProfileLabel.Name = "ProfileLabel";
            this.ProfileLabel.Size = new Size(30, 13);
            this.ProfileLabel.TabIndex = 89;
            this.ProfileLabel.Text = "Profile";

            this.ProfileEdit.EditValue = "";
            this.ProfileEdit.Location = new Point(40, 0);
            this.ProfileEdit.Margin = new Padding(0, 0, 3, 3);
            this.ProfileEdit.Name = "ProfileEdit";
            this.ProfileEdit.Properties.AllowFocused = false;
            this.ProfileEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ProfileEdit.Properties.DropDownRows = 8;
            this.ProfileEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.ProfileEdit.Size = new Size(183, 20);
            this.ProfileEdit.TabIndex = 87;
            this.ProfileEdit.SelectedIndexChanged += new EventHandler(this.ProfileEdit_SelectedIndexChanged);
            this.ProfileEdit.DrawItem += new ListBoxDrawItemEventHandler(this.ProfileEdit_DrawItem);

            this.CloseButton.AllowFocus = false;
            this.CloseButton.DialogResult = DialogResult.Cancel;
            this.CloseButton.Location = new Point(710, 0);
            this.CloseButton.Margin = new Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new Size(62, 23);
            this.CloseButton.TabIndex = 91;
            this.CloseButton.Text = "&Close";

            this.ButtonPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.Controls.Add(this.OkButton);
            this.ButtonPanel.FlowDirection = FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new Point(9, 380);
            this.ButtonPanel.Margin = new Padding(0, 10, 0, 0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new Size(772, 23);
            this.ButtonPanel.TabIndex = 92;

            this.OkButton.Location = new Point(600, 0);
            this.OkButton.Margin = new Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new Size(100, 23);
            this.OkButton.TabIndex = 7;
            this.OkButton.Text = "&Replace";
            this.OkButton.Click += new EventHandler(this.OkButton_Click);

            this.PresentationRadio.Location = new Point(666, 3);
            this.PresentationRadio.Margin = new Padding(10, 3, 3, 3);
            this.PresentationRadio.Name = "PresentationRadio";
            this.PresentationRadio.Properties.Caption = "Presentation";
            this.PresentationRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.PresentationRadio.Properties.RadioGroupIndex = 0;
            this.PresentationRadio.Size = new Size(103, 19);
            this.PresentationRadio.TabIndex = 9;
            this.PresentationRadio.TabStop = false;

            this.SlideRadio.Location = new Point(605, 3);
            this.SlideRadio.Name = "SlideRadio";
            this.SlideRadio.Properties.Caption = "Slide";
            this.SlideRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.SlideRadio.Properties.RadioGroupIndex = 0;
            this.SlideRadio.Size = new Size(48, 19);
            this.SlideRadio.TabIndex = 10;
            this.SlideRadio.TabStop = false;

            this.SelectionRadio.EditValue = true;
            this.SelectionRadio.Location = new Point(522, 3);
            this.SelectionRadio.Name = "SelectionRadio";
            this.SelectionRadio.Properties.Caption = "Selection";
            this.SelectionRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.SelectionRadio.Properties.RadioGroupIndex = 0;
            this.SelectionRadio.Size = new Size(77, 19);
            this.SelectionRadio.TabIndex = 10;

            this.ApplyToPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ApplyToPanel.BackColor = System.Drawing.Color.Transparent;
            this.ApplyToPanel.Controls.Add(this.PresentationRadio);
            this.ApplyToPanel.Controls.Add(this.SlideRadio);
            this.ApplyToPanel.Controls.Add(this.SelectionRadio);
            this.ApplyToPanel.Controls.Add(this.ApplyToLabel);
            this.ApplyToPanel.FlowDirection = FlowDirection.RightToLeft;
            this.ApplyToPanel.Location = new Point(9, 347);
            this.ApplyToPanel.Margin = new Padding(0, 10, 0, 0);
            this.ApplyToPanel.Name = "ApplyToPanel";
            this.ApplyToPanel.Size = new Size(772, 23);
            this.ApplyToPanel.TabIndex = 93;

            this.ApplyToLabel.Location = new Point(469, 6);
            this.ApplyToLabel.Margin = new Padding(0, 6, 10, 3);
            this.ApplyToLabel.Name = "ApplyToLabel";
            this.ApplyToLabel.Size = new Size(40, 13);
            this.ApplyToLabel.TabIndex = 89;
            this.ApplyToLabel.Text = "Apply to";

            this.flowLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.flowLayoutPanel1.Controls.Add(this.ProfileLabel);
            this.flowLayoutPanel1.Controls.Add(this.ProfileEdit);
            this.flowLayoutPanel1.Controls.Add(this.ProfileSettingsButton);
            this.flowLayoutPanel1.Location = new Point(9, 12);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(772, 22);
            this.flowLayoutPanel1.TabIndex = 94;

            this.ProfileSettingsButton.AllowFocus = false;
            this.ProfileSettingsButton.DropDownArrowStyle = DropDownArrowStyle.Show;
            this.ProfileSettingsButton.ImageOptions.Image = telteZo.Resources.Modules.DesignChecker.CheckTaskPane.ProfileSettings_Image;
            this.ProfileSettingsButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.ProfileSettingsButton.Location = new Point(226, 0);
            this.ProfileSettingsButton.Margin = new Padding(0, 0, 9, 3);
            this.ProfileSettingsButton.Name = "ProfileSettingsButton";
            this.ProfileSettingsButton.Size = new Size(20, 20);
            this.ProfileSettingsButton.TabIndex = 90;

            this.AcceptButton = this.OkButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new Size(790, 412);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.ApplyToPanel);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.ReplaceColorsGridControl);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReplaceColors";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Replace Colors";
            ((ISupportInitialize)this.ReplaceColorsGridControl).EndInit();
            ((ISupportInitialize)this.ReplaceColorsGridView).EndInit();
            ((ISupportInitialize)this.ColorEdit).EndInit();
            ((ISupportInitialize)this.SpinEdit).EndInit();
            ((ISupportInitialize)this.ProfileEdit.Properties).EndInit();
            this.ButtonPanel.ResumeLayout(false);
            ((ISupportInitialize)this.PresentationRadio.Properties).EndInit();
            ((ISupportInitialize)this.SlideRadio.Properties).EndInit();
            ((ISupportInitialize)this.SelectionRadio.Properties).EndInit();
            this.ApplyToPanel.ResumeLayout(false);
            this.ApplyToPanel.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
