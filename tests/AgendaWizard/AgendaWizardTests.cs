using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.AgendaWizard
{
    /// <summary>
    /// The agenda commands: the wizard, page numbers, indicators, moving slides to the end and
    /// converting a third-party agenda.
    /// </summary>
    [Collection("AddIn")]
    public class AgendaWizardTests
    {
        private readonly AddInHost host;

        public AgendaWizardTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        private Presentation NewPresentation(int slides)
        {
            var pres = host.App.Presentations.Add();
            for (int i = 1; i <= slides; i++)
            {
                pres.Slides.AddSlide(i, pres.SlideMaster.CustomLayouts[2]).Name = "S" + i;
            }
            return pres;
        }

        private static string Order(Presentation pres) => string.Join(",", pres.Slides.Cast<Slide>().Select(s => s.Name.Substring(1)));

        [Fact]
        public void TheSelectedSlidesMoveToTheEnd()
        {
            var pres = NewPresentation(5);
            pres.Slides.Range(new[] { 2, 3 }).Select();
            host.Click("telteZo.AgendaWizard.MoveToEndOfPresentation-1");
            Assert.Equal("1,4,5,2,3", Order(pres));
        }

        [Fact]
        public void HiddenSlidesMoveToTheEnd()
        {
            var pres = NewPresentation(6);
            pres.Slides[2].SlideShowTransition.Hidden = MsoTriState.msoTrue;
            pres.Slides[4].SlideShowTransition.Hidden = MsoTriState.msoTrue;
            pres.Slides[1].Select();
            host.Click("telteZo.AgendaWizard.MoveAllHiddenSlidesToEndOfPresentation-1");
            Assert.Equal("1,3,5,6,2,4", Order(pres));
        }

        private const string Id1 = "11111111-1111-1111-1111-111111111111";

        /// <summary>Four slides; slide 1 is the agenda slide of the one item "Intro".</summary>
        private Presentation AgendaDeck(string layout, string agenda)
        {
            var pres = NewPresentation(4);
            pres.Slides[1].Tags.Add("rendavo_slideID", Id1);
            pres.Tags.Add("rendavo_AgendaWizard", "<rendavo><contents><agenda layoutId=\"L\" " + agenda + "><items>"
                + "<item id=\"a\" parentId=\"\" topic=\"Intro\" agendaSlideId=\"" + Id1 + "\"/></items></agenda></contents>"
                + "<layouts><layout id=\"L\"><settings itemNoFormats=\"{1}\"/>" + layout + "</layout></layouts></rendavo>");
            return pres;
        }

        [Fact]
        public void PageNumbersFollowTheSlidesTheyPointTo()
        {
            var pres = AgendaDeck("", "");
            pres.Tags.Add("rendavo_agendaWizard_updatePageNumbers", "1");
            pres.PageSetup.FirstSlideNumber = 0;
            var number = pres.Slides[1].Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 50, 20);
            number.Tags.Add("rendavo_agendaWizard", "item_" + Id1 + "_PageNo");
            number.Tags.Add("rendavo_agendaWizard_pageNoFormat", "p. %pageNo%");
            pres.Slides[1].MoveTo(3);
            host.Click("telteZo.AgendaWizard.UpdatePageNumbers-1");
            Assert.Equal("p. 2", number.TextFrame.TextRange.Text);
        }

        [Fact]
        public void TitleIndicatorsNumberTheTopicSlides()
        {
            var pres = AgendaDeck("<indicators><indicator type=\"4\" layoutPattern=\".*\"/></indicators>", "createIndicators=\"1\"");
            pres.Tags.Add("rendavo_agendawizard_indicators", "1");
            pres.Slides[2].Shapes.Title.TextFrame.TextRange.Text = "Topic";
            host.Click("telteZo.AgendaWizard.UpdateIndicators-1");
            Assert.Equal("1 | Topic", pres.Slides[2].Shapes.Title.TextFrame.TextRange.Text);
        }
    }
}
