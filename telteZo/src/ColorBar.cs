using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using telteZo.Controls;
using telteZo.Helpers;
using telteZo.Modules.ColorTools;

namespace telteZo
{
    /// <summary>
    /// The colours of the current style's ColorPalette.xml at the foot of the task pane: a click
    /// sets the fill colour, a right click the line colour, a click with Ctrl the font colour.
    /// </summary>
    public class ColorBar : FlowLayoutPanel
    {
        private const int GRID_SIZE = 17;

        private TaskPaneButton toggleButton;

        public event EventHandler<ColorBarEventArgs> ColorSelected;

        public TaskPaneButton ToggleButton
        {
            set
            {
                toggleButton = value;
                // The button may be assigned after the bar's visibility has changed, so it takes
                // on the current state.
                toggleButton.Pressed = Visible;
            }
        }

        public ColorBar()
        {
            // The bar starts hidden, and the palette is loaded the first time the bar is shown.
            Visible = false;
            AutoSize = true;
        }

        public void Toggle()
        {
            Visible = !Visible;
        }

        public void LoadPalette()
        {
            // The controls are copied first because disposing a control removes it from Controls
            // during the loop.
            foreach (Control control in Controls.Cast<Control>().ToList())
            {
                control.Dispose();
            }

            var xmlDoc = FileHelpers.LoadXmlDocumentInCurrentStyle("ColorPalette.xml");
            if (xmlDoc == null)
            {
                // Without a palette file the bar stays empty, and the next show tries to load it
                // again.
                return;
            }

            var themeColors = PowerPointHelpers.GetThemeColors();
            // The grid size is scaled to the DPI of this control's window.
            var gridSize = UiHelpers.Zoom(GRID_SIZE, Handle);
            foreach (XmlElement xColor in xmlDoc.SelectNodes("//rendavo/palette/group/color[not(@hide='1')]"))
            {
                PaletteColor color;
                if (xColor.HasAttribute("rgb"))
                {
                    color = new PaletteColor(xColor, themeColors);
                }
                else if (themeColors.Count > 0 && xColor.HasAttribute("theme"))
                {
                    color = new PaletteColor(xColor.GetAttribute("theme"), themeColors, XmlHelpers.GetAttributeInCurrentCulture(xColor, "name"));
                }
                else
                {
                    continue;
                }

                // Fill is only the initial type. The type applied is chosen on each click.
                var field = new ColorPaletteColorField(color, gridSize, ColorHelpers.ColorFormatType.Fill);
                field.MouseUp += ColorField_MouseUp;
                Controls.Add(field);
            }
        }

        private void ColorField_MouseUp(object sender, MouseEventArgs e)
        {
            // A right click selects the line colour even when Ctrl is held.
            var type = e.Button == MouseButtons.Right ? ColorHelpers.ColorFormatType.Line
                : (ModifierKeys & Keys.Control) != 0 ? ColorHelpers.ColorFormatType.Font
                : ColorHelpers.ColorFormatType.Fill;
            ColorSelected?.Invoke(this, new ColorBarEventArgs(type, ((ColorPaletteColorField)sender).PaletteColor, true));
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (toggleButton != null)
            {
                toggleButton.Pressed = Visible;
            }
            // An empty bar is filled on show, which also retries a palette that failed to load.
            if (Visible && Controls.Count == 0)
            {
                LoadPalette();
            }
        }
    }
}
