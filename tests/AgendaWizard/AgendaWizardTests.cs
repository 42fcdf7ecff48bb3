using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using telteZo.Modules.AgendaWizard;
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
                // Slides are named S1, S2, and so on; Order strips the "S".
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
            // The moved slides keep their order.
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

        [Fact]
        public void HiddenSlidesBehindTheBackupSlideStay()
        {
            var pres = NewPresentation(6);
            // Slide 5 is the agenda's backup slide "B".
            pres.Tags.Add("RENDAVO_AGENDAWIZARD", "<rendavo><contents><agenda backupSlideId=\"B\"/></contents></rendavo>");
            // PowerPoint matches tag names regardless of case, so the different spellings in these
            // tests name the same tags.
            pres.Slides[5].Tags.Add("rendavo_slideId", "B");
            pres.Slides[2].SlideShowTransition.Hidden = MsoTriState.msoTrue;
            pres.Slides[6].SlideShowTransition.Hidden = MsoTriState.msoTrue;
            pres.Slides[1].Select();
            host.Click("telteZo.AgendaWizard.MoveAllHiddenSlidesToEndOfPresentation-1");
            // The hidden slide 6, behind the backup slide, stays where it is; slide 2 still moves
            // to the end.
            Assert.Equal("1,3,4,5,6,2", Order(pres));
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
            // With the first number 0, the slide at index 3 shows page 2.
            pres.PageSetup.FirstSlideNumber = 0;
            var number = pres.Slides[1].Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 50, 20);
            number.Tags.Add("rendavo_agendaWizard", "item_" + Id1 + "_PageNo");
            number.Tags.Add("rendavo_agendaWizard_pageNoFormat", "p. %pageNo%");
            // The agenda slide moves, and the page number has to follow it.
            pres.Slides[1].MoveTo(3);
            host.Click("telteZo.AgendaWizard.UpdatePageNumbers-1");
            Assert.Equal("p. 2", number.TextFrame.TextRange.Text);
        }

        [Fact]
        public void TitleIndicatorsNumberTheTopicSlides()
        {
            var pres = AgendaDeck("<indicators><indicator type=\"4\" layoutPattern=\".*\"/></indicators>", "createIndicators=\"1\"");
            // Without this tag the indicators are not updated; see
            // IndicatorsAreNotUpdatedWithoutTheirTag.
            pres.Tags.Add("rendavo_agendawizard_indicators", "1");
            pres.Slides[2].Shapes.Title.TextFrame.TextRange.Text = "Topic";
            host.Click("telteZo.AgendaWizard.UpdateIndicators-1");
            // Slide 2 follows the agenda slide of item 1, so its title gets "1 | " from
            // itemNoFormats "{1}".
            Assert.Equal("1 | Topic", pres.Slides[2].Shapes.Title.TextFrame.TextRange.Text);
        }

        /// <summary>The style's agenda layout: item number and topic columns, one case per level.</summary>
        private const string Layouts = "<rendavo><layouts><layout id=\"L\" name=\"Standard\">"
            + "<agenda name=\"Agenda\" title=\"Agenda\" createBackupSlide=\"0\"/>"
            + "<position left=\"50\" top=\"100\" width=\"600\" height=\"350\"/>"
            + "<settings customLayoutIndex=\"3\" itemNoFormats=\"{1}¦{1}.{2}\"/>"
            + "<standard><font name=\"Arial\" size=\"14\"/></standard>"
            + "<columns><column field=\"itemno\" fixedWidth=\"30\"/><column field=\"topic\" minWidth=\"200\"/>"
            + "<column field=\"responsible\" checked=\"0\"/><column field=\"freecolumn\" checked=\"0\"/>"
            + "<column field=\"timeslot\" checked=\"0\"/><column field=\"pageno\" checked=\"0\"/></columns>"
            + "<cases><case level=\"1\"><element field=\"itemno\" type=\"textbox\"/><element field=\"topic\" type=\"textbox\"/></case>"
            + "<case level=\"1\" selected=\"1\"><element field=\"itemno\" type=\"textbox\"/><element field=\"topic\" type=\"textbox\"><font bold=\"1\"/></element></case></cases>"
            + "</layout></layouts></rendavo>";

        private static T Find<T>(Control form, string name) where T : Control => form.Controls.Find(name, true).OfType<T>().Single();

        /// <summary>
        /// Runs the command with AgendaWizard.xml in the customization folder; the style choices
        /// (no style is set) are cancelled, and the wizard is filled in by the action.
        /// </summary>
        private void RunWizard(string id, Action<AgendaWizardForm> fill)
        {
            var file = Path.Combine(Paths.Customization, "AgendaWizard.xml");
            // Removed in finally, so later tests do not see the file.
            File.WriteAllText(file, Layouts);
            var timer = new Timer { Interval = 50 };
            // The timer closes the style chooser whenever it shows, because it opens at a point
            // the test cannot wait for.
            timer.Tick += (s, e) => System.Windows.Forms.Application.OpenForms.OfType<telteZo.Styles.SelectStyleForm>().FirstOrDefault(f => f.Visible)?.Close();
            timer.Start();
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form => form.DialogResult = DialogResult.OK);
            AddInHost.WhenFormOpens(fill);
            try
            {
                host.Click("telteZo.AgendaWizard." + id + "-1");
            }
            finally
            {
                timer.Dispose();
                File.Delete(file);
            }
        }

        private static TextRange[] Topics(Slide slide) => slide.Shapes.Cast<Shape>().Where(s => s.Tags["rendavo_agendaWizard"].EndsWith("_Topic")).OrderBy(s => s.Top).Select(s => s.TextFrame.TextRange).ToArray();

        [Fact]
        public void TheWizardCreatesAnAgendaSlidePerItem()
        {
            var pres = NewPresentation(2);
            pres.Slides[1].Select();
            RunWizard("ShowAgendaWizard", form =>
            {
                var view = (GridView)Find<GridControl>(form, "Contents").MainView;
                foreach (var topic in new[] { "Intro", "Plan" })
                {
                    view.AddNewRow();
                    view.SetRowCellValue(view.FocusedRowHandle, "Topic", topic);
                }
                Find<SimpleButton>(form, "OkButton").PerformClick();
            });
            // One agenda slide per item at the end; each lists both topics and shows its own in bold.
            var agendaSlides = pres.Slides.Cast<Slide>().Where(s => s.Tags["rendavo_slideID"] != "").ToList();
            // The two agenda slides follow the two existing slides.
            Assert.Equal(new[] { 3, 4 }, agendaSlides.Select(s => s.SlideIndex));
            Assert.Equal(new[] { "Intro", "Plan" }, Topics(agendaSlides[1]).Select(t => t.Text));
            // Each agenda slide shows only its own topic in bold.
            Assert.Equal(new[] { "Intro" }, Topics(agendaSlides[0]).Where(t => t.Font.Bold == MsoTriState.msoTrue).Select(t => t.Text));
            Assert.Equal(new[] { "Plan" }, Topics(agendaSlides[1]).Where(t => t.Font.Bold == MsoTriState.msoTrue).Select(t => t.Text));
            Assert.Contains("topic=\"Plan\"", pres.Tags["rendavo_AgendaWizard"]);
        }

        [Fact]
        public void IndicatorsAreNotUpdatedWithoutTheirTag()
        {
            var pres = AgendaDeck("<indicators><indicator type=\"4\" layoutPattern=\".*\"/></indicators>", "createIndicators=\"1\"");
            pres.Slides[2].Shapes.Title.TextFrame.TextRange.Text = "Topic";
            bool told = false;
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form => { told = true; form.DialogResult = DialogResult.OK; });
            host.Click("telteZo.AgendaWizard.UpdateIndicators-1");
            // A message tells the user, and the title stays as it was.
            Assert.True(told);
            Assert.Equal("Topic", pres.Slides[2].Shapes.Title.TextFrame.TextRange.Text);
        }

        [Fact]
        public void AnAgendaOfThisAddInIsNotConverted()
        {
            var pres = AgendaDeck("", "");
            // The deck already has this add-in's agenda, so the third-party tag is left alone.
            pres.Slides[2].Tags.Add("VCTAGENDAPAGE", "1");
            bool told = false;
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form => { told = true; form.DialogResult = DialogResult.OK; });
            host.Click("telteZo.AgendaWizard.Convert3rdPartyAgenda-1");
            Assert.True(told);
            Assert.Equal("1", pres.Slides[2].Tags["VCTAGENDAPAGE"]);
        }

        [Fact]
        public void AThirdPartyAgendaIsConvertedWithLevelsFromItsIndents()
        {
            var pres = NewPresentation(3);
            foreach (int page in new[] { 1, 3 })
            {
                var slide = pres.Slides[page];
                slide.Tags.Add("VCTAGENDAPAGE", page.ToString());
                slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 10, 10).Name = "VctAgFrame";
                int item = 0;
                // Indents 0, 18 and 0 give levels 1, 2 and 1; the second item becomes a child of
                // the first.
                foreach (var indent in new[] { 0f, 18f, 0f })
                {
                    var box = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 50, 100 + 30 * item, 300, 20);
                    box.Tags.Add("VCTAGENDAITEM", (++item).ToString());
                    box.Tags.Add("VCTAGENDATEXTPOS", "Topic " + item);
                    box.TextFrame2.TextRange.Text = "Topic " + item;
                    box.TextFrame2.TextRange.ParagraphFormat.LeftIndent = indent;
                }
            }
            pres.Slides[1].Select();
            // The conversion is already stored before the wizard opens, so cancelling the wizard
            // keeps it.
            RunWizard("Convert3rdPartyAgenda", form => form.DialogResult = DialogResult.Cancel);
            var xml = new System.Xml.XmlDocument();
            xml.LoadXml(pres.Tags["rendavo_AgendaWizard"]);
            var items = xml.SelectNodes("//items/item").Cast<System.Xml.XmlElement>().ToList();
            Assert.Equal("Topic 1,Topic 2,Topic 3", string.Join(",", items.Select(i => i.GetAttribute("topic"))));
            Assert.Equal("1,2,1", string.Join(",", items.Select(i => i.GetAttribute("level"))));
            Assert.Equal(items[0].GetAttribute("id"), items[1].GetAttribute("parentId"));
            // Only the level-1 items get an agenda slide of their own.
            Assert.Equal("1,0,1", string.Join(",", items.Select(i => i.GetAttribute("generateAgendaSlide"))));
            // The agenda pages are tagged with their items' slide ids and lose the third-party shapes.
            Assert.Equal(items[2].GetAttribute("agendaSlideId"), pres.Slides[3].Tags["RENDAVO_SLIDEID"]);
            Assert.DoesNotContain(pres.Slides[1].Shapes.Cast<Shape>(), s => s.Name == "VctAgFrame" || s.Tags["VCTAGENDAITEM"] != "");
            Assert.Equal("", pres.Slides[1].Tags["VCTAGENDAPAGE"]);
        }
    }
}
