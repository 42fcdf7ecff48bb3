using System;
using System.IO;
using System.Linq;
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

        private static XmlDocument Plan(Shape group)
        {
            var doc = new XmlDocument();
            doc.LoadXml(group.GroupItems["rendavo_timeline_data"].Tags["rendavo_timeline"]);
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
            var rows = Plan(group).SelectNodes("/rendavo/projectplan/rows/row").Cast<XmlElement>().ToList();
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
            var group = Create(slide);
            Assert.Equal(group.Id, Editor.Timeline.Shape.Id);
            Assert.Equal(3, Editor.Timeline.Rows.Count);
        }

        [Fact]
        public void GoingToAnotherSlideClosesTheEditor()
        {
            var slide = NewSlide();
            var other = slide.Parent.Slides.AddSlide(2, slide.CustomLayout);
            Create(slide);
            Assert.NotNull(Editor);
            other.Select();
            Assert.Null(Editor);
        }
    }
}
