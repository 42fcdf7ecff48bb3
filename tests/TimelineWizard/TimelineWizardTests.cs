using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using telteZo.Modules.TimelineWizard;
using Tests.Start;
using Xunit;

namespace Tests.TimelineWizard
{
    /// <summary>
    /// Project timelines: created from the style's ProjectPlan.xml, then edited through the model
    /// the editor works on.
    /// </summary>
    [Collection("AddIn")]
    public class TimelineWizardTests : IDisposable
    {
        private readonly AddInHost host;

        public TimelineWizardTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
            ProjectPlan.Install();
        }

        public void Dispose()
        {
            Editor?.Close();
            ProjectPlan.Uninstall();
        }

        private Slide NewSlide()
        {
            var pres = host.App.Presentations.Add();
            pres.Tags.Add("RENDAVO_STYLE_ID", "TL");
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            host.App.ActiveWindow.View.GotoSlide(1);
            slide.Select();
            return slide;
        }

        private Shape Create(Slide slide)
        {
            host.Click("telteZo.TimelineWizard.ShowTimelineWizard-1");
            return slide.Shapes.Cast<Shape>().Single(s => s.Name == "rendavo_timeline");
        }

        /// <summary>
        /// The plan stored on the data shape, inside the group or (while the editor has it
        /// open) on the slide.
        /// </summary>
        private static XmlDocument Plan(Slide slide)
        {
            var shapes = slide.Shapes.Cast<Shape>().SelectMany(s => s.Type == Microsoft.Office.Core.MsoShapeType.msoGroup ? s.GroupItems.Cast<Shape>() : new[] { s });
            var doc = new XmlDocument();
            doc.LoadXml(shapes.Single(s => s.Name == "rendavo_timeline_data").Tags["rendavo_timeline"]);
            return doc;
        }

        private static TimelineForm Editor => telteZo.Modules.TimelineWizard.TimelineWizard.TimelineForm;

        [Fact]
        public void CreateTimelineBuildsTheGroupFromTheProjectPlan()
        {
            var slide = NewSlide();
            var group = Create(slide);

            var canvas = group.GroupItems["rendavo_timeline_canvas"];
            Assert.Equal(new[] { 50f, 120f }, new[] { canvas.Left, canvas.Top });
            Assert.Equal(Microsoft.Office.Core.MsoTriState.msoFalse, group.GroupItems["rendavo_timeline_data"].Fill.Visible);
            var rows = Plan(slide).SelectNodes("/rendavo/projectplan/rows/row").Cast<XmlElement>().ToList();
            Assert.Equal(3, rows.Count);
            Assert.All(rows, r => Assert.Equal(4, r.SelectNodes("text").Count));
        }

        [Fact]
        public void WithoutAProjectPlanTheUserIsToldAndNothingIsAdded()
        {
            var slide = NewSlide();
            File.Delete(Path.Combine(ProgramFolder.Customization, "TL", "ProjectPlan.xml"));
            int shapes = slide.Shapes.Count;
            bool told = false;
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form => { told = true; form.DialogResult = DialogResult.OK; });
            host.Click("telteZo.TimelineWizard.ShowTimelineWizard-1");
            Assert.True(told);
            Assert.Equal(shapes, slide.Shapes.Count);
        }

        [Fact]
        public void SelectingTheTimelineOpensTheEditorForItsSlide()
        {
            var slide = NewSlide();
            Create(slide);
            Assert.Equal(slide.SlideID, Editor.CurrentSlideId);
            Assert.Equal(3, Editor.Timeline.Rows.Count);
        }

        [Fact]
        public void GoingToAnotherSlideClosesTheEditor()
        {
            var slide = NewSlide();
            var other = slide.Parent.Slides.AddSlide(2, slide.CustomLayout);
            Create(slide);
            Assert.NotNull(Editor);
            host.App.ActiveWindow.View.GotoSlide(2);
            Assert.Null(Editor);
        }

        /// <summary>
        /// A click on an entry of one of the editor's context menus (contextMenu,
        /// contextMenuColumns, contextMenuNoObjectSelected).
        /// </summary>
        private static void ClickMenu(string menu, string item)
        {
            var strip = (ContextMenuStrip)typeof(TimelineForm).GetField(menu, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Editor);
            strip.Items.Find(item, true).First().PerformClick();
        }

        private static int PlanRows(Slide slide) => Plan(slide).SelectNodes("/rendavo/projectplan/rows/row").Count;

        [Fact]
        public void AResizedTimelineIsRebuiltToItsNewSize()
        {
            var slide = NewSlide();
            var group = Create(slide);
            Editor.Close();
            var box = slide.Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeRectangle, 0, 0, 10, 10);
            group.Width = 700;
            slide.Shapes.Range(new object[] { group.Name, box.Name }).Select();

            var rebuilt = slide.Shapes.Cast<Shape>().Single(s => s.Name == "rendavo_timeline");
            Assert.Equal(700f, float.Parse(rebuilt.GroupItems["rendavo_timeline_data"].Tags["rendavo_timeline_width"], System.Globalization.CultureInfo.InvariantCulture), 1);
            Assert.Equal(700f, rebuilt.GroupItems["rendavo_timeline_canvas"].Width, 1);
        }

        [Fact]
        public void AddRowAddsARowToThePlan()
        {
            var slide = NewSlide();
            Create(slide);
            ClickMenu("contextMenuNoObjectSelected", "AddRow");
            Assert.Equal(4, Editor.Timeline.Rows.Count);
            Assert.Equal(4, PlanRows(slide));
        }
    }
}
