using System.IO;
using System.Linq;
using System.Xml;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using telteZo.Core;
using telteZo.Modules.TextWizard;
using Tests.Start;
using Xunit;
using Message = telteZo.Forms.Message;

namespace Tests.TextWizard
{
    /// <summary>
    /// My Texts: the selected text saved as a snippet of a new set, entries renamed and deleted,
    /// a snippet of the style pasted at the caret.
    /// </summary>
    [Collection("AddIn")]
    public class TextWizardTests
    {
        private readonly AddInHost host;

        public TextWizardTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        [Fact]
        public void AddTheSelectedTextToMyTexts()
        {
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            var box = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 200, 50);
            box.TextFrame.TextRange.Text = "Hello world";
            box.TextFrame.TextRange.Characters(1, 5).Select();
            AddInHost.WhenFormOpens<AddToMyTextsForm>(form =>
            {
                form.Controls.Find("NameEdit", true).OfType<TextEdit>().Single().Text = "N";
                form.Controls.Find("GroupEdit", true).OfType<ComboBoxEdit>().Single().Text = "G";
                form.Controls.Find("OkButton", true).OfType<SimpleButton>().Single().PerformClick();
            });
            host.Click("telteZo.TextWizard.AddToMyTexts-1");
            var doc = new XmlDocument();
            doc.Load(telteZo.Modules.TextWizard.TextWizard.MyTextsXmlPath);
            var snippet = (XmlElement)doc.SelectSingleNode("/rendavo/set/snippet[last()]");
            Assert.Equal("Hello", snippet.InnerText);
            Assert.NotEmpty(snippet.GetAttribute("id"));
            Assert.Contains("N", snippet.Attributes.Cast<XmlAttribute>().Where(a => a.Name.StartsWith("name")).Select(a => a.Value));
            Assert.Contains("G", ((XmlElement)snippet.ParentNode).Attributes.Cast<XmlAttribute>().Where(a => a.Name.StartsWith("name")).Select(a => a.Value));
        }

        [Fact]
        public void ATypedSizeThatIsNoNumberIsLeftOutOfTheSnippet()
        {
            var pres = host.App.Presentations.Add();
            var box = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]).Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 200, 50);
            box.TextFrame.TextRange.Text = "Sized";
            box.TextFrame.TextRange.Select();
            AddInHost.WhenFormOpens<AddToMyTextsForm>(form =>
            {
                form.Controls.Find("NameEdit", true).OfType<TextEdit>().Single().Text = "S";
                form.Controls.Find("GroupEdit", true).OfType<ComboBoxEdit>().Single().Text = "G";
                form.Controls.Find("SaveFontSize", true).OfType<CheckEdit>().Single().Checked = true;
                var size = form.Controls.Find("FontSize", true).OfType<ComboBoxEdit>().Single();
                size.SelectedIndex = -1;
                size.Text = "big";
                form.Controls.Find("OkButton", true).OfType<SimpleButton>().Single().PerformClick();
            });
            host.Click("telteZo.TextWizard.AddToMyTexts-1");
            var doc = new XmlDocument();
            doc.Load(telteZo.Modules.TextWizard.TextWizard.MyTextsXmlPath);
            var snippet = (XmlElement)doc.SelectSingleNode("/rendavo/set/snippet[last()]");
            Assert.Equal("Sized", snippet.InnerText);
            Assert.False(snippet.HasAttribute("fontSize"));
        }

        [Fact]
        public void MyTextsEntriesAreRenamedAndDeleted()
        {
            host.App.Presentations.Add();
            var file = telteZo.Modules.TextWizard.TextWizard.MyTextsXmlPath;
            var kept = File.Exists(file) ? File.ReadAllText(file) : null;
            File.WriteAllText(file, "<rendavo><set name=\"G\" id=\"g1\"><snippet name=\"A\" id=\"s1\">aaa</snippet><snippet name=\"B\" id=\"s2\">bbb</snippet></set></rendavo>");
            try
            {
                AddInHost.WhenFormOpens<ManageMyTextsForm>(form =>
                {
                    var tree = form.Controls.Find("ElementList", true).OfType<DevExpress.XtraTreeList.TreeList>().Single();
                    tree.FocusedNode = tree.Nodes[0].Nodes[1];
                    AddInHost.WhenFormOpens<Message>(m => m.DialogResult = System.Windows.Forms.DialogResult.Yes);
                    form.Controls.Find("DeleteButton", true).OfType<SimpleButton>().Single().PerformClick();
                    tree.FocusedNode = tree.Nodes[0].Nodes[0];
                    tree.FocusedNode.SetValue(0, "A2");
                    form.Controls.Find("OkButton", true).OfType<SimpleButton>().Single().PerformClick();
                });
                host.Click("telteZo.TextWizard.ManageMyTexts-1");
                var doc = new XmlDocument();
                doc.Load(file);
                var snippets = doc.SelectNodes("/rendavo/set/snippet").Cast<XmlElement>().ToArray();
                Assert.Equal(new[] { "s1" }, snippets.Select(e => e.GetAttribute("id")));
                Assert.Equal("aaa", snippets[0].InnerText);
                Assert.Contains("A2", snippets[0].Attributes.Cast<XmlAttribute>().Where(a => a.Name.StartsWith("name")).Select(a => a.Value));
            }
            finally
            {
                if (kept == null) File.Delete(file); else File.WriteAllText(file, kept);
            }
        }

        [Fact]
        public void ASnippetOfTheStyleGoesInAtTheCaret()
        {
            TestStyle.Install(host.App, ("TextWizard.xml", System.Text.Encoding.UTF8.GetBytes("<rendavo><snippet name=\"Abc\">ABC</snippet></rendavo>")));
            try
            {
                var pres = host.App.Presentations.Add();
                var box = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]).Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 200, 50);
                box.TextFrame.TextRange.Text = "Hello world";
                box.TextFrame.TextRange.Characters(7, 0).Select();
                var module = telteZo.TaskPaneManager.GetCurrentTaskPane().Modules["TextWizard"];
                var button = (telteZo.Controls.TaskPaneDropButton)module.FindControl("ShowTextWizard");
                module.Execute("ShowTextWizard", button, "");
                button.DropMenu.Close();
                button.DropMenu.Items.Cast<System.Windows.Forms.ToolStripItem>().Single(i => i.Text == "Abc").PerformClick();
                Assert.Equal("Hello ABCworld", box.TextFrame.TextRange.Text);
                Assert.Equal(10, host.App.ActiveWindow.Selection.TextRange.Start);
            }
            finally
            {
                TestStyle.Remove();
            }
        }
    }
}
