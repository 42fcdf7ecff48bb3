using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using telteZo.Core;
using telteZo.Modules.Presentation;
using telteZo.Styles;
using Tests.Start;
using Xunit;
using Message = telteZo.Forms.Message;

namespace Tests.PresentationCommands
{
    /// <summary>
    /// The template library of the new-presentation dialog: the current deck added as a template,
    /// a user template renamed and deleted, a template made the default, a quick customization
    /// exported, imported again from its package and edited again.
    /// </summary>
    [Collection("AddIn")]
    public class TemplateLibraryTests
    {
        private readonly AddInHost host;
        /// <summary>
        /// Holds what a step threw inside the dialog's handler. InDialog asserts it is null after
        /// the click.
        /// </summary>
        private Exception failed;

        public TemplateLibraryTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        private static string TemplatesXml => Paths.User + "Templates.xml";

        /// <summary>Opens the dialog, runs the steps in it and closes it; whatever a step throws fails the test.</summary>
        private void InDialog(Action<SelectTemplateForm> steps)
        {
            AddInHost.WhenFormOpens<SelectTemplateForm>(form =>
            {
                try { steps(form); }
                catch (Exception ex) { failed = ex; }
                finally { form.Close(); }
            });
            host.Click("telteZo.Presentation.NewPresentation-1");
            Assert.Null(failed);
        }

        private static IEnumerable<TreeNode> Views(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Views(n.Nodes)));

