using System.IO;
using System.Linq;
using System.Text;
using System.Reflection;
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
            TestStyle.Install(host.App, ("ImportWizard.xml", Encoding.UTF8.GetBytes("<rendavo><layouts><layout name=\"Title Only\" pattern=\"^Title and Content$\"/></layouts></rendavo>")));
            try
            {
                // The file dialog's filter is one of the code's hidden strings, so the import
                // starts where the dialog hands over the chosen file.
                var module = Globals.AllModules["ImportWizard"];
                var template = telteZo.Styles.StyleManager.Styles["Test"].Templates.Single();
                module.GetType().GetMethod("Import", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(module, new object[] { file, template });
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
