using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using PdfSharp.Pdf.IO;
using telteZo.Core;
using telteZo.Modules.ExtractSlides;
using Tests.Start;
using Xunit;
using Message = telteZo.Forms.Message;
using PPT = Microsoft.Office.Interop.PowerPoint;

namespace Tests.ExtractSlides
{
    /// <summary>
    /// ExtractSlides on the stand-in PowerPoint: a copy of the selected slides as a deck, the deck
    /// as a protected PDF on the clipboard, the e-mail size limit, and the policy's document
    /// properties written before a save.
    /// </summary>
    [Collection("AddIn")]
    public class ExtractSlidesTests
    {
        private readonly AddInHost host;
        /// <summary>
        /// Holds an exception caught inside a dialog handler, which cannot throw back into the
        /// test; each test asserts it is still null after its click.
        /// </summary>
        private Exception failed;

        public ExtractSlidesTests(AddInHost host)
        {
            this.host = host;
            // xUnit makes a new instance for every test, so every test starts with a valid
            // licence.
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        /// <summary>
        /// Single throws if the name matches no control or more than one, including controls nested
        /// in containers.
        /// </summary>
        private static T Find<T>(Control form, string name) where T : Control => form.Controls.Find(name, true).OfType<T>().Single();

        /// <summary>A control of the form by its field (some sit on tab pages not shown).</summary>
        private static T Field<T>(Form form, string name) => (T)form.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(form);

        private PPT.Presentation NewDeck(int slides)
        {
            var pres = host.App.Presentations.Add();
            // Slide indexes start at 1, so slide i is always added at the end.
            for (int i = 1; i <= slides; i++)
                pres.Slides.AddSlide(i, pres.SlideMaster.CustomLayouts[1]);
            return pres;
        }

        /// <summary>Fills in the save options (file name, folder, format) and clicks OK; the dialog is closed whatever happens.</summary>
        private void SaveAs(string folder, string name, string formatRadio)
        {
            // The handler must be registered before the click that opens the dialog.
            AddInHost.WhenFormOpens<SaveOptionsForm>(form =>
            {
                try
                {
                    Field<CheckEdit>(form, formatRadio).Checked = true;
                    Field<Control>(form, "LocationEdit").Text = folder;
                    Field<TextEdit>(form, "FileNameEdit").Text = name;
                    Field<SimpleButton>(form, "OkButton").PerformClick();
                }
                catch (Exception ex)
                {
                    // Closing the form lets the click return; the test then fails on the stored
                    // exception.
                    failed = ex;
                    form.Close();
                }
            });
        }

        [Fact]
        public void SelectedSlidesAreSavedAsACopyWithOnlyThoseSlides()
        {
            var pres = NewDeck(4);
            // IDs, not indexes, are compared: in the copy the selected slides become slides 1 and
            // 2.
            var ids = new[] { pres.Slides[2].SlideID, pres.Slides[3].SlideID };
            pres.Slides.Range(new object[] { 2, 3 }).Select();
            var folder = Path.Combine(ProgramFolder.Root, "Extract");
            SaveAs(folder, "X.pptx", "PptxRadio");
            host.Click("telteZo.ExtractSlides.SaveSelectedSlides-1");
            Assert.Null(failed);

            var copy = host.App.ActivePresentation;
            try
            {
                Assert.Equal(Path.Combine(folder, "X.pptx"), copy.FullName);
                Assert.Equal(ids, copy.Slides.Cast<PPT.Slide>().Select(s => s.SlideID));
                // The copy is a separate presentation; the source keeps all four slides.
                Assert.Equal(4, pres.Slides.Count);
                Assert.True(File.Exists(copy.FullName));
            }
            finally
            {
                // Closed even when an assertion fails, so the copy does not stay active for the
                // next test in the collection.
                copy.Close();
            }
        }

        [Fact]
        public void TheDeckIsSavedAsPptxAndPdf()
        {
            NewDeck(3);
            var folder = Path.Combine(ProgramFolder.Root, "Both");
            SaveAs(folder, "Y.pptx", "PptxAndPdfRadio");
            // The PDF is then shown by the shell, which can't open it here (Mono: access denied): the error report is closed.
            AddInHost.WhenFormOpens<telteZo.Forms.ErrorReport>(form => form.Close());
            host.Click("telteZo.ExtractSlides.SavePresentation-1");
            Assert.Null(failed);

            var copy = host.App.ActivePresentation;
            Assert.Equal(Path.Combine(folder, "Y.pptx"), copy.FullName);
            Assert.Equal(3, copy.Slides.Count);
            // The PDF takes the base name of the .pptx and lands in the same folder.
            using (var pdf = PdfReader.Open(Path.Combine(folder, "Y.pdf"), PdfDocumentOpenMode.Import))
            {
                Assert.Equal(3, pdf.PageCount);
            }
        }

        [Fact]
        public void ProtectedPdfOnTheClipboardOpensOnlyWithItsPassword()
        {
            NewDeck(2);
            SaveAs(ProgramFolder.Root, "Deck.pdf", "ProtectedPdfRadio");
            AddInHost.WhenFormOpens<ProtectPdfForm>(form =>
            {
                Find<TextEdit>(form, "UserPasswordEdit").Text = "secret";
                form.DialogResult = DialogResult.OK;
            });
            host.Click("telteZo.ExtractSlides.SavePresentationToClipboard-1");
            Assert.Null(failed);

            var files = Clipboard.GetFileDropList().Cast<string>().ToArray();
            Assert.Single(files);
            Assert.Equal("Deck.pdf", Path.GetFileName(files[0]));
            // Without the password opening must fail; the exception type is not pinned down.
            Assert.ThrowsAny<Exception>(() => PdfReader.Open(files[0], PdfDocumentOpenMode.Import).Dispose());
            using (var pdf = PdfReader.Open(files[0], "secret", PdfDocumentOpenMode.Import))
            {
                Assert.Equal(2, pdf.PageCount);
            }
        }

        [Fact]
        public void MailAttachmentOverTheSizeLimitIsRefused()
        {
            NewDeck(1);
            // Deleted in finally, so later tests read the default limit.
            Settings.Write("emailSizeLimit", 1);
            string message = null;
            try
            {
                SaveAs(ProgramFolder.Root, "Mail.pptx", "PptxRadio");
                AddInHost.WhenFormOpens<Message>(form =>
                {
                    message = Find<LabelControl>(form, "TextLabel").Text;
                    form.DialogResult = DialogResult.OK;
                });
                host.Click("telteZo.ExtractSlides.EmailPresentation-1");
            }
            finally
            {
                Settings.Delete("emailSizeLimit");
            }
            Assert.Null(failed);
            Assert.Equal("CheckAttachmentSize_Info", message);
            // Refused means no drag-attachments window was left open.
            Assert.Empty(System.Windows.Forms.Application.OpenForms.OfType<telteZo.Forms.DragAttachments>());
        }

        [Fact]
        public void PolicyPropertiesAreWrittenBeforeSave()
        {
            var pres = NewDeck(1);
            // Company and auto-apply carry policy="1"; Manager has no policy attribute, so Boss
            // must not be written.
            ProgramFolder.Write("<setting name=\"saveDefaultAutoApplyBeforeSave\" value=\"1\" policy=\"1\"/><setting name=\"saveDefaultCompany\" value=\"ACME\" policy=\"1\"/><setting name=\"saveDefaultManager\" value=\"Boss\"/>");
            try
            {
                pres.SaveAs(Path.Combine(ProgramFolder.Root, "Policy.pptx"));
            }
            finally
            {
                // Reset even when SaveAs throws, so the policy does not reach later tests.
                ProgramFolder.Write("");
            }
            Assert.Equal("ACME", pres.BuiltInDocumentProperties["Company"].Value);
            Assert.NotEqual("Boss", pres.BuiltInDocumentProperties["Manager"].Value);
        }
    }
}
