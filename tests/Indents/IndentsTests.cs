using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.Indents
{
    /// <summary>
    /// Bullets, numbering and indent levels from Indents.xml (no style is chosen, so the
    /// customization folder's file is read).
    /// </summary>
    [Collection("AddIn")]
    public class IndentsTests
    {
        private readonly AddInHost host;
        private readonly Shape box;

        public IndentsTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            host.App.ActiveWindow.View.GotoSlide(1);
            box = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 100, 100, 300, 100);
            // The carriage return makes two paragraphs. The box is selected because the commands
            // act on the selection.
            box.TextFrame.TextRange.Text = "First\rSecond";
            box.Select();
        }

        /// <summary>
        /// Paragraph numbers start at 1, as in the host's collections.
        /// </summary>
        private ParagraphFormat2 Paragraph(int n) => box.TextFrame2.TextRange.Paragraphs[n].ParagraphFormat;

        /// <summary>
        /// Runs the command with this Indents.xml in the customization folder; the style choice
        /// that comes first (no style is set) is cancelled.
        /// </summary>
        private void Run(string id, string mode)
        {
            var file = Path.Combine(Paths.Customization, "Indents.xml");
            // Level 1 is plain text, level 2 is a bullet with character 8226, and level 3 is
            // numbering. firstBulletLevel 2 is where bullet commands in simple mode go.
            File.WriteAllText(file, "<rendavo><levels mode=\"" + mode + "\" firstBulletLevel=\"2\">"
                + "<level index=\"1\"><text leftIndent=\"0\" firstLineIndent=\"0\"/></level>"
                + "<level index=\"2\"><bullet character=\"8226\" bulletIndent=\"0\" firstLineIndent=\"1\"/></level>"
                + "<level index=\"3\"><numbering style=\"3\"/></level></levels></rendavo>");
            // No style is set, so a style choice form opens first and would wait for input. The
            // timer closes the first visible one so the command goes on.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) => System.Windows.Forms.Application.OpenForms.OfType<telteZo.Styles.SelectStyleForm>().FirstOrDefault(f => f.Visible)?.Close();
            timer.Start();
            try
            {
                host.Click("telteZo.Indents." + id + "-1");
            }
            finally
            {
                // The timer and the file are removed even when the command throws, so the next
                // test writes its own Indents.xml.
                timer.Dispose();
                File.Delete(file);
            }
        }

        [Fact]
        public void IncreaseIndentLevelShowsTheBulletFromTheFirstBulletLevel()
        {
            Run("IncreaseIndentLevel", "simple");
            Assert.Equal(2, Paragraph(1).IndentLevel);
            Assert.Equal(MsoTriState.msoTrue, Paragraph(1).Bullet.Visible);
            Assert.Equal(MsoBulletType.msoBulletUnnumbered, Paragraph(1).Bullet.Type);
            Assert.Equal(8226, Paragraph(2).Bullet.Character);
            // Going back to level 1 hides the bullet, since level 1 defines text only.
            Run("DecreaseIndentLevel", "simple");
            Assert.Equal(1, Paragraph(2).IndentLevel);
            Assert.Equal(MsoTriState.msoFalse, Paragraph(2).Bullet.Visible);
        }

        [Fact]
        public void SetBulletInSimpleModeMovesToTheFirstLevelWithABullet()
        {
            Run("SetBullet", "simple");
            Assert.Equal(2, Paragraph(1).IndentLevel);
            Assert.Equal(2, Paragraph(2).IndentLevel);
        }

        [Fact]
        public void SetNumberingOutsideSimpleModeNumbersThePlainParagraphs()
        {
            Run("SetNumbering", "full");
            Assert.Equal(MsoBulletType.msoBulletNumbered, Paragraph(1).Bullet.Type);
            // Outside simple mode, numbering stays on the paragraph's level instead of moving it.
            Assert.Equal(1, Paragraph(1).IndentLevel);
        }

        [Fact]
        public void UseTextColorColoursTheBulletsLikeTheirText()
        {
            Run("UseTextColor", "simple");
            Assert.Equal(MsoTriState.msoTrue, Paragraph(1).Bullet.UseTextColor);
            Assert.Equal(MsoTriState.msoTrue, Paragraph(2).Bullet.UseTextColor);
        }

        [Fact]
        public void SetDefaultIndentsEachParagraphAsItsLevelSays()
        {
            box.TextFrame2.TextRange.Font.Size = 20;
            // This indent is not what level 1 defines, so SetDefault has to reset it to 0.
            Paragraph(1).LeftIndent = 50;
            Paragraph(2).IndentLevel = 2;
            Paragraph(2).Bullet.Visible = MsoTriState.msoTrue;
            Run("SetDefault", "simple");
            Assert.Equal(0f, Paragraph(1).LeftIndent);
            // The bullet level's first-line indent is one font size.
            Assert.Equal(new[] { 20f, -20f }, new[] { Paragraph(2).LeftIndent, Paragraph(2).FirstLineIndent });
            Assert.Equal(8226, Paragraph(2).Bullet.Character);
        }
    }
}
