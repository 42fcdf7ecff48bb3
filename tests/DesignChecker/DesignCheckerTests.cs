using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using telteZo.Modules.DesignChecker.Findings;
using Tests.Start;
using Xunit;

namespace Tests.DesignChecker
{
    /// <summary>
    /// The design check and the removal commands. No style is chosen, so the customization
    /// folder's Check.xml is read and each style choice on the way is cancelled.
    /// </summary>
    [Collection("AddIn")]
    public class DesignCheckerTests
    {
        private readonly AddInHost host;
        private readonly Presentation pres;
        private readonly Slide slide;

        public DesignCheckerTests(AddInHost host)
        {
            this.host = host;
            // Each test starts with a valid licence status and a new presentation holding one
            // slide of the first layout. That slide is shown, so it is the current slide.
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
            pres = host.App.Presentations.Add();
            slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            host.App.ActiveWindow.View.GotoSlide(1);
        }

        /// <summary>
        /// Clicks the command with the shipped Check.xml in the customization folder, answering its
        /// question (if any) with the given button and the message after it with OK.
        /// </summary>
        private void Run(string id, DialogResult answer = DialogResult.None)
        {
            // Command ids take the form "telteZo.DesignChecker.<id>-1".
            Run(() => host.Click("telteZo.DesignChecker." + id + "-1"), answer, true);
        }

        private void Run(Action action, DialogResult answer, bool info)
        {
            var file = Path.Combine(Paths.Customization, "Check.xml");
            // The shipped Check.xml is copied from the test binaries over any file already there.
            // It is deleted again in the finally block so later tests do not read it.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "Customization", "Check.xml"), file, true);
            // Every 50 ms a visible style choice form is closed, which cancels it. The timer ticks
            // on the UI thread while a modal form pumps messages.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) => System.Windows.Forms.Application.OpenForms.OfType<telteZo.Styles.SelectStyleForm>().FirstOrDefault(f => f.Visible)?.Close();
            timer.Start();
            if (answer != DialogResult.None)
            {
                AddInHost.WhenFormOpens<telteZo.Forms.Message>(question =>
                {
                    // The handler for the message that follows is registered inside the question's
                    // handler, before the question closes. The filter keeps it from catching the
                    // question itself.
                    if (info) AddInHost.WhenFormOpens<telteZo.Forms.Message>(f => f.DialogResult = DialogResult.OK, f => f != question);
                    question.DialogResult = answer;
                });
            }
            try
            {
                action();
            }
            finally
            {
                // Disposing the timer stops it from closing style forms in later tests.
                timer.Dispose();
                File.Delete(file);
            }
        }

        /// <summary>
        /// Returns the first match at any depth. It throws if there is none.
        /// </summary>
        private static Control Find(Control parent, string name) => parent.Controls.Find(name, true)[0];

        private Control PaneControl => (Control)telteZo.Modules.DesignChecker.DesignChecker.GetCurrentTaskPane().ContentControl;

        /// <summary>
        /// A new wrapper is built on every access, so it always reads the current task pane.
        /// </summary>
        private CheckPane Pane => new CheckPane(PaneControl);

        /// <summary>
        /// The findings tree of the check pane, and its buttons as the user clicks them.
        /// </summary>
        private class CheckPane
        {
            private readonly TreeList tree;

            public CheckPane(Control pane)
            {
                tree = (TreeList)Find(pane, "FindingsTree");
            }

            /// <summary>
            /// Only visible nodes count, and group nodes are skipped.
            /// </summary>
            public Finding[] Findings => tree.AllNodes().Where(n => n.Visible).Select(n => n.GetValue("FindingsFindingColumn")).OfType<Finding>().Where(f => !(f is FindingGroup)).ToArray();

            public void Click(Finding finding, string caption)
            {
                // The finding's node is focused first, because the button acts on the focused row.
                // The button is found by the caption of its first button.
                tree.FocusedNode = tree.AllNodes().First(n => n.GetValue("FindingsFindingColumn") == finding);
                var edit = tree.RepositoryItems.OfType<RepositoryItemButtonEdit>().First(r => r.Buttons.Count > 0 && r.Buttons[0].Caption == caption);
                edit.RaiseButtonClick(edit, new ButtonPressedEventArgs(edit.Buttons[0]));
            }
        }

