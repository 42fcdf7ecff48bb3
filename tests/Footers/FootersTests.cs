using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using telteZo.Modules.Footers;
using Tests.Start;
using Xunit;

namespace Tests.Footers
{
    /// <summary>
    /// The footers dialog: footer text, date and slide number on every slide.
    /// </summary>
    [Collection("AddIn")]
    public class FootersTests
    {
        private readonly AddInHost host;

        public FootersTests(AddInHost host)
        {
            this.host = host;
        }

        private static T Find<T>(Control form, string name) where T : Control
        {
            return form.Controls.Find(name, true).OfType<T>().Single();
        }

        [Fact]
        public void SetFootersShowsTheFooterAndSlideNumberOnEverySlide()
        {
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
            var pres = host.App.Presentations.Add();
            pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            pres.Slides.AddSlide(2, pres.SlideMaster.CustomLayouts[1]);
            // Date shown on slide 1 before the dialog opens, so its DateCheck starts checked.
            pres.Slides[1].HeadersFooters.DateAndTime.Visible = MsoTriState.msoTrue;
            bool dateShown = false;
            AddInHost.WhenFormOpens<SetFootersForm>(form =>
            {
                // Read before it is unchecked below, to record the state the dialog starts with.
                dateShown = Find<CheckEdit>(form, "DateCheck").Checked;
                Find<CheckEdit>(form, "FooterCheck").Checked = true;
                Find<TextEdit>(form, "FooterEdit").Text = "Footer";
                // Unchecked, so the date is hidden on every slide, slide 1 included.
                Find<CheckEdit>(form, "DateCheck").Checked = false;
                Find<CheckEdit>(form, "SlideNumberCheck").Checked = true;
                Find<SimpleButton>(form, "OkButton").PerformClick();
            });
            host.Click("telteZo.Footers.SetFooters-1");
            Assert.True(dateShown);
            // Every slide must carry all three settings, not just the first.
            foreach (Slide slide in pres.Slides)
            {
                Assert.Equal(MsoTriState.msoTrue, slide.HeadersFooters.Footer.Visible);
                Assert.Equal("Footer", slide.HeadersFooters.Footer.Text);
                Assert.Equal(MsoTriState.msoTrue, slide.HeadersFooters.SlideNumber.Visible);
                Assert.Equal(MsoTriState.msoFalse, slide.HeadersFooters.DateAndTime.Visible);
            }
        }
    }
}
