/*
 * Shows a color picker dialog for fill, line or font color and returns the choice through
 * SelectedColor. The constructor reads the current color of the PowerPoint shape selection so
 * swatches can mark it, and scales its cell sizes for DPI. It then builds labelled swatch groups
 * from the XML palette, followed by a group for the presentation's extra colors, and fits the form
 * height around them. Clicking a swatch stores its PaletteColor and closes the form; the no-color
 * button stores a None-type PaletteColor; Escape closes without assigning anything.
 */
using DevExpress.XtraEditors;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using System.Drawing;
using System.Xml;

namespace telteZo.Modules.ColorTools
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    public partial class ColorPalette : XtraForm
    {
        #region Fields
        /// <summary>
        /// Static, so one localized-string manager is shared by every dialog instance.
        /// </summary>
        static Resources.CustomizableResourceManager resources = new Resources.CustomizableResourceManager(typeof(Resources.Modules.ColorTools.ColorPalette));
        /// <summary>
        /// Null until a swatch or the no-color button is clicked, so a caller reading it after
        /// close can tell a cancel from a choice.
        /// </summary>
        public PaletteColor SelectedColor;

        /// <summary>
        /// Swatch cell and label sizes in pixels at 96 DPI; the constructor scales them into
        /// gridSize and labelHeight.
        /// </summary>
        private const int GRID_SIZE = 17;
        private const int LABEL_HEIGHT = 13;

        private int gridSize;
        private int labelHeight;
        /// <summary>
        /// Stays null when the selection isn't shapes, or for Font when the shapes have no text;
        /// CheckSelected then receives null.
        /// </summary>
        private Microsoft.Office.Interop.PowerPoint.ColorFormat currentColor;
        private Helpers.SafeXmlDocument xmlDoc;
        private Helpers.ColorHelpers.ColorFormatType type;
        #endregion

        #region Constructors
        public ColorPalette(Helpers.ColorHelpers.ColorFormatType type)
        {
            InitializeComponent();

            this.type = type;

            // Uses this.Handle, so it must run after InitializeComponent; it replaces the logo
            // image set by the designer.
            this.Logo.Image = Helpers.UiHelpers.GetLogo(this.Handle, true);

            // Type
            switch (type)
            {
                case Helpers.ColorHelpers.ColorFormatType.Fill:
                    TypeIcon.Image = Resources.Modules.ColorTools.ColorTools.SetFillColor_Image;
                    this.NoColorButton.Text = ColorPalette.resources.GetString("ColorPalette_NoColorButton_NoFill");
                    break;
                case Helpers.ColorHelpers.ColorFormatType.Line:
                    TypeIcon.Image = Resources.Modules.ColorTools.ColorTools.SetLineColor_Image;
                    this.NoColorButton.Text = ColorPalette.resources.GetString("ColorPalette_NoColorButton_NoLine");
                    break;
                case Helpers.ColorHelpers.ColorFormatType.Font:
                    TypeIcon.Image = Resources.Modules.ColorTools.ColorTools.SetFontColor_Image;
                    // Font color has no "none" choice, so the button is hidden instead of
                    // relabelled.
                    this.NoColorButton.Visible = false;
                    break;
            }

            Text = ColorPalette.resources.GetString("ColorPalette_FormTitle");

            // Determine what selections are available
            DocumentWindow ppWindow = Helpers.PowerPointHelpers.PptApp.ActiveWindow;
            Selection selection = ppWindow.Selection;
            // Inside a group, the child shape range is used so the color comes from the selected
            // children; for non-shape selections the range is null.
            ShapeRange shapeRange = selection.Type != PpSelectionType.ppSelectionShapes ? null : (selection.HasChildShapeRange ? selection.ChildShapeRange : selection.ShapeRange);

            // Get the selected color
            if (selection.Type == PpSelectionType.ppSelectionShapes)
            {
                switch (type)
                {
                    case Helpers.ColorHelpers.ColorFormatType.Fill:
                        currentColor = shapeRange.Fill.ForeColor;
                        break;
                    case Helpers.ColorHelpers.ColorFormatType.Line:
                        currentColor = shapeRange.Line.ForeColor;
                        break;
                    case Helpers.ColorHelpers.ColorFormatType.Font:
                        // Reads font color only when the range has a text frame that holds text;
                        // otherwise currentColor stays null.
                        if (shapeRange.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue && shapeRange.TextFrame.HasText == Microsoft.Office.Core.MsoTriState.msoTrue)
                            currentColor = shapeRange.TextFrame.TextRange.Font.Color;
                        break;
                }
            }

            // Resize the dialog for DPI scaling purposes
            gridSize = Helpers.UiHelpers.Zoom(GRID_SIZE, this.Handle);
            labelHeight = Helpers.UiHelpers.Zoom(LABEL_HEIGHT, this.Handle);

            // Load the palette
            xmlDoc = Helpers.FileHelpers.LoadXmlDocumentInCurrentStyle("ColorPalette.xml");
            Dictionary<Microsoft.Office.Core.MsoThemeColorIndex, int> themeColors = Helpers.PowerPointHelpers.GetThemeColors();
            // XML groups are added first, so the extra-colors group flows after them in
            // GroupsPanel.
            LoadPaletteFromXml(themeColors);
            LoadExtraColors();

            // Recomputes the height after the extra-colors group is added, because
            // LoadPaletteFromXml sized the form before it existed; the width is kept.
            ClientSize = new System.Drawing.Size(ClientSize.Width, GroupsPanel.Bottom + Helpers.UiHelpers.Zoom(8, this.Handle));

            // Releases the COM objects taken above; shapeRange is released only when one was
            // obtained.
            if (shapeRange != null)
                System.Runtime.InteropServices.Marshal.ReleaseComObject(shapeRange);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(ppWindow);
        }
        #endregion

        #region Event Handling Methods
        /// <summary>
        /// Adds one group (1 row, 10 columns) holding the active presentation's extra colors,
        /// unless the palette XML has a recent element with hide set to true.
        /// </summary>
        private void LoadExtraColors()
        {
            if (xmlDoc != null)
            {
                XmlElement xColor;

                xColor = (XmlElement)xmlDoc.SelectSingleNode("//rendavo/recent");
                if (xColor != null)
                {
                    if (Helpers.FileHelpers.ParseBool(xColor.GetAttribute("hide"), false))
                        return;
                }
            }

            Presentation pptPres = Helpers.PowerPointHelpers.PptApp.ActivePresentation;
            ExtraColors pptExtraColors = pptPres.ExtraColors;

            if (pptExtraColors.Count > 0)
            {
                FlowLayoutPanel group = CreateGroup(ColorPalette.resources.GetString("ColorPalette_ExtraColorsLabel"), 1, 10);

                // ExtraColors is a 1-based COM collection, hence i + 1.
                for (int i = 0; i < pptExtraColors.Count; i++)
                {
                    // The int constructor makes an unnamed RGB-type color.
                    Controls.ColorPaletteColorField cpkColor = new Controls.ColorPaletteColorField(new PaletteColor(pptExtraColors[i + 1], "", false), gridSize, type);
                    cpkColor.Click += ColorField_Click;
                    cpkColor.CheckSelected(this.currentColor);
                    group.Controls.Add(cpkColor);
                }
            }

            // Released even when the collection is empty and no group was created.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pptExtraColors);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pptPres);
        }

        /// <summary>
        /// Wired only to ColorPaletteColorField controls, so the cast matches every sender it
        /// receives.
        /// </summary>
        private void ColorField_Click(object sender, EventArgs e)
        {
            Controls.ColorPaletteColorField cpkColor = (Controls.ColorPaletteColorField)sender;

            this.SelectedColor = cpkColor.PaletteColor;
            Close();
        }

        /// <summary>
        /// Builds one swatch group per palette/group element and sets the form width from the
        /// widest column count. When xmlDoc is null, nothing is added or resized here.
        /// </summary>
        private void LoadPaletteFromXml(Dictionary<Microsoft.Office.Core.MsoThemeColorIndex, int> themeColors)
        {
            if (this.xmlDoc != null)
            {
                int maxColumns = 10;
                XmlElement xPalette = (XmlElement)this.xmlDoc.SelectSingleNode("//rendavo/palette");

                if (xPalette != null && xPalette.HasAttribute("columns"))
                {
                    // The columns attribute can only widen the default of 10: a value of 8 gives
                    // 10, a value of 12 gives 12. A non-numeric value makes int.Parse throw.
                    maxColumns = Math.Max(int.Parse(xPalette.GetAttribute("columns")), maxColumns);
                    // Limits the width to one cell more than maxColumns, so groups wrap; for
                    // example, 10 columns at gridSize 17 gives 187 px.
                    this.GroupsPanel.MaximumSize = new Size((maxColumns + 1) * gridSize, 0);

                    XmlNodeList nlGroups = xmlDoc.SelectNodes("//rendavo/palette/group");

                    foreach (XmlElement xGroup in nlGroups)
                    {
                        // The attribute name is the lowercased type ("fill", "line" or "font"); a
                        // color is dropped when that attribute is '0' or hide is '1'.
                        XmlNodeList nlColors = xGroup.SelectNodes(String.Format("color[not(@{0}='0') and not(@hide='1')]", type.ToString().ToLower()));
                        // A group with no remaining colors or without both rows and columns is
                        // skipped entirely, label included.
                        if (nlColors.Count != 0 && xGroup.HasAttribute("rows") && xGroup.HasAttribute("columns"))
                        {
                            string name = Helpers.XmlHelpers.GetAttributeInCurrentCulture(xGroup, "name");
                            int rows = int.Parse(xGroup.GetAttribute("rows"));
                            int columns = int.Parse(xGroup.GetAttribute("columns"));
                            FlowLayoutPanel group = CreateGroup(name, rows, columns);

                            int columnCount = 0;
                            foreach (XmlElement xColor in nlColors)
                            {
                                string colorName = Helpers.XmlHelpers.GetAttributeInCurrentCulture(xColor, "name");
                                Controls.ColorPaletteColorField cpkColor;
                                if (xColor.HasAttribute("rgb"))
                                {
                                    cpkColor = new Controls.ColorPaletteColorField(new PaletteColor(xColor, themeColors), gridSize, type);
                                    cpkColor.Click += new EventHandler(this.ColorField_Click);
                                    cpkColor.CheckSelected(this.currentColor);
                                }
                                else if (themeColors.Count > 0 && xColor.HasAttribute("theme"))
                                {
                                    cpkColor = new Controls.ColorPaletteColorField(new PaletteColor(xColor.GetAttribute("theme"), themeColors, colorName), gridSize, type);
                                    cpkColor.Click += new EventHandler(this.ColorField_Click);
                                    cpkColor.CheckSelected(this.currentColor);
                                }
                                else
                                {
                                    // An empty placeholder cell with no Click handler, so it fills
                                    // its slot but never sets SelectedColor.
                                    cpkColor = new Controls.ColorPaletteColorField(new PaletteColor(), gridSize, type);
                                }

                                group.Controls.Add(cpkColor);

                                columnCount++;

                                // Ends a row after every `columns` cells or at a color with break
                                // set; resetting the counter starts the next row at zero. For
                                // example, with 5 columns and a break on the 3rd color, the rows
                                // hold 3 and then 5.
                                if (columnCount % columns == 0 || Helpers.FileHelpers.ParseBool(xColor.GetAttribute("break"), false))
                                {
                                    group.SetFlowBreak(cpkColor, true);
                                    columnCount = 0;
                                }
                            }
                        }
                    }
                }

                // Width is the left margin on both sides plus maxColumns cells; for example, Left
                // 10 with 10 cells of 17 gives 190.
                ClientSize = new System.Drawing.Size((GroupsPanel.Left * 2) + (maxColumns * gridSize), GroupsPanel.Bottom + Helpers.UiHelpers.Zoom(8, this.Handle));
                // Keeps the logo 26 scaled pixels from the right edge and stretches the no-color
                // button to stop 3 px before it.
                Logo.Left = ClientSize.Width - Helpers.UiHelpers.Zoom(26, this.Handle);
                NoColorButton.Width = Logo.Left - NoColorButton.Left - 3;
            }
        }

        /// <summary>
        /// Adds a panel to GroupsPanel holding a label line plus rows of swatches, sized rows + 1
        /// cells tall to make room for the label.
        /// </summary>
        private FlowLayoutPanel CreateGroup(string name, int rows, int columns)
        {
            LabelControl lblGroup = new LabelControl();

            lblGroup.Text = name;
            lblGroup.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);

            int width = lblGroup.CalcBestSize().Width + 3;

            // Rounds the label width up to whole cells: text 40 px plus 3 gives 43, which becomes
            // 51 with gridSize 17.
            width = ((width + gridSize - 1) / gridSize) * gridSize;

            lblGroup.Size = new Size(width, labelHeight);

            FlowLayoutPanel panel = new FlowLayoutPanel();

            panel.Size = new Size(Math.Max(columns * gridSize, width), (rows + 1) * gridSize);
            // The right margin of one cell separates neighbouring groups.
            panel.Margin = new System.Windows.Forms.Padding(0, 0, gridSize, 0);

            panel.Controls.Add(lblGroup);
            // The break after the label puts the swatches on the lines below it.
            panel.SetFlowBreak(lblGroup, true);
            GroupsPanel.Controls.Add(panel);

            return panel;
        }

        private void ColorPalette_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        private void NoColorButton_Click(object sender, EventArgs e)
        {
            // A None-type color lets the caller tell "no fill/line" apart from a cancel, which
            // leaves SelectedColor null.
            this.SelectedColor = new PaletteColor();
            Close();
        }
        #endregion
    }
}
