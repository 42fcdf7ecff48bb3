using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Microsoft.Office.Core;
using telteZo;
using telteZo.Controls;
using telteZo.Core;
using Message = telteZo.Forms.Message;
using telteZo.Modules.Presentation;
using telteZo.Styles;
using Tests.Start;
using Xunit;
using PPT = Microsoft.Office.Interop.PowerPoint;

namespace Tests.PresentationCommands
{
    /// <summary>
    /// Presentation's commands on the stand-in PowerPoint: a new deck from a template of the
    /// customization, a template applied to the open deck, the deck's style, the quick
    /// customization wizard, the host's open and save, the file manager and the grid slide show.
    /// </summary>
    [Collection("AddIn")]
    public class PresentationTests
    {
        private readonly AddInHost host;

        public PresentationTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        internal static T Find<T>(Control form, string name) where T : Control => form.Controls.Find(name, true).OfType<T>().Single();

        /// <summary>
        /// Holds what a step in the dialog threw. The steps run in the dialog's handler, not in the
        /// test, so the test asserts this is null after the click.
        /// </summary>
        private System.Exception failed;

        /// <summary>Focuses the template of that name in the dialog and clicks its OK button; the dialog is closed whatever happens.</summary>
        private void Choose(SelectTemplateForm form, string template)
        {
            try
            {
                var tree = Find<TreeList>(form, "TemplatesTree");
                // Walks the nodes depth-first, since templates can sit below other nodes. Single
                // throws if no template, or more than one, has that name.
                TreeListNode[] all(TreeListNodes nodes) => nodes.Cast<TreeListNode>().SelectMany(n => new[] { n }.Concat(all(n.Nodes))).ToArray();
                tree.FocusedNode = all(tree.Nodes).Single(n => (n.Tag as Template)?.Name == template);
                Find<SimpleButton>(form, "OkButton").PerformClick();
            }
            catch (System.Exception ex)
            {
                failed = ex;
            }
            finally
            {
                // Closing in finally lets the click return even when a step throws.
                form.Close();
            }
        }

        [Fact]
        public void NewPresentationOpensTheChosenTemplateUntitled()
        {
            host.App.Presentations.Add();
            using (new StyleFolder(host.App, "A", "B"))
            {
                int raised = 0;
                System.EventHandler<PresentationEventArgs> count = (s, e) => raised++;
                // Counted so the test can check that the event is raised exactly once for the new
                // deck.
                Presentation.AfterNewPresentation += count;
                AddInHost.WhenFormOpens<SelectTemplateForm>(form => Choose(form, "Deck B"));
                host.Click("telteZo.Presentation.NewPresentation-1");
                Assert.Null(failed);
                Presentation.AfterNewPresentation -= count;

                var deck = host.App.ActivePresentation;
                Assert.Equal("B", deck.Name);
                Assert.Equal("B", deck.Tags["RENDAVO_STYLE_ID"]);
                // The deck made from the template has no path. It is a new, untitled deck, not the
                // template file.
                Assert.Equal("", deck.Path);
                Assert.Equal(new System.DateTime(2000, 1, 1), (System.DateTime)deck.BuiltInDocumentProperties["Last print date"].Value);
                // The new deck counts as saved until it is changed.
                Assert.Equal(MsoTriState.msoTrue, deck.Saved);
                Assert.Equal(1, raised);
            }
        }

        [Fact]
        public void ApplyTemplateTakesItsDesignAndStyleAndClearsTheMaster()
        {
            var deck = host.App.Presentations.Add();
            deck.Slides.AddSlide(1, deck.SlideMaster.CustomLayouts[1]);
            deck.SlideMaster.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 10, 50, 50);
            using (new StyleFolder(host.App, "A", "B"))
            {
                string message = null;
                AddInHost.WhenFormOpens<SelectTemplateForm>(form =>
                {
                    // Registered inside the template dialog's handler, so it is waiting before OK
                    // opens the message.
                    AddInHost.WhenFormOpens<Message>(m => { message = Find<LabelControl>(m, "TextLabel").Text; m.DialogResult = DialogResult.OK; });
                    Choose(form, "Deck A");
                });
                host.Click("telteZo.Presentation.ApplyTemplate-1");
                Assert.Null(failed);

                Assert.Equal("ApplyTemplate_Success", message);
                Assert.Equal("A", deck.Tags["RENDAVO_STYLE_ID"]);
                // Only placeholders may remain on the master, so the rectangle added above must be
                // gone.
                Assert.Equal(0, deck.SlideMaster.Shapes.Cast<PPT.Shape>().Count(s => s.Type != MsoShapeType.msoPlaceholder));
                // The template file opened to take its design must not stay open.
                Assert.DoesNotContain(host.App.Presentations.Cast<PPT.Presentation>(), p => p.FullName == StyleFolder.Template("A"));
            }
        }

