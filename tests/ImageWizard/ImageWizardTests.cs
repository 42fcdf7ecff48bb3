using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Web.WebView2.WinForms;
using telteZo.Core;
using telteZo.Modules.ImageWizard;
using Tests.Start;
using Xunit;

namespace Tests.ImageWizard
{
    /// <summary>
    /// The image wizard: a site of the customization in the browser page, an image downloaded
    /// there and inserted on the slide.
    /// </summary>
    [Collection("AddIn")]
    public class ImageWizardTests
    {
        private readonly AddInHost host;

        public ImageWizardTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        [Fact]
        public void ADownloadedImageIsInsertedOnTheSlide()
        {
            var image = LocalSiteWithImage("a.svg");
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            host.App.ActiveWindow.View.GotoSlide(1);
            slide.Select();

            AddInHost.WhenFormOpens<ImageWizardForm>(form =>
            {
                // The user browses to the image once the page is ready, keeps it checked and
                // confirms.
                var steps = new Timer { Interval = 50 };
                steps.Tick += (s, e) =>
                {
                    var web = All(form).OfType<WebView2>().FirstOrDefault();
                    if (web?.CoreWebView2 == null)
                        return;
                    var download = All(form).OfType<ImageWizardDownload>().FirstOrDefault();
                    if (download == null)
                    {
                        web.CoreWebView2.Navigate(new Uri(image).AbsoluteUri);
                        return;
                    }
                    if (download.State != Microsoft.Web.WebView2.Core.CoreWebView2DownloadState.Completed)
                        return;
                    steps.Dispose();
                    download.Checked = true;
                    All(form).OfType<DevExpress.XtraEditors.SimpleButton>().Single(b => b.Name == "okButton").PerformClick();
                };
                steps.Start();
            });
            host.Click("telteZo.ImageWizard.ShowImageWizard-1", "Local");
            // The picture goes on the slide, into an empty picture or content placeholder if there is one.
            Assert.Single(slide.Shapes.Cast<Shape>(), sh => sh.Type == MsoShapeType.msoPicture || (sh.Type == MsoShapeType.msoPlaceholder && sh.PlaceholderFormat.ContainedType == MsoShapeType.msoPicture));
            Assert.Equal("Local images", host.AddIn.GetLabel(new AddInHost.RibbonControl("telteZo.ImageWizard.ShowImageWizard-1", "Local", null)));
        }

        [Fact]
        public void ATileMadeFromAFinishedDownloadShowsItsFile()
        {
            var image = LocalSiteWithImage("b.svg");
            var pres = host.App.Presentations.Add();
            pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]).Select();
            string downloaded = null, shown = null;
            AddInHost.WhenFormOpens<ImageWizardForm>(form =>
            {
                // Once the page is ready the image is downloaded, and a tile is made from the
                // finished download; the form is then closed, its download discarded.
                var steps = new Timer { Interval = 50 };
                steps.Tick += (s, e) =>
                {
                    var web = All(form).OfType<WebView2>().FirstOrDefault();
                    if (web?.CoreWebView2 == null)
                        return;
                    steps.Dispose();
                    Microsoft.Web.WebView2.Core.CoreWebView2DownloadOperation finished = null;
                    web.CoreWebView2.DownloadStarting += (_, d) => finished = d.DownloadOperation;
                    web.CoreWebView2.Navigate(new Uri(image).AbsoluteUri);
                    downloaded = finished.ResultFilePath;
                    using (var tile = new ImageWizardDownload(finished))
                        shown = tile.FilePath;
                    AddInHost.WhenFormOpens<telteZo.Forms.Message>(question => question.DialogResult = DialogResult.Yes);
                    form.Close();
                };
                steps.Start();
            });
            host.Click("telteZo.ImageWizard.ShowImageWizard-1", "Local");
            Assert.EndsWith(".svg", downloaded);
            Assert.Equal(downloaded, shown);
        }

        /// <summary>
        /// Offers the site "Local" in the image wizard and writes an image of that name for the
        /// user to browse to; returns its path.
        /// </summary>
        private static string LocalSiteWithImage(string name)
        {
            File.WriteAllText(Path.Combine(ProgramFolder.Customization, "ImageWizard.xml"), "<rendavo><sites><site url=\"http://127.0.0.1:9/\" name=\"Local\" label=\"Local images\"/></sites></rendavo>");
            // An SVG: Mono's GDI+ can't open the program's '\' paths, the SVG library reads them.
            var image = Path.Combine(ProgramFolder.Root, name);
            File.WriteAllText(image, "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"40\" height=\"20\"><rect width=\"40\" height=\"20\" fill=\"red\"/></svg>");
            return image;
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (var grandChild in All(child))
                    yield return grandChild;
            }
        }
    }
}
