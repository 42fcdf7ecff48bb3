using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.Admin
{
    /// <summary>
    /// Admin's jobs: the tag inspector, the master's default font size, the shape dimensions
    /// dialog, singling out objects and updating thumbnails.
    /// </summary>
    [Collection("AddIn")]
    public class AdminTests
    {
        private readonly AddInHost host;

        public AdminTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        private static T Find<T>(Control form, string name) where T : Control
        {
            return form.Controls.Find(name, true).OfType<T>().Single();
        }

        private static float Value(Control form, string name)
        {
            return float.Parse(Find<SpinEdit>(form, name).Text, CultureInfo.CurrentCulture);
        }

        [Fact]
        public void DefaultFontSizeIsTwelveOnEveryLevel()
        {
            var pres = host.App.Presentations.Add();
            var levels = pres.SlideMaster.TextStyles[PpTextStyleType.ppDefaultStyle].Levels;
            levels[3].Font.Size = 30;
            host.Click("telteZo.Admin.SetDefaultFontSize-1");
            Assert.All(Enumerable.Range(1, 9), i => Assert.Equal(12f, levels[i].Font.Size));
        }

        [Fact]
        public void ShapeDimensionsShowAndApplyFromTheChosenOrigin()
        {
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[4]);
            host.App.ActiveWindow.View.GotoSlide(1);
            var shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 72, 36, 144, 72);
            shape.Select();
            float xCm = 0, xIn = 0, centre = 0, middle = 0;
            AddInHost.WhenFormOpens<telteZo.Modules.Admin.ShapeDimensionsForm>(form =>
            {
                xCm = Value(form, "XCm");
                xIn = Value(form, "XIn");
                Find<CheckButton>(form, "OriginMiddleCenter").Checked = true;
                centre = Value(form, "XPt");
                middle = Value(form, "YPt");
                Find<SpinEdit>(form, "WidthPt").Text = "200";
                Find<SimpleButton>(form, "OkButton").PerformClick();
                form.Close();
            });
            host.Click("telteZo.Admin.ShapeDimensions-1");
            Assert.Equal(2.54f, xCm, 2);
            Assert.Equal(1f, xIn, 2);
            Assert.Equal(144f, centre, 2);
            Assert.Equal(72f, middle, 2);
            Assert.Equal(200f, shape.Width, 2);
            Assert.Equal(44f, shape.Left, 2);
            Assert.Equal(36f, shape.Top, 2);
        }

        /// <summary>
        /// The dimensions dialog of a selected shape with its X field (points) cleared and this copy
        /// button clicked: the text of the error box that shows, or null.
        /// </summary>
        private string CopyWithClearedX(string button)
        {
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[4]);
            host.App.ActiveWindow.View.GotoSlide(1);
            slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 72, 36, 144, 72).Select();
            string error = null;
            AddInHost.WhenFormOpens<telteZo.Modules.Admin.ShapeDimensionsForm>(form =>
            {
                // The user empties the field's text box.
                Find<SpinEdit>(form, "XPt").Controls.OfType<TextBox>().Single().Text = "";
                AddInHost.WhenFormOpens<Form>(box =>
                {
                    error = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                    box.Close();
                }, box => box.GetType().Name == "MessageBoxForm");
                Find<SimpleButton>(form, button).PerformClick();
                form.Close();
            });
            host.Click("telteZo.Admin.ShapeDimensions-1");
            return error;
        }

        [Fact]
        public void CopyingAllDimensionsWithAClearedFieldShowsTheCopyError()
        {
            Assert.Equal("CopyButton_Error", CopyWithClearedX("CopyButton"));
        }

        [Fact]
        public void CopyingAClearedFieldShowsTheCopyError()
        {
            Assert.Equal("CopyButton_Error", CopyWithClearedX("XPtCopyButton"));
        }

        private static IEnumerable<string> Paths(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, string parent)
        {
            return nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().SelectMany(n =>
            {
                var path = parent + "/" + n.GetValue(0);
                return n.Nodes.Count == 0 ? new[] { path + "=" + n.GetValue(2) } : Paths(n.Nodes, path);
            });
        }

        [Fact]
        public void TagInspectorListsTheTagsAndRenamesOne()
        {
            var pres = host.App.Presentations.Add();
            pres.Tags.Add("A", "1");
            var rect = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[4]).Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 10, 10);
            rect.Name = "Rect";
            rect.Tags.Add("B", "2");
            string[] tree = null;
            AddInHost.WhenFormOpens<telteZo.Modules.Admin.TagInspectorForm>(form =>
            {
                var list = Find<DevExpress.XtraTreeList.TreeList>(form, "ElementList");
                Find<CheckEdit>(form, "RadioPresentation").Checked = true;
                tree = Paths(list.Nodes, "").ToArray();
                // B's name edited in its row.
                list.FocusedNode = list.Nodes[1].Nodes[0].Nodes[0].Nodes[0];
                list.FocusedColumn = list.Columns[0];
                list.ShowEditor();
                typeof(TreeView).GetMethod("OnAfterLabelEdit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { new NodeLabelEditEventArgs(list.SelectedNode, "C") });
                Find<SimpleButton>(form, "CloseButton").PerformClick();
            });
            host.Click("telteZo.Admin.ShowTagInspector-1");
            Assert.Equal(2, tree.Length);
            Assert.EndsWith("/A=1", tree[0]);
            Assert.EndsWith("/Rect/B=2", tree[1]);
            Assert.Equal(new[] { "C", "2" }, new[] { rect.Tags.Name(1), rect.Tags.Value(1) });
            Assert.Equal(1, rect.Tags.Count);
        }

        [Fact]
        public void EachObjectGetsItsOwnCentredSlide()
        {
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[2]);
            slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 10, 100, 50).Name = "R1";
            slide.Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 300, 200, 60, 40).Name = "R2";
            host.App.ActiveWindow.View.GotoSlide(1);
            slide.Select();
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form => form.DialogResult = DialogResult.OK);
            host.Click("telteZo.Admin.SingleOutObjectsOnSelectedSlides-1");
            Assert.Equal(3, pres.Slides.Count);
            Assert.Equal(4, slide.Shapes.Count);
            var singled = new[] { pres.Slides[2], pres.Slides[3] }.Select(s => s.Shapes.Cast<Shape>().Single()).ToArray();
            Assert.Equal(new[] { "R1", "R2" }, singled.Select(s => s.Name));
            Assert.All(singled, s => Assert.Equal(new[] { 480f, 270f }, new[] { s.Left + s.Width / 2, s.Top + s.Height / 2 }));
        }

        [Fact]
        public void StaleThumbnailsOfTheStylesElementsAreMadeAgain()
        {
            TestStyle.Install(host.App, ("ElementWizard.xml", System.Text.Encoding.UTF8.GetBytes("<rendavo><menu id=\"m\" name=\"M\"><item id=\"E1\" name=\"E\"/></menu></rendavo>")));
            try
            {
                var element = host.App.Presentations.Add();
                element.Slides.AddSlide(1, element.SlideMaster.CustomLayouts[4]).Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 100, 100, 200, 100);
                var file = Path.Combine(TestStyle.Folder, "ElementWizard", "E1.pptx");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                element.SaveAs(file);
                element.Close();
                host.App.Presentations.Add();
                AddInHost.WhenFormOpens<telteZo.Forms.Message>(form => form.DialogResult = DialogResult.OK);
                host.Click("telteZo.Admin.UpdateThumbs-1");
                var thumb = Path.Combine(TestStyle.Folder, "ElementWizard", "Thumbs", "E1.png");
                Assert.True(File.Exists(thumb));
                Assert.Equal(File.GetLastWriteTimeUtc(file), File.GetLastWriteTimeUtc(thumb), System.TimeSpan.FromSeconds(1));
            }
            finally
            {
                TestStyle.Remove();
            }
        }
    }
}