        [Fact]
        public void CheckCurrentSlideFindsTheDistortedOvalOnly()
        {
            // Only the 100 × 80 oval is distorted. The 50 × 50 oval and the rectangle must give no
            // finding.
            slide.Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 10, 10, 100, 80);
            slide.Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 200, 10, 50, 50);
            slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 200, 100, 80);
            slide.Select();
            Run("CheckCurrentSlide");
            var finding = Assert.Single(Pane.Findings);
            Assert.IsType<OvalFinding>(finding);
            Assert.Equal("w=100.0 pt, h=80.0 pt", finding.Label);
            Assert.Equal(3, finding.FixOptions.Count);
        }

        [Fact]
        public void CheckCompletePresentationFindsUnderlinedTextWhichFixRemovesAndUndoRestores()
        {
            var second = pres.Slides.AddSlide(2, pres.SlideMaster.CustomLayouts[1]);
            var box = second.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 300, 50);
            box.TextFrame.TextRange.Text = "plain underlined";
            // Starting at character 7, ten characters cover exactly "underlined" in "plain
            // underlined".
            box.TextFrame2.TextRange.get_Characters(7, 10).Font.UnderlineStyle = MsoTextUnderlineType.msoUnderlineSingleLine;
            Run("CheckCompletePresentation");
            var finding = Assert.IsType<FontUnderlineFinding>(Assert.Single(Pane.Findings));
            Assert.Equal("underlined", finding.TextRange.Text);

            // Fix and then Undo run on the same finding and must restore the underline.
            Pane.Click(finding, "FixEdit_Button_Caption");
            Assert.Equal(MsoTextUnderlineType.msoNoUnderline, box.TextFrame2.TextRange.get_Characters(7, 10).Font.UnderlineStyle);
            Pane.Click(finding, "UndoEdit_Button_Caption");
            Assert.Equal(MsoTextUnderlineType.msoUnderlineSingleLine, box.TextFrame2.TextRange.get_Characters(7, 10).Font.UnderlineStyle);
        }

        [Fact]
        public void APatternWithoutGroupsReportsItsHit()
        {
            var box = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 300, 50);
            box.TextFrame.TextRange.Text = "one  two";
            // Run would overwrite this file with the shipped Check.xml, so the command is clicked
            // directly. The pattern "  +" has no groups, so the whole hit "  " becomes the
            // finding's range.
            var file = Path.Combine(Paths.Customization, "Check.xml");
            File.WriteAllText(file, "<rendavo><category id=\"Text\"><rule id=\"ExcessSpaces\" level=\"2\"><patterns><pattern id=\"1\" replace=\" \">  +</pattern></patterns></rule></category></rendavo>");
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) => System.Windows.Forms.Application.OpenForms.OfType<telteZo.Styles.SelectStyleForm>().FirstOrDefault(f => f.Visible)?.Close();
            timer.Start();
            try
            {
                host.Click("telteZo.DesignChecker.CheckCompletePresentation-1");
            }
            finally
            {
                timer.Dispose();
                File.Delete(file);
            }
            var finding = Assert.IsType<TextRangeFinding>(Assert.Single(Pane.Findings));
            Assert.Equal("  ", finding.TextRange.Text);
        }

        [Fact]
        public void AddProfileStoresItWithEveryRuleInTheUsersCheckXml()
        {
            // This opens the pane, and the profile name dialog is answered with "P1".
            Run("ShowDesignChecker");
            var menu = (DevExpress.Utils.Menu.DXPopupMenu)((DevExpress.XtraEditors.DropDownButton)Find(PaneControl, "ProfileSettingsButton")).DropDownControl;
            AddInHost.WhenFormOpens<telteZo.Forms.TextInput>(form =>
            {
                Find(form, "InputEdit").Text = "P1";
                form.DialogResult = DialogResult.OK;
            });
            var user = Path.Combine(Paths.User, "Check.xml");
            try
            {
                menu.Items.Cast<DevExpress.Utils.Menu.DXMenuItem>().First(i => i.Caption == "AddProfileButton_Caption").GenerateClickEvent();
                var profile = System.Xml.Linq.XDocument.Load(user).Root.Element("profile");
                Assert.Equal("P1", (string)profile.Attribute("name"));
                // The new profile lists every rule of the shipped Check.xml, expected here as
                // these two in this order.
                Assert.Equal(new[] { "Ovals", "FontUnderline" }, profile.Elements("rule").Select(r => (string)r.Attribute("id")));
                Assert.Equal("P1", Find(PaneControl, "ProfileCombo").Text);
            }
            finally
            {
                // The user's Check.xml written by the profile is removed so later tests start
                // without it.
                File.Delete(user);
            }
        }

        [Fact]
        public void ClosingAPresentationOfAStyleWithChecksOffersTheCheckAndStaysOpen()
        {
            slide.Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 10, 10, 100, 80);
            // A style "dc" is registered and the presentation is tagged with it. Together with
            // checkBeforeClosing this makes closing offer the check.
            var xStyle = new System.Xml.XmlDocument().CreateElement("style");
            xStyle.SetAttribute("id", "dc");
            xStyle.SetAttribute("name", "dc");
            xStyle.SetAttribute("layoutIndex", "1");
            telteZo.Styles.StyleManager.Styles["dc"] = new telteZo.Styles.Style(xStyle, false);
            pres.Tags.Add(telteZo.Styles.StyleManager.STYLE_TAG, "dc");
            Settings.Write("checkBeforeClosing", true);
            try
            {
                // Yes accepts the check. No message follows, so no second answer is registered.
                Run(() => pres.Close(), DialogResult.Yes, false);
            }
            finally
            {
                // The setting and the style are reset even on failure, so later tests close
                // presentations without the check.
                Settings.Write("checkBeforeClosing", false);
                telteZo.Styles.StyleManager.Styles.Remove("dc");
            }
            // After the check is accepted the presentation stays open, and the pane shows its
            // findings.
            Assert.Contains(pres, host.App.Presentations.Cast<Presentation>());
            Assert.IsType<OvalFinding>(Assert.Single(Pane.Findings));
        }

        [Fact]
        public void RemoveAllSpeechNotesEmptiesEveryNotesBody()
        {
            var second = pres.Slides.AddSlide(2, pres.SlideMaster.CustomLayouts[1]);
            slide.NotesPage.Shapes.Placeholders[1].TextFrame.TextRange.Text = "a";
            second.NotesPage.Shapes.Placeholders[1].TextFrame.TextRange.Text = "b";
            Run("RemoveAllSpeechNotes", DialogResult.Yes);
            Assert.Equal("", slide.NotesPage.Shapes.Placeholders[1].TextFrame.TextRange.Text);
            Assert.Equal("", second.NotesPage.Shapes.Placeholders[1].TextFrame.TextRange.Text);
        }

        [Fact]
        public void RemoveAllSpeechNotesAnsweredNoKeepsThem()
        {
            slide.NotesPage.Shapes.Placeholders[1].TextFrame.TextRange.Text = "a";
            Run("RemoveAllSpeechNotes", DialogResult.No);
            Assert.Equal("a", slide.NotesPage.Shapes.Placeholders[1].TextFrame.TextRange.Text);
        }

        [Fact]
        public void RemoveAllAnimationsClearsTransitionsAndEffects()
        {
            var shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 10, 50, 50);
            slide.SlideShowTransition.EntryEffect = PpEntryEffect.ppEffectPushLeft;
            slide.TimeLine.MainSequence.AddEffect(shape, MsoAnimEffect.msoAnimEffectFade);
            slide.TimeLine.MainSequence.AddEffect(shape, MsoAnimEffect.msoAnimEffectFly);
            Run("RemoveAllAnimations", DialogResult.Yes);
            Assert.Equal(PpEntryEffect.ppEffectNone, slide.SlideShowTransition.EntryEffect);
            Assert.Equal(0, slide.TimeLine.MainSequence.Count);
        }

        [Fact]
        public void RemoveUnusedDesignsDeletesOnlyTheDesignNoSlideUses()
        {
            var unused = pres.Designs.Add("D2");
            var used = pres.Designs.Add("D3");
            pres.Slides.AddSlide(2, pres.SlideMaster.CustomLayouts[1]).Design = used;
            Run("RemoveUnusedDesigns", DialogResult.Yes);
            // The first design and the design used by slide 2 stay, in this order. Only D2 is
            // removed.
            Assert.Equal(new[] { pres.Designs[1], used }, pres.Designs.Cast<Design>());
            Assert.DoesNotContain(unused, pres.Designs.Cast<Design>());
        }

        [Fact]
        public void RemoveAllAltTextsClearsShapesAndGroupItems()
        {
            var a = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 10, 50, 50);
            a.Title = "t";
            a.AlternativeText = "a";
            var c = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 100, 10, 50, 50);
            var d = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 200, 10, 50, 50);
            // The group checks that items inside groups are cleared as well, not only top-level
            // shapes.
            var group = slide.Shapes.Range(new[] { c.Name, d.Name }).Group();
            group.GroupItems[1].Title = "c";
            group.GroupItems[1].AlternativeText = "x";
            Run("RemoveAllAltTexts", DialogResult.Yes);
            Assert.Equal("", a.Title + a.AlternativeText);
            Assert.Equal("", group.GroupItems[1].Title + group.GroupItems[1].AlternativeText);
        }
    }
}