        /// <summary>A click on the node's options cell (its "≡"), then on the item of the menu that opens.</summary>
        private static void NodeMenu(SelectTemplateForm form, string node, string item)
        {
            var tree = PresentationTests.Find<TreeList>(form, "TemplatesTree");
            // The tree is reached as a TreeView for its node views. Each view's Tag is its
            // TreeListNode, whose column 0 holds the name.
            var view = Views(((TreeView)tree).Nodes).Single(v => (string)((TreeListNode)v.Tag).GetValue(0) == node);
            tree.FocusedNode = (TreeListNode)view.Tag;
            view.EnsureVisible();
            // 2 px inside the right edge, at mid-height, where the options cell is drawn. For
            // example, Right 180, Top 40, Height 20 gives (178, 50).
            var at = new Point(view.Bounds.Right - 2, view.Bounds.Top + view.Bounds.Height / 2);
            // The cursor is moved to the same point in screen coordinates for code that reads
            // Cursor.Position.
            Cursor.Position = tree.PointToScreen(at);
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            // Mouse down and then click, in the order a real click gives.
            typeof(Control).GetMethod("OnMouseDown", flags).Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });
            typeof(Control).GetMethod("OnClick", flags).Invoke(tree, new object[] { EventArgs.Empty });
            MenuItem(item);
        }

        /// <summary>A click on the item of the menu that is open.</summary>
        private static void MenuItem(string item)
        {
            // ToolStripManager's private list of weak references to strips. Exactly one visible
            // ContextMenuStrip must be open, or Single throws.
            var strips = (List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var menu = strips.Select(w => w.Target).OfType<ContextMenuStrip>().Single(s => s.Visible);
            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == item).PerformClick();
        }

        private static void Answer<T>(Action<T> fill) where T : Form => AddInHost.WhenFormOpens<T>(fill);

        /// <summary>
        /// Answers the name dialog when it opens, so it is called before the action that opens it.
        /// </summary>
        private static void Name(string name) => Answer<GetTemplateName>(f =>
        {
            f.NameEdit.Text = name;
            PresentationTests.Find<SimpleButton>(f, "OkButton").PerformClick();
        });

        private static void Cleanup()
        {
            // File.Delete does nothing for a missing file. Directory.Delete throws for a missing
            // folder, hence the check.
            File.Delete(TemplatesXml);
            if (Directory.Exists(Paths.Templates))
                Directory.Delete(Paths.Templates, true);
        }

        [Fact]
        public void TheCurrentDeckIsAddedToTheLibrary()
        {
            var deck = host.App.Presentations.Add();
            deck.Slides.AddSlide(1, deck.SlideMaster.CustomLayouts[1]);
            deck.Tags.Add("RENDAVO_STYLE_ID", "A");
            using (new StyleFolder(host.App, "A"))
            {
                try
                {
                    InDialog(form =>
                    {
                        Name("Mine");
                        var manager = (BarManager)typeof(SelectTemplateForm).GetField("BarManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                        manager.Items.OfType<BarButtonItem>().Single(i => i.Caption == "AddTemplateItem_Caption").PerformClick();
                    });
                    var doc = new XmlDocument();
                    doc.Load(TemplatesXml);
                    var template = (XmlElement)doc.SelectSingleNode("/rendavo/templates/template");
                    Assert.Equal("Mine", template.GetAttribute("name"));
                    Assert.Equal("A", template.GetAttribute("styleId"));
                    // The template's file is named by its id plus ".pptx" in the templates folder.
                    var file = Paths.Templates + template.GetAttribute("id") + ".pptx";
                    Assert.True(File.Exists(file));
                    Assert.Contains(StyleManager.Styles["A"].Templates, t => t.Name == "Mine" && t.User);
                }
                finally
                {
                    Cleanup();
                }
            }
        }

        [Fact]
        public void AUserTemplateIsRenamedAndDeleted()
        {
            host.App.Presentations.Add();
            using (new StyleFolder(host.App, "A"))
            {
                try
                {
                    Directory.CreateDirectory(Paths.Templates);
                    File.Copy(StyleFolder.Template("A"), Paths.Templates + "t1.pptx");
                    // One user template "Old", whose id t1 matches the file copied above.
                    File.WriteAllText(TemplatesXml, "<rendavo><templates><template name=\"Old\" id=\"t1\" styleId=\"A\"/></templates></rendavo>");
                    string renamed = null;
                    InDialog(form =>
                    {
                        Name("New");
                        NodeMenu(form, "Old", "Rename_Caption");
                        // Read between the rename and the delete, while the template still exists.
                        renamed = File.ReadAllText(TemplatesXml);
                        // Yes answers the delete confirmation. It is registered before the click
                        // that asks.
                        Answer<Message>(m => m.DialogResult = DialogResult.Yes);
                        NodeMenu(form, "New", "Delete_Caption");
                    });
                    Assert.Contains("\"New\"", renamed);
                    Assert.Null(new XmlDocument { InnerXml = File.ReadAllText(TemplatesXml) }.SelectSingleNode("//template"));
                    Assert.False(File.Exists(Paths.Templates + "t1.pptx"));
                }
                finally
                {
                    Cleanup();
                }
            }
        }

        [Fact]
        public void ATemplateIsMadeTheDefaultTheme()
        {
            host.App.Presentations.Add();
            var appData = Environment.GetEnvironmentVariable("appdata");
            var folder = Path.Combine(ProgramFolder.Root, "AppData");
            Directory.CreateDirectory(Path.Combine(folder, "Microsoft", "Templates", "Document Themes"));
            // appdata points at a folder under the program root so the default theme is written
            // there. It is restored in finally.
            Environment.SetEnvironmentVariable("appdata", folder);
            using (new StyleFolder(host.App, "A"))
            {
                try
                {
                    string message = null;
                    InDialog(form =>
                    {
                        Answer<Message>(m => { message = PresentationTests.Find<LabelControl>(m, "TextLabel").Text; m.DialogResult = DialogResult.OK; });
                        NodeMenu(form, "Deck A", "MakeDefault_Caption");
                    });
                    Assert.Equal("MakeDefault_Success", message);
                    var theme = host.App.Presentations.Open(Path.Combine(folder, "Microsoft", "Templates", "Document Themes", "Default Theme.potx"));
                    Assert.Equal("A", theme.Tags["RENDAVO_STYLE_ID"]);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("appdata", appData);
                    Directory.Delete(folder, true);
                }
            }
        }

        /// <summary>A style the quick customization made: "Mine" on the generic "G", its deck "Mine deck" among the user's templates.</summary>
        private static void QuickCustomizedStyle()
        {
            Directory.CreateDirectory(Paths.Templates);
            File.Copy(StyleFolder.Template("G"), Paths.Templates + "Q1.pptx");
            File.WriteAllText(TemplatesXml, "<rendavo><styles><style id=\"Q\" name=\"Mine\" parentId=\"G\"><template name=\"Mine deck\" id=\"Q1\" file=\"Q1.pptx\"/></style></styles></rendavo>");
            // Reloaded so the style written to Templates.xml is known.
            StyleManager.Initialize();
        }

        [Fact]
        public void AQuickCustomizedStyleIsExportedWithItsDeckAndImportedAgain()
        {
            host.App.Presentations.Add();
            var target = Path.Combine(ProgramFolder.Root, "Mine.rendavo");
            using (new StyleFolder(host.App, "A", "G"))
            {
                try
                {
                    QuickCustomizedStyle();
                    string message = null;
                    InDialog(form =>
                    {
                        // The host's file dialog (Mono's own form) gets the file name and its save button.
                        AddInHost.WhenFormOpens<Form>(dialog =>
                        {
                            // The dialog form keeps its FileDialog in the private field "owner".
                            // The name box and the save button are private fields of FileDialog.
                            var owner = dialog.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner)).Text = target;
                            ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner)).PerformClick();
                        }, dialog => dialog.GetType().Name == "DialogForm");
                        Answer<Message>(m => { message = PresentationTests.Find<LabelControl>(m, "TextLabel").Text; m.DialogResult = DialogResult.OK; });
                        NodeMenu(form, "Mine", "Export_Caption");
                    });
                    Assert.Equal("ExportStyle_Success", message);
                    var unpacked = Path.Combine(ProgramFolder.Root, "Unpacked");
                    System.IO.Compression.ZipFile.ExtractToDirectory(target, unpacked);
                    // The package is a zip of the deck and Style.xml. Sorting keeps the check
                    // independent of entry order.
                    Assert.Equal(new[] { "Q1.pptx", "Style.xml" }, Directory.GetFiles(unpacked).Select(Path.GetFileName).OrderBy(n => n));
                    Assert.Contains("parentId=\"G\"", File.ReadAllText(Path.Combine(unpacked, "Style.xml")));
                    Directory.Delete(unpacked, true);

                    // Gone from the library, the style comes back from the package chosen in the import's file dialog.
                    Cleanup();
                    // Reloaded so the style is really gone before the import.
                    StyleManager.Initialize();
                    InDialog(form =>
                    {
                        AddInHost.ChooseFile(target);
                        Answer<Message>(m => { message = PresentationTests.Find<LabelControl>(m, "TextLabel").Text; m.DialogResult = DialogResult.OK; });
                        // A click on the actions button opens its menu.
                        var actions = PresentationTests.Find<DropDownButton>(form, "Actions");
                        // OnMouseUp at (2, 2), inside the button, opens its menu.
                        typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(actions, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0) });
                        MenuItem("ImportStyleItem_Caption");
                    });
                    Assert.Equal("ImportStyle_Completed", message);
                    var mine = StyleManager.Styles["Q"];
                    Assert.Equal("G", mine.ParentId);
                    Assert.True(File.Exists(mine.Templates.Single().Path));
                }
                finally
                {
                    // Cleanup and a reload keep style Q out of later tests.
                    Cleanup();
                    StyleManager.Initialize();
                }
            }
        }

        [Fact]
        public void AQuickCustomizationIsOpenedAgainForEditing()
        {
            host.App.Presentations.Add();
            PresentationTests.WithWizardOwner(host, () =>
            {
                try
                {
                    QuickCustomizedStyle();
                    InDialog(form => NodeMenu(form, "Mine", "Edit_Caption"));

                    var wizard = System.Windows.Forms.Application.OpenForms.OfType<QuickCustomizationForm>().Single();
                    // xStyle is a private field of the wizard. Id Q shows the wizard holds the
                    // existing style.
                    var style = (XmlElement)typeof(QuickCustomizationForm).GetField("xStyle", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wizard);
                    Assert.Equal("Q", style.GetAttribute("id"));
                }
                finally
                {
                    Cleanup();
                    StyleManager.Initialize();
                }
            });
        }
    }
}
