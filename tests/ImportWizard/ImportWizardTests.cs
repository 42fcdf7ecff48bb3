using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.ImportWizard
{
    /// <summary>
    /// A deck imported into the style's template: each slide on the layout ImportWizard.xml maps
    /// its layout to, with its title.
    /// </summary>
    [Collection("AddIn")]
    public class ImportWizardTests
    {
        private readonly AddInHost host;

        public ImportWizardTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        [Fact]
        public void TheSlidesComeOnTheMappedLayoutWithTheirTitles()
        {
            var source = host.App.Presentations.Add();
            foreach (var title in new[] { "One", "Two" })
            {
                source.Slides.AddSlide(source.Slides.Count + 1, source.SlideMaster.CustomLayouts[2]).Shapes.Title.TextFrame.TextRange.Text = title;
            }
            var file = Path.Combine(ProgramFolder.Root, "import.pptx");
            source.SaveAs(file);
            source.Close();
            host.App.Presentations.Add();
            TestStyle.Install(host.App, ("ImportWizard.xml", Encoding.UTF8.GetBytes("<rendavo><layouts><layout name=\"Title Only\" pattern=\"^Title and Content$\"/></layouts></rendavo>")));
            try
            {
                // The style's only template is taken without asking; the deck comes from the file dialog.
                AddInHost.ChooseFile(file);
                host.Click("telteZo.ImportWizard.ShowImportWizard-1");
                var imported = host.App.ActivePresentation;
                Assert.Equal(new[] { "One", "Two" }, imported.Slides.Cast<Slide>().Select(s => s.Shapes.Title.TextFrame.TextRange.Text));
                Assert.All(imported.Slides.Cast<Slide>(), s => Assert.Equal("Title Only", s.CustomLayout.Name));
            }
            finally
            {
                TestStyle.Remove();
            }
        }
    }
}