        /// <summary>The pane's style menu (an item of the template button), filled as it opens.</summary>
        private static ToolStripItem[] StyleMenu()
        {
            var setStyle = PaneItems("ApplyTemplate").OfType<ToolStripMenuItem>().Single(i => i.Text == "SetStyle_Label");
            // The menu is filled as it opens, so OnDropDownShow is invoked by reflection. Without
            // it, DropDownItems would be empty.
            typeof(ToolStripDropDownItem).GetMethod("OnDropDownShow", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(setStyle, new object[] { System.EventArgs.Empty });
            return setStyle.DropDownItems.Cast<ToolStripItem>().ToArray();
        }

        [Fact]
        public void SetStyleMarksTheDeckWithTheChosenStyle()
        {
            var deck = host.App.Presentations.Add();
            using (new StyleFolder(host.App, "A", "B"))
            {
                var items = StyleMenu();
                // The folder's styles come first, then a separator (empty text), then the not-set
                // item. Index 1 is Style B.
                Assert.Equal(new[] { "Style A", "Style B", "", "SetStyle_NotSet" }, items.Select(i => i.Text));
                items[1].PerformClick();
                Assert.Equal("B", deck.Tags["RENDAVO_STYLE_ID"]);
            }
        }

        [Fact]
        public void WithoutAStyleThePaneAsksForOneInTheStyleDialog()
        {
            var deck = host.App.Presentations.Add();
            using (new StyleFolder(host.App, "A", "B"))
            {
                // The deck starts with style B. After "not set", the dialog's choice of its first
                // node must give A.
                deck.Tags.Add("RENDAVO_STYLE_ID", "B");
                string[] offered = null;
                // The second delegate waits until the tree has nodes, so the styles are loaded
                // before they are read.
                AddInHost.WhenFormOpens<SelectStyleForm>(form =>
                {
                    try
                    {
                        var tree = Find<TreeList>(form, "StylesTree");
                        offered = tree.Nodes.Cast<TreeListNode>().Select(n => ((Style)n.Tag).Name).ToArray();
                        tree.FocusedNode = tree.Nodes[0];
                        Find<SimpleButton>(form, "OkButton").PerformClick();
                    }
                    catch
                    {
                        // The dialog is closed before rethrowing, so the click returns and the
                        // test sees the failure.
                        form.Close();
                        throw;
                    }
                }, form => Find<TreeList>(form, "StylesTree").Nodes.Count > 0);
                // Not set: the style is removed, and the colour bar asks for one.
                StyleMenu().Last().PerformClick();

                Assert.Equal(new[] { "Style A", "Style B" }, offered);
                Assert.Equal("A", deck.Tags["RENDAVO_STYLE_ID"]);
            }
        }

        private static ToolStripItem[] PaneItems(string splitButton)
        {
            // Single requires exactly one split button with this Id in the current pane.
            var button = All(TaskPaneManager.GetCurrentTaskPane()).OfType<TaskPaneSplitButton>().Single(b => b.Id == splitButton);
            return button.DropMenu.Items.Cast<ToolStripItem>().ToArray();
        }

        [Fact]
        public void QuickCustomizationWizardOffersTheGenericStyles()
        {
            host.App.Presentations.Add();
            WithWizardOwner(host, () =>
            {
                host.Click("telteZo.Presentation.ShowQuickCustomizationWizard-1");
                var wizard = System.Windows.Forms.Application.OpenForms.OfType<QuickCustomizationForm>().Single();
                Assert.True(wizard.Visible);
                // StyleEdit is a private field of the wizard, read by reflection.
                var styles = (ComboBoxEdit)typeof(QuickCustomizationForm).GetField("StyleEdit", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(wizard);
                // Only the generic style G is offered, although the folder also holds A.
                Assert.Equal(new[] { "Style G" }, styles.Properties.Items.Cast<Style>().Select(s => s.Name));
            });
        }

        [Fact]
        public void QuickCustomizationDeclinedForGoodIsNotOfferedAgain()
        {
            host.App.Presentations.Add();
            WithWizardOwner(host, () =>
            {
                try
                {
                    host.Click("telteZo.Presentation.ShowQuickCustomizationWizard-1");
                    var wizard = System.Windows.Forms.Application.OpenForms.OfType<QuickCustomizationForm>().Single();
                    Find<CheckEdit>(wizard, "DoNotAskAgainRadio").Checked = true;
                    var steps = Find<DevExpress.XtraWizard.WizardControl>(wizard, "QuickCustomizationWizard");
                    // Found again on each call because the last page shows the finish text instead
                    // of the next text.
                    Button next() => All(steps).OfType<Button>().First(b => b.Text == steps.NextText || b.Text == steps.FinishText);
                    next().PerformClick();
                    Assert.Equal("ThankYouPage_Text", steps.SelectedPage.Text);
                    // The second click, on the thank-you page, finishes and closes the wizard.
                    next().PerformClick();

                    Assert.Empty(System.Windows.Forms.Application.OpenForms.OfType<QuickCustomizationForm>());
                    Assert.Equal(1, Settings.Read("quickCustomizationDoNotAsk", 0));
                    Assert.False(File.Exists(Paths.User + "Templates.xml") && File.ReadAllText(Paths.User + "Templates.xml").Contains("<style"));
                }
                finally
                {
                    // Deleted in finally so later tests find the wizard offered again.
                    Settings.Delete("quickCustomizationDoNotAsk");
                }
            });
        }

        [Fact]
        public void QuickCustomizationMakesAUserStyleFromATemplateChosenInItsFileDialog()
        {
            var deck = host.App.Presentations.Add();
            deck.Slides.AddSlide(1, deck.SlideMaster.CustomLayouts[1]);
            // The tag marks this file, so the new user style's template can be shown to be a copy
            // of it.
            deck.Tags.Add("CHOSEN", "yes");
            var chosen = Path.Combine(ProgramFolder.Root, "Own.pptx");
            deck.SaveAs(chosen);
            deck.Close();
            host.App.Presentations.Add();
            WithWizardOwner(host, () =>
            {
                try
                {
                    host.Click("telteZo.Presentation.ShowQuickCustomizationWizard-1");
                    var wizard = System.Windows.Forms.Application.OpenForms.OfType<QuickCustomizationForm>().Single();
                    var steps = Find<DevExpress.XtraWizard.WizardControl>(wizard, "QuickCustomizationWizard");
                    Button next() => All(steps).OfType<Button>().First(b => b.Text == steps.NextText || b.Text == steps.FinishText);
                    next().PerformClick();
                    Find<CheckEdit>(wizard, "SelectTemplateRadio").Checked = true;
                    // The file is set before the button opens the file dialog, which takes it.
                    AddInHost.ChooseFile(chosen);
                    Find<SimpleButton>(wizard, "SelectTemplateButton").PerformClick();
                    Assert.Equal(chosen, Find<LabelControl>(wizard, "TemplatePath").Text);
                    next().PerformClick();
                    Assert.Equal("CustomizeStylePage_Text", steps.SelectedPage.Text);
                    Find<TextEdit>(wizard, "NameEdit").Text = "Mine";
                    // Clicks next or finish until the wizard closes, however many pages remain.
                    while (System.Windows.Forms.Application.OpenForms.OfType<QuickCustomizationForm>().Any())
                        next().PerformClick();

                    var mine = StyleManager.Styles.Values.Single(s => s.Name == "Mine");
                    Assert.Equal("G", mine.ParentId);
                    Assert.True(mine.User);
                    Assert.Equal("yes", host.App.Presentations.Open(mine.Templates.Single().Path).Tags["CHOSEN"]);
                }
                finally
                {
                    Settings.Delete("quickCustomizationDoNotAsk");
                    // The user style is written to Templates.xml. Deleting the file keeps the
                    // style out of other tests.
                    File.Delete(Paths.User + "Templates.xml");
                }
            });
        }

        /// <summary>
        /// Runs a test of the quick customization wizard in the customization of styles A and G; the
        /// wizard is owned by the host's main window, a real window here. The wizard is closed after.
        /// </summary>
        internal static void WithWizardOwner(AddInHost host, System.Action test)
        {
            // The host's own handle, restored in finally.
            int hwnd = host.App.HWND;
            using (var window = new Form())
            using (new StyleFolder(host.App, "A", "G"))
            {
                // A real form's handle, so the wizard has a window to be owned by.
                host.App.HWND = (int)window.Handle;
                try
                {
                    test();
                }
                finally
                {
                    host.App.HWND = hwnd;
                    // The list is copied first because closing a form changes OpenForms while the
                    // loop runs.
                    foreach (var form in System.Windows.Forms.Application.OpenForms.OfType<QuickCustomizationForm>().ToArray())
                        form.Close();
                }
            }
        }

        /// <summary>
        /// Every control below c, depth-first.
        /// </summary>
        private static Control[] All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x))).ToArray();

        [Fact]
        public void OpenAndSaveRunTheHostsCommands()
        {
            host.App.Presentations.Add();
            var path = Path.Combine(ProgramFolder.Root, "Saved.pptx");
            var saved = host.App.Presentations.Add();
            saved.Slides.AddSlide(1, saved.SlideMaster.CustomLayouts[1]);
            saved.SaveAs(path);
            saved.Close();
            // The host's file dialog (Mono's own form) gets the file name and OK.
            AddInHost.ChooseFile(path);
            host.Click("telteZo.Presentation.OpenPresentation-1");
            var pres = host.App.ActivePresentation;
            Assert.Equal(path, pres.FullName);

            pres.Slides[1].Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 0, 0, 10, 10).Name = "Added";
            host.Click("telteZo.Presentation.SavePresentation-1");
            // The shape's name appears in the file only if the save wrote to this path.
            Assert.Contains("\"Added\"", File.ReadAllText(path));
        }

        [Fact]
        public void UnsavedDeckCannotBeShownInTheFileManager()
        {
            host.App.Presentations.Add();
            string text = null;
            AddInHost.WhenFormOpens<Message>(form =>
            {
                text = Find<LabelControl>(form, "TextLabel").Text;
                form.DialogResult = DialogResult.OK;
            });
            host.Click("telteZo.Presentation.FindInWindowsExplorer-1");

            Assert.Equal("FindInWindowsExplorer_NotSavedToDisk", text);
        }

        [Fact]
        public void SavedDeckIsSelectedInTheFileManager()
        {
            var pres = host.App.Presentations.Add();
            pres.SaveAs(Path.Combine(ProgramFolder.Root, "Shown.pptx"));
            // The stand-in file manager (stubs/Windows, on the path from run-tests.sh) records what it is asked to show
            // in its temp folder.
            var log = Path.Combine(ProgramFolder.Root, "explorer.txt");
            var temp = System.Environment.GetEnvironmentVariable("TMPDIR");
            // TMPDIR points at the program folder so the file manager's log lands where the test
            // reads it. It is restored in finally.
            System.Environment.SetEnvironmentVariable("TMPDIR", ProgramFolder.Root);
            try
            {
                host.Click("telteZo.Presentation.FindInWindowsExplorer-1");
                // Waits up to 50 × 100 ms = 5 s, because the file manager writes the log on its
                // own.
                for (int i = 0; i < 50 && !File.Exists(log); i++)
                    System.Threading.Thread.Sleep(100);
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("TMPDIR", temp);
            }
            // The file manager is asked with "/select, " followed by the deck's full path.
            Assert.Equal("/select, " + pres.FullName, File.ReadAllText(log).Trim());
        }

        /// <summary>A key pressed in the host's slide show window.</summary>
        private static void Press(Form show, Keys key)
        {
            // A key down and then a key up, sent by reflection, make one whole press.
            foreach (var method in new[] { "OnKeyDown", "OnKeyUp" })
                typeof(Control).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(show, new object[] { new KeyEventArgs(key) });
        }

        [Fact]
        public void GridSlideShowArrowsSkipHiddenSlides()
        {
            var pres = host.App.Presentations.Add();
            for (int i = 1; i <= 4; i++)
                pres.Slides.AddSlide(i, pres.SlideMaster.CustomLayouts[1]);
            // Slide 2 is hidden, so arrows must pass over it.
            pres.Slides[2].SlideShowTransition.Hidden = MsoTriState.msoTrue;
            // The show's position at its start and after each key; Escape ends it.
            int[] Show(string id, params Keys[] keys)
            {
                var positions = new System.Collections.Generic.List<int>();
                AddInHost.WhenFormOpens<Form>(show =>
                {
                    var view = pres.SlideShowWindow.View;
                    positions.Add(view.CurrentShowPosition);
                    foreach (var key in keys)
                    {
                        Press(show, key);
                        positions.Add(view.CurrentShowPosition);
                    }
                    Press(show, Keys.Escape);
                }, show => show.Text == "Slide Show");
                host.Click(id);
                return positions.ToArray();
            }

            // From the start: slide 1, Right passes hidden 2 to reach 3, Left passes 2 back to 1.
            Assert.Equal(new[] { 1, 3, 1 }, Show("telteZo.Presentation.GridSlideShowFromBeginning-1", Keys.Right, Keys.Left));
            // The show is over and the deck's window active again.
            Assert.Equal(0, host.App.SlideShowWindows.Count);
            host.App.ActiveWindow.View.GotoSlide(3);
            // From slide 3: Right to 4, Left to 3, Left passes hidden 2 to 1.
            Assert.Equal(new[] { 3, 4, 3, 1 }, Show("telteZo.Presentation.GridSlideShowFromCurrent-1", Keys.Right, Keys.Left, Keys.Left));
        }
    }
}
