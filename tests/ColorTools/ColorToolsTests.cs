using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Controls;
using telteZo.Core;
using telteZo.Modules.ColorTools;
using Tests.Start;
using Xunit;

namespace Tests.ColorTools
{
    /// <summary>
    /// ColorTools on the stand-in PowerPoint: colours from a tag, the palette, the last colour and
    /// the colour bar; theme colours to RGB and back; the background cycle.
    /// </summary>
    [Collection("AddIn")]
    public class ColorToolsTests
    {
        private readonly AddInHost host;

        public ColorToolsTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        private Slide NewSlide()
        {
            var pres = host.App.Presentations.Add();
            return pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
        }

        private static Shape Selected(Slide slide)
        {
            var shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 100, 100, 100, 100);
            shape.Select();
            return shape;
        }

        /// <summary>A click on the button of the task pane (commands that work on their pane).</summary>
        private static void PaneClick(string id)
        {
            var button = (Button)telteZo.TaskPaneManager.GetCurrentTaskPane().Modules["ColorTools"].FindControl(id);
            // A split button runs its command when the pointer is on its left part, else opens its menu.
            Invoke(button, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 1, 1, 0));
            button.PerformClick();
        }

        private static void Invoke(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        /// <summary>The palette of the customization (no style is chosen): one red swatch.</summary>
        private static string WritePalette()
        {
            var file = Path.Combine(ProgramFolder.Customization, "ColorPalette.xml");
            File.WriteAllText(file, "<rendavo><palette columns=\"10\"><group name=\"G\" rows=\"1\" columns=\"10\"><color rgb=\"#FF0000\" name=\"Red\"/></group></palette></rendavo>");
            AddInHost.WhenFormOpens<telteZo.Styles.SelectStyleForm>(form => form.DialogResult = DialogResult.Cancel);
            return file;
        }

        [Fact]
        public void SetColorPaintsTheSelectionFromItsTag()
        {
            var shape = Selected(NewSlide());
            host.Click("telteZo.ColorTools.SetColor-1", "0|#FF0000");
            Assert.Equal(0x0000FF, shape.Fill.ForeColor.RGB);
            host.Click("telteZo.ColorTools.SetColor-1", "1|" + (int)MsoThemeColorIndex.msoThemeColorAccent2);
            Assert.Equal(MsoThemeColorIndex.msoThemeColorAccent2, shape.Line.ForeColor.ObjectThemeColor);
        }

        [Fact]
        public void ThePaletteColourIsSetAndThenTheLastColour()
        {
            var slide = NewSlide();
            var first = Selected(slide);
            slide.Parent.ExtraColors.Add(0x00FF00);
            AddInHost.WhenFormOpens<telteZo.Styles.SelectStyleForm>(form => form.DialogResult = DialogResult.Cancel);
            AddInHost.WhenFormOpens<ColorPalette>(form => Invoke(form.Controls.Find("GroupsPanel", true)[0].Controls[0].Controls.OfType<ColorPaletteColorField>().First(), "OnClick", EventArgs.Empty));
            try
            {
                host.Click("telteZo.ColorTools.SetLineColor-1");
                Assert.Equal(0x00FF00, first.Line.ForeColor.RGB);
                var second = Selected(slide);
                PaneClick("LastLineColor");
                Assert.Equal(0x00FF00, second.Line.ForeColor.RGB);
            }
            finally
            {
                telteZo.Modules.ColorTools.ColorTools.LastLineColor.Clear();
            }
        }

        [Fact]
        public void TheColourBarShowsThePaletteAndAClickFillsTheSelection()
        {
            var shape = Selected(NewSlide());
            var file = WritePalette();
            var bar = telteZo.TaskPaneManager.GetCurrentTaskPane().ColorBar;
            try
            {
                PaneClick("ToggleColorBar");
                Assert.True(bar.Visible);
                var field = bar.Controls.OfType<ColorPaletteColorField>().Single();
                Invoke(field, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Assert.Equal(0x0000FF, shape.Fill.ForeColor.RGB);
            }
            finally
            {
                bar.Visible = false;
                File.Delete(file);
            }
        }

        [Fact]
        public void ThemeColoursBecomeRgbAndBack()
        {
            var shape = Selected(NewSlide());
            var accent1 = telteZo.Helpers.PowerPointHelpers.GetThemeColors()[MsoThemeColorIndex.msoThemeColorAccent1];
            shape.Fill.ForeColor.ObjectThemeColor = MsoThemeColorIndex.msoThemeColorAccent1;
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form => form.DialogResult = DialogResult.OK);
            host.Click("telteZo.ColorTools.ConvertToRGB-1");
            Assert.Equal(MsoColorType.msoColorTypeRGB, shape.Fill.ForeColor.Type);
            Assert.Equal(accent1, shape.Fill.ForeColor.RGB);
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form => form.DialogResult = DialogResult.OK);
            host.Click("telteZo.ColorTools.ConvertToSchemeColors-1");
            Assert.Equal(MsoThemeColorIndex.msoThemeColorAccent1, shape.Fill.ForeColor.ObjectThemeColor);
        }

        [Fact]
        public void TheBackgroundCyclesThroughTheAccentsAndBackToTheMaster()
        {
            var slide = NewSlide();
            Selected(slide);
            host.Click("telteZo.ColorTools.ToggleBackgroundColor-1");
            Assert.Equal(MsoTriState.msoFalse, slide.FollowMasterBackground);
            Assert.Equal(MsoThemeColorIndex.msoThemeColorAccent1, slide.Background.Fill.ForeColor.ObjectThemeColor);
            host.Click("telteZo.ColorTools.ToggleBackgroundColor-1");
            Assert.Equal(MsoThemeColorIndex.msoThemeColorAccent2, slide.Background.Fill.ForeColor.ObjectThemeColor);
            for (int i = 0; i < 5; i++)
            {
                host.Click("telteZo.ColorTools.ToggleBackgroundColor-1");
            }
            Assert.Equal(MsoTriState.msoTrue, slide.FollowMasterBackground);
        }
    
        private static T Field<T>(Form form, string name) => (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        private static Shape Box(Slide slide, string text, int left)
        {
            var box = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, left, 100, 80, 40);
            box.TextFrame.TextRange.Text = text;
            return box;
        }

        [Fact]
        public void ReplaceColorsOnTheSlideFollowsTheDefaultProfile()
        {
            var file = Path.Combine(ProgramFolder.Customization, "ReplaceColors.xml");
            File.WriteAllText(file, "<rendavo><profiles><profile name=\"P\" default=\"1\"><color search=\"#FF0000\" replace=\"#00FF00\"/></profile></profiles></rendavo>");
            var slide = NewSlide();
            var other = slide.Parent.Slides.AddSlide(2, slide.Parent.SlideMaster.CustomLayouts[1]).Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 10, 10);
            var unselected = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 10, 10);
            var selected = Selected(slide);
            foreach (var shape in new[] { other, unselected, selected })
            {
                shape.Fill.ForeColor.RGB = 0x0000FF;
            }
            AddInHost.WhenFormOpens<ReplaceColors>(form =>
            {
                Field<CheckEdit>(form, "SlideRadio").Checked = true;
                Field<SimpleButton>(form, "OkButton").PerformClick();
            });
            try
            {
                host.Click("telteZo.ColorTools.ReplaceColors-1");
            }
            finally
            {
                File.Delete(file);
            }
            Assert.Equal(0x00FF00, selected.Fill.ForeColor.RGB);
            Assert.Equal(0x00FF00, unselected.Fill.ForeColor.RGB);
            Assert.Equal(0x0000FF, other.Fill.ForeColor.RGB);
        }

        [Fact]
        public void ColourByValueSpreadsAGradientOverTheNumbers()
        {
            var file = Path.Combine(ProgramFolder.Customization, "ColorPalette.xml");
            File.WriteAllText(file, "<rendavo><palette columns=\"10\"><group name=\"G\" rows=\"1\" columns=\"10\"><color rgb=\"#000000\"/><color rgb=\"#FFFFFF\"/></group></palette></rendavo>");
            var slide = NewSlide();
            var boxes = new[] { Box(slide, "30", 300), Box(slide, "10", 100), Box(slide, "20", 200) };
            boxes[0].Select();
            boxes[1].Select(MsoTriState.msoFalse);
            boxes[2].Select(MsoTriState.msoFalse);
            AddInHost.WhenFormOpens<ConditionalFormatting>(form =>
            {
                Field<CheckEdit>(form, "AutomaticGradientRadio").Checked = true;
                var start = Field<ColorComboBoxEdit>(form, "StartColorEdit");
                start.EditValue = start.Properties.Items[0];
                var end = Field<ColorComboBoxEdit>(form, "EndColorEdit");
                end.EditValue = end.Properties.Items[1];
                Field<SimpleButton>(form, "OkButton").PerformClick();
                form.Close();
            });
            try
            {
                host.Click("telteZo.ColorTools.ConditionalFormatting-1");
            }
            finally
            {
                File.Delete(file);
            }
            Assert.Equal(new[] { 0xFFFFFF, 0, 0x808080 }, boxes.Select(b => b.Fill.ForeColor.RGB));
        }

        [Fact]
        public void ColourByValueOffersThePaletteOfTheDecksStyle()
        {
            TestStyle.Install(host.App, ("ColorPalette.xml", System.Text.Encoding.UTF8.GetBytes("<rendavo><palette columns=\"10\"><group name=\"G\" rows=\"1\" columns=\"10\"><color rgb=\"#00FF00\"/></group></palette></rendavo>")));
            try
            {
                var slide = NewSlide();
                slide.Parent.Tags.Add(telteZo.Styles.StyleManager.STYLE_TAG, "Test");
                Box(slide, "10", 100).Select();
                string[] colours = null;
                AddInHost.WhenFormOpens<ConditionalFormatting>(form =>
                {
                    colours = Field<ColorComboBoxEdit>(form, "StartColorEdit").Properties.Items.Cast<ColorItem>().Where(c => !c.ColorPicker).Select(c => c.XmlValue).ToArray();
                    form.Close();
                });
                host.Click("telteZo.ColorTools.ConditionalFormatting-1");
                Assert.Equal(new[] { "#00ff00" }, colours);
            }
            finally
            {
                TestStyle.Remove();
            }
        }

        [Fact]
        public void TheEyedropperFillsWithThePixelItReads()
        {
            var shape = Selected(NewSlide());
            shape.Fill.ForeColor.RGB = 0x0000FF;
            AddInHost.WhenFormOpens<ColorPicker>(form =>
            {
                // Activation (which the window manager gives) sets the mouse hook.
                typeof(Form).GetMethod("OnActivated", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { EventArgs.Empty });
                // The pointer moves outside the picker (to the screen corner farthest from it), the
                // picker's timer reads the pixel there, a click picks it.
                var screen = Screen.FromControl(form).Bounds;
                var x = form.Left - screen.Left > screen.Right - form.Right ? screen.Left : screen.Right - 1;
                var y = form.Top - screen.Top > screen.Bottom - form.Bottom ? screen.Top : screen.Bottom - 1;
                Cursor.Position = new System.Drawing.Point(x, y);
                Win32.Win32Stub.MouseEvent(x, y, 0x0200);
                typeof(ColorPicker).GetMethod("UpdateTimer_Tick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
                Win32.Win32Stub.MouseEvent(x, y, 0x0201);
                Field<SimpleButton>(form, "FillButton").PerformClick();
                typeof(Form).GetMethod("OnDeactivate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { EventArgs.Empty });
                form.Close();
            });
            host.Click("telteZo.ColorTools.PickColor-1");
            // The stand-in's GetPixel answers CLR_INVALID, whose low three bytes are white.
            Assert.Equal(0xFFFFFF, shape.Fill.ForeColor.RGB);
        }

        [Fact]
        public void TheFillsOfCopiedExcelCellsGoOntoTheShapeMatrix()
        {
            var slide = NewSlide();
            var shapes = new[] { 0, 1, 2, 3 }.Select(i => slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 100 + i % 2 * 100, 100 + i / 2 * 100, 80, 80)).ToArray();
            shapes[0].Select();
            foreach (var shape in shapes.Skip(1))
            {
                shape.Select(MsoTriState.msoFalse);
            }
            // A running Excel whose cells A1:B2 were copied: the clipboard's link names the book, the sheet and the cells.
            var excel = new Microsoft.Office.Interop.Excel.Application();
            var book = excel.Workbooks.Add();
            var sheet = (Microsoft.Office.Interop.Excel.Worksheet)book.Worksheets[1];
            var fills = new[] { 0x0000FF, 0x00FF00, 0xFF0000, 0x00FFFF };
            for (int i = 0; i < 4; i++)
            {
                sheet.Cells[1 + i / 2, 1 + i % 2].Interior.Color = fills[i];
            }
            Clipboard.SetData("Link", new MemoryStream(System.Text.Encoding.Default.GetBytes($"Excel\0[{book.Name}]{sheet.Name}\0R1C1:R2C2\0")));
            try
            {
                host.Click("telteZo.ColorTools.PasteFillColorsFromExcel-1");
            }
            finally
            {
                Clipboard.Clear();
                excel.Quit();
            }
            Assert.Equal(fills, shapes.Select(s => s.Fill.ForeColor.RGB));
        }
}
}
