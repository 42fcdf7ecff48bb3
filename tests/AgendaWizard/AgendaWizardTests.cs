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
    }
}
