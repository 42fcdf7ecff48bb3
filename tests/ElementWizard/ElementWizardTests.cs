using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.ElementWizard
{
    /// <summary>
    /// ElementWizard on the stand-in PowerPoint, with the customization's elements (no style is
    /// chosen): an element pasted by its id, the wizard's insert, My Elements, slide conversion,
    /// the handbook and a Team Elements location on a local folder.
    /// </summary>
    [Collection("AddIn")]
    public class ElementWizardTests : IDisposable
    {
        private readonly AddInHost host;

        private static string Customization(string name) => Path.Combine(ProgramFolder.Customization, name);

        private static string StyleFolder(string name) => Path.Combine(ProgramFolder.Customization, "S1", name);

        /// <summary>
        /// xUnit builds a new instance for each test, so this setup and Dispose run around every
        /// test, and every test runs with the license status set to valid.
        /// </summary>
        public ElementWizardTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
            // A style S1 with one template; its elements: E1.pptx holds one slide with a star.
            Directory.CreateDirectory(StyleFolder("ElementWizard"));
            // The drawing area's left 20 and top 80 are where the handbook test expects the
            // element's picture. The id S1 matches the folder StyleFolder writes into and the tag
            // NewSlide puts on presentations.
            File.WriteAllText(Customization("Styles.xml"), "<rendavo><styles><style id=\"S1\" name=\"S\" layoutIndex=\"1\"><drawingarea left=\"20\" top=\"80\" width=\"900\" height=\"400\"/><template name=\"T\" file=\"T.pptx\"/></style></styles></rendavo>");
            // One menu with one item: the tests reach the menu as the first child of the first
            // root node and take the gallery's only item. E1 matches E1.pptx and Thumbs/E1.png.
            File.WriteAllText(StyleFolder("ElementWizard.xml"), "<rendavo><menu id=\"m\" name=\"Shapes\" convert=\"1\"><item id=\"E1\" name=\"Star\" pasteMode=\"0\" convert=\"1\"/></menu></rendavo>");
            var template = host.App.Presentations.Add();
            // The template keeps this one slide, and the handbook starts with it before the menu's
            // slide, which makes two slides.
            template.Slides.AddSlide(1, template.SlideMaster.CustomLayouts[1]);
            template.SaveAs(StyleFolder("T.pptx"));
            template.Close();
            var element = host.App.Presentations.Add();
            var shapes = element.Slides.AddSlide(1, element.SlideMaster.CustomLayouts[1]).Shapes;
            // The star's position 10, 20 and size 30 x 40 are what the paste test expects back.
            shapes.AddShape(MsoAutoShapeType.msoShape5pointStar, 10, 20, 30, 40).Name = "Star";
            // The element carries its own heading, whose text conversion replaces with the
            // converted slide's "Old".
            Heading(shapes, "Heading");
            element.SaveAs(StyleFolder(@"ElementWizard/E1.pptx"));
            element.Close();
            Directory.CreateDirectory(StyleFolder(@"ElementWizard/Thumbs"));
            // A blank 160 x 90 thumbnail, which UpdateThumbs is expected to redraw at 920 x 180.
            using (var thumb = new System.Drawing.Bitmap(160, 90))
            {
                thumb.Save(StyleFolder(@"ElementWizard/Thumbs/E1.png"), System.Drawing.Imaging.ImageFormat.Png);
            }
            // Runs after all files are written so that S1 is read in. Dispose runs it again after
            // deleting them so that later tests do not see S1.
            telteZo.Styles.StyleManager.Initialize();
        }

        public void Dispose()
        {
            File.Delete(Customization("Styles.xml"));
            // Recursive, since the folder holds the template, the element, its thumbnails and any
            // P.png a test adds.
            Directory.Delete(Customization("S1"), true);
            telteZo.Styles.StyleManager.Initialize();
        }

        /// <summary>A text box that slide conversion carries over: the first heading.</summary>
        private static void Heading(Shapes shapes, string text)
        {
            var box = shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 100, 100, 200, 50);
            // The heading is known by this name, and the conversion test looks up the carried-over
            // heading by it.
            box.Name = "rendavoHeader1";
            box.TextFrame.TextRange.Text = text;
        }

        /// <summary>The element checked in the style's menu "Shapes" and the wizard's OK.</summary>
        private static void InsertTheElement(telteZo.Modules.ElementWizard.ElementWizardForm form, bool newSlide)
        {
            var tree = Field<DevExpress.XtraTreeList.TreeList>(form, "ElementsTree");
            // The first root's first child is the style's menu "Shapes".
            tree.FocusedNode = tree.Nodes[0].Nodes[0];
            var gallery = Field<DevExpress.XtraBars.Ribbon.GalleryControl>(form, "ElementsGalleryControl").Gallery;
            // Single throws unless the menu shows exactly one item.
            gallery.SetItemCheck(gallery.GetAllItems().Single(), true, false);
            // True asks for a new slide, so the insert test expects the element on slide 2.
            Field<DevExpress.XtraEditors.CheckEdit>(form, "InsertSlideRadio").Checked = newSlide;
            Field<DevExpress.XtraEditors.SimpleButton>(form, "OkButton").PerformClick();
        }

        /// <summary>A new presentation in the style S1, its first slide shown.</summary>
        private Slide NewSlide()
        {
            var pres = host.App.Presentations.Add();
            // The style tag ties the presentation to S1, whose elements the wizard and the
            // handbook use.
            pres.Tags.Add(telteZo.Styles.StyleManager.STYLE_TAG, "S1");
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            // Shows slide 1 in the active window, where paste and insert act.
            host.App.ActiveWindow.View.GotoSlide(1);
            return slide;
        }

        [Fact]
        public void PasteElementPutsTheElementsShapesOnTheSlide()
        {
            var slide = NewSlide();
            // The argument names the item by its id and name, joined by a semicolon, as in
            // ElementWizard.xml.
            host.Click("telteZo.ElementWizard.PasteElement-1", "E1;Star");
            var star = slide.Shapes.Cast<Shape>().Single(s => s.Name == "Star");
            Assert.Equal(MsoAutoShapeType.msoShape5pointStar, star.AutoShapeType);
            Assert.Equal(new[] { 10f, 20f, 30f, 40f }, new[] { star.Left, star.Top, star.Width, star.Height });
        }
    
        /// <summary>
        /// The field is looked up on ElementWizardForm, so the form must be one: GetValue throws
        /// for another type, and a wrong name leaves GetField null.
        /// </summary>
        private static T Field<T>(Form form, string name) => (T)typeof(telteZo.Modules.ElementWizard.ElementWizardForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        [Fact]
        public void AddToMyElementsSavesTheSelectedShapesAsAnElement()
        {
            var slide = NewSlide();
            var shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 50, 60, 70, 80);
            shape.Select();
            var myElements = Paths.MyElementsXml;
            // The user's My Elements list is shared with other tests and is restored in finally.
            // Null means there was none, so the file is deleted then.
            var before = File.Exists(myElements) ? File.ReadAllText(myElements) : null;
            // The handler must be registered before the click that opens the wizard.
            AddInHost.WhenFormOpens<telteZo.Modules.ElementWizard.ElementWizardForm>(form =>
            {
                var tree = Field<DevExpress.XtraTreeList.TreeList>(form, "ElementsTree");
                // The folder a new My Elements list starts with.
                tree.FocusedNode = tree.Nodes[0].Nodes[0];
                Field<DevExpress.XtraEditors.TextEdit>(form, "AddSelection_NameEdit").Text = "Mine";
                Field<DevExpress.XtraEditors.SimpleButton>(form, "OkButton").PerformClick();
                form.Close();
            });
            try
            {
                host.Click("telteZo.ElementWizard.AddToMyElements-1");
                // The element is matched by name at any depth, and its id names its .pptx in the
                // My Elements folder.
                var element = (System.Xml.XmlElement)telteZo.Modules.ElementWizard.ElementWizard.GetMyElementsXml().SelectSingleNode("//element[@name='Mine']");
                Assert.NotNull(element);
                var saved = host.App.Presentations.Open(Path.Combine(Paths.MyElements, element.GetAttribute("id") + ".pptx"));
                Assert.Equal(MsoAutoShapeType.msoShapeOval, saved.Slides[1].Shapes.Cast<Shape>().Single().AutoShapeType);
                saved.Close();
            }
            finally
            {
                if (before == null) File.Delete(myElements); else File.WriteAllText(myElements, before);
            }
        }

        [Fact]
        public void TheWizardInsertsTheCheckedElement()
        {
            var slide = NewSlide();
            AddInHost.WhenFormOpens<telteZo.Modules.ElementWizard.ElementWizardForm>(form => InsertTheElement(form, true));
            host.Click("telteZo.ElementWizard.ShowElementWizard-1");
            var pres = (Presentation)slide.Parent;
            // One slide comes from NewSlide, plus the one inserted after it.
            Assert.Equal(2, pres.Slides.Count);
            Assert.Contains(pres.Slides[2].Shapes.Cast<Shape>(), s => s.Name == "Star");
        }

        [Fact]
        public void ConvertSlideCarriesTheHeadingOntoTheElementsSlide()
        {
            var slide = NewSlide();
            Heading(slide.Shapes, "Old");
            // The conversion acts on the selected slide.
            slide.Select();
            AddInHost.WhenFormOpens<telteZo.Modules.ElementWizard.ElementWizardForm>(form => InsertTheElement(form, false));
            host.Click("telteZo.ElementWizard.ConvertSlide-1");
            var pres = (Presentation)slide.Parent;
            // The element's slide comes after the converted one and takes over its heading.
            Assert.Equal(2, pres.Slides.Count);
            var shapes = pres.Slides[2].Shapes.Cast<Shape>().ToList();
            Assert.Contains(shapes, s => s.Name == "Star");
            Assert.Equal("Old", shapes.Single(s => s.Name == "rendavoHeader1").TextFrame.TextRange.Text);
        }

        [Fact]
        public void TheHandbookShowsEachMenusElementsOnTheStylesTemplate()
        {
            NewSlide();
            // The handbook opens as a new presentation that becomes the active one, and it is
            // closed at the end.
            host.Click("telteZo.ElementWizard.CreateHandbook-1");
            // The template's own slide, then one slide for the menu "Shapes" with its element.
            var handbook = host.App.ActivePresentation;
            Assert.Equal(2, handbook.Slides.Count);
            var shapes = handbook.Slides[2].Shapes.Cast<Shape>().ToList();
            Assert.Equal("Shapes", handbook.Slides[2].Shapes.Title.TextFrame.TextRange.Text);
            var picture = shapes.Single(s => s.Type == MsoShapeType.msoPicture);
            // The left and top of the style's drawing area in Styles.xml.
            Assert.Equal(new[] { 20f, 80f }, new[] { picture.Left, picture.Top });
            Assert.Contains(shapes, s => s.HasTextFrame == MsoTriState.msoTrue && s.TextFrame.TextRange.Text == "Star");
            handbook.Close();
        }

        [Theory]
        [InlineData("NetworkShare")]
        [InlineData("SharePoint")]
        [InlineData("OneDrive")]
        public void ATeamElementsLocationIsSetUpAndSynced(string provider)
        {
            // A template for the provider; the share (a local folder, or the library of the
            // stand-in SharePoint site, or a OneDrive folder) holds a folder with one presentation
            // (files at the share's root are not elements).
            var templates = Customization("TeamElements.xml");
            // One template per run with the theory's provider; the file is deleted in finally.
            File.WriteAllText(templates, $"<rendavo><template id=\"T\" type=\"{provider}\" authType=\"NTLM\"/></rendavo>");
            var share = Path.Combine(ProgramFolder.Root, "TeamShare");
            // For SharePoint the share is the site's root, so the presentation goes into its
            // "Shared Documents/Team" library folder, the address given below.
            var folder = provider == "SharePoint" ? Path.Combine(share, "Shared Documents", "Team") : share;
            Directory.CreateDirectory(Path.Combine(folder, "Folder"));
            var deck = host.App.Presentations.Add();
            deck.Slides.AddSlide(1, deck.SlideMaster.CustomLayouts[1]);
            deck.SaveAs(Path.Combine(folder, "Folder", "Deck.pptx"));
            deck.Close();
            // A free port keeps the site from clashing with other listeners. Its user and password
            // are the ones typed into the form.
            var site = new SharePointServer.SharePointServer(share, Tests.talraNex.TempFolder.FreePort(), "anna", "secret");
            site.Start();
            // A network share's path begins with '\\', a OneDrive folder's is a local one.
            var address = provider == "SharePoint" ? site.Url + "Shared Documents/Team" : provider == "OneDrive" ? share : ProgramFolder.Windows(share);
            NewSlide();
            AddInHost.WhenFormOpens<telteZo.Modules.ElementWizard.ElementWizardForm>(form =>
            {
                var tree = Field<DevExpress.XtraTreeList.TreeList>(form, "ElementsTree");
                // The tree shows the label's key as its text, and the root is found by it.
                tree.FocusedNode = tree.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().Single(n => n.GetDisplayText(0) == "TeamElements_Label");
                Field<DevExpress.XtraEditors.SimpleButton>(form, "AddTeamElementsButton").PerformClick();
            });
            AddInHost.WhenFormOpens<telteZo.Modules.ElementWizard.TeamElements.TeamElementsForm>(form =>
            {
                T Get<T>(string name) => (T)typeof(telteZo.Modules.ElementWizard.TeamElements.TeamElementsForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                Get<DevExpress.XtraEditors.ComboBoxEdit>("ProviderEdit").SelectedIndex = 0;
                Get<DevExpress.XtraEditors.TextEdit>("NameEdit").Text = "Team";
                Get<DevExpress.XtraEditors.TextEdit>("LocationEdit").Text = address;
                Get<DevExpress.XtraEditors.TextEdit>("UserEdit").Text = "anna";
                Get<DevExpress.XtraEditors.TextEdit>("PasswordEdit").Text = "secret";
                Get<DevExpress.XtraEditors.SimpleButton>("OkButton").PerformClick();
            });
            // The sync's message, then the wizard is closed.
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form =>
            {
                form.DialogResult = DialogResult.OK;
                // Registered only once the message shows, so it takes the wizard's opening after
                // the sync, not the first one handled above.
                AddInHost.WhenFormOpens<telteZo.Modules.ElementWizard.ElementWizardForm>(wizard => wizard.Close());
            });
            // Locations outlive this test, so any named "Team" is removed in finally even when an
            // assertion fails.
            var locations = telteZo.Modules.ElementWizard.TeamElements.TeamElementsCore.TeamElementsLocations;
            try
            {
                host.Click("telteZo.ElementWizard.ShowElementWizard-1");
                var location = locations.Values.Single(l => l.Name == "Team");
                // The location keeps the share and its presentation, synced into the user folder
                // (OneDrive syncs the folder itself: its elements stay there).
                Assert.Equal(address, location.Provider.Location);
                Assert.True(location.LastSyncSuccess);
                Assert.Equal(provider == "OneDrive", location.Provider.NoSync);
                Assert.True(File.Exists(Path.Combine(location.TeamElementsPath.Replace('\\', '/'), "Folder", "Deck.pptx")));
                Assert.NotNull(location.TeamElementsXml.SelectSingleNode("/teamelements/menu[@name='Folder']"));
            }
            finally
            {
                // ToList copies the matches first, because removing a location may change the
                // collection being enumerated.
                foreach (var location in locations.Values.Where(l => l.Name == "Team").ToList())
                {
                    telteZo.Modules.ElementWizard.TeamElements.TeamElementsCore.RemoveTeamElementsLocation(location);
                }
                site.Dispose();
                File.Delete(templates);
                Directory.Delete(share, true);
            }
        }

        private static void Click(Form form, string button) => Field<DevExpress.XtraEditors.SimpleButton>(form, button).PerformClick();

        /// <summary>The next text input gets this text and OK.</summary>
        private static void Input(string text) => AddInHost.WhenFormOpens<telteZo.Forms.TextInput>(input =>
        {
            ((DevExpress.XtraEditors.TextEdit)input.Controls.Find("InputEdit", true).Single()).Text = text;
            ((DevExpress.XtraEditors.SimpleButton)input.Controls.Find("OkButton", true).Single()).PerformClick();
        });

        [Fact]
        public void MyElementsFoldersArePicturedTaggedRenamedExportedRemovedAndImported()
        {
            NewSlide();
            var picture = Path.Combine(ProgramFolder.Root, "Pic.png");
            using (var bitmap = new System.Drawing.Bitmap(40, 30))
            {
                bitmap.Save(picture, System.Drawing.Imaging.ImageFormat.Png);
            }
            var zip = Path.Combine(ProgramFolder.Root, "Mine.zip");
            var myElements = Paths.MyElementsXml;
            var before = File.Exists(myElements) ? File.ReadAllText(myElements) : null;
            string exported = null, removed = null;
            AddInHost.WhenFormOpens<telteZo.Modules.ElementWizard.ElementWizardForm>(form =>
            {
                var tree = Field<DevExpress.XtraTreeList.TreeList>(form, "ElementsTree");
                var root = tree.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().Single(n => n.GetDisplayText(0) == "MyElements_Label");
                tree.FocusedNode = root;
                // Input only registers the answer for the next text prompt, so it must come before
                // the click that opens that prompt.
                Input("Folder");
                Click(form, "CreateFolderButton");
                // Likewise, the file to choose is set before the button that asks for it.
                AddInHost.ChooseFile(picture);
                Click(form, "AddPicturesButton");
                var gallery = Field<DevExpress.XtraBars.Ribbon.GalleryControl>(form, "ElementsGalleryControl").Gallery;
                gallery.ClickItem(gallery.GetAllItems().Single());
                // Commas and semicolons both separate tags, so "red, round ;big" is stored as
                // "red; round; big".
                Field<DevExpress.XtraEditors.TextEdit>(form, "TagValuesEdit").Text = "red, round ;big";
                // Commits the edited tags, then gives focus back to the tree so that the rename
                // acts on the focused folder.
                form.ValidateChildren();
                tree.Focus();
                Input("Pictures");
                Click(form, "RenameButton");
                AddInHost.ChooseFile(zip);
                AddInHost.WhenFormOpens<telteZo.Forms.Message>(message => message.DialogResult = DialogResult.OK);
                Click(form, "ExportButton");
                // The list as it stood after the export, checked below to hold the renamed folder.
                exported = File.ReadAllText(myElements);
                // Yes confirms the removal.
                AddInHost.WhenFormOpens<telteZo.Forms.Message>(question => question.DialogResult = DialogResult.Yes);
                Click(form, "RemoveButton");
                removed = File.ReadAllText(myElements);
                // The removed folder's node is gone, so the root is focused again and the import
                // goes under My Elements.
                tree.FocusedNode = root;
                AddInHost.ChooseFile(zip);
                AddInHost.WhenFormOpens<telteZo.Forms.Message>(message => message.DialogResult = DialogResult.OK);
                Click(form, "ImportButton");
                form.Close();
            });
            try
            {
                host.Click("telteZo.ElementWizard.ShowElementWizard-1");
                // The folder held the tagged picture under its new name; removed, it came back from the zip.
                Assert.Contains("name=\"Pictures\"", exported);
                Assert.DoesNotContain("Pictures", removed);
                // The element is named after the picture file Pic.png.
                var element = (System.Xml.XmlElement)telteZo.Modules.ElementWizard.ElementWizard.GetMyElementsXml().SelectSingleNode("/rendavo/group[@name='Pictures']/element[@name='Pic']");
                Assert.True(File.Exists(Path.Combine(Paths.MyElements, element.GetAttribute("file"))));
                Assert.True(File.Exists(Path.Combine(Paths.MyElements, element.GetAttribute("thumb"))));
                Assert.Equal("red; round; big", element.GetAttribute("tags"));
            }
            finally
            {
                if (before == null) File.Delete(myElements); else File.WriteAllText(myElements, before);
                File.Delete(zip);
            }
        }

        [Fact]
        public void APresentationBecomesAMyElementsFolderWhoseElementsDragIntoAnother()
        {
            NewSlide();
            var deck = host.App.Presentations.Add();
            // Slide 1's title gives its element the name "Intro". Slide 2 has no title text and
            // gets the default name.
            deck.Slides.AddSlide(1, deck.SlideMaster.CustomLayouts[1]).Shapes.Title.TextFrame.TextRange.Text = "Intro";
            deck.Slides.AddSlide(2, deck.SlideMaster.CustomLayouts[1]).Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 1, 2, 3, 4);
            var path = Path.Combine(ProgramFolder.Root, "Deck.pptx");
            deck.SaveAs(path);
            deck.Close();
            var myElements = Paths.MyElementsXml;
            var before = File.Exists(myElements) ? File.ReadAllText(myElements) : null;
            var effect = DragDropEffects.None;
            AddInHost.WhenFormOpens<telteZo.Modules.ElementWizard.ElementWizardForm>(form =>
            {
                var tree = Field<DevExpress.XtraTreeList.TreeList>(form, "ElementsTree");
                // A root or a folder of the tree (the tree is built anew after changes).
                DevExpress.XtraTreeList.Nodes.TreeListNode Node(string name) => tree.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().SelectMany(n => n.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().Prepend(n)).First(n => n.GetDisplayText(0) == name);
                tree.FocusedNode = Node("MyElements_Label");
                Input("First");
                Click(form, "CreateFolderButton");
                AddInHost.ChooseFile(path);
                Click(form, "AddPresentationButton");
                // The first slide's element dragged from the gallery onto the folder "First".
                tree.FocusedNode = Node("Deck");
                var gallery = Field<DevExpress.XtraBars.Ribbon.GalleryControl>(form, "ElementsGalleryControl").Gallery;
                gallery.SetItemCheck(gallery.GetAllItems().Single(i => i.Caption == "Intro"), true, false);
                // The drop point is the middle of the row "First", turned into screen coordinates
                // because DragEventArgs carries them that way.
                var row = tree.ViewInfo.RowsInfo[Node("First")].Bounds;
                var at = tree.PointToScreen(new System.Drawing.Point(row.Left + row.Width / 2, row.Top + row.Height / 2));
                // Move is the only allowed effect. Effect starts at None, and the drag-over sets
                // it.
                var drag = new DragEventArgs(new DataObject(gallery.GetCheckedItems()), 1, at.X, at.Y, DragDropEffects.Move, DragDropEffects.None);
                // The tree's drag events as the gallery's own drag (its checked items) raises them.
                void Raise(string name) => typeof(Control).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { drag });
                Raise("OnDragOver");
                effect = drag.Effect;
                // Yes answers the question the drop raises before the move.
                AddInHost.WhenFormOpens<telteZo.Forms.Message>(question => question.DialogResult = DialogResult.Yes);
                Raise("OnDragDrop");
                form.Close();
            });
            try
            {
                host.Click("telteZo.ElementWizard.ShowElementWizard-1");
                // One element per slide, named by its title (the untitled one by the default name);
                // the first moved into "First".
                Assert.Equal(DragDropEffects.Move, effect);
                var elements = telteZo.Modules.ElementWizard.ElementWizard.GetMyElementsXml().SelectNodes("/rendavo/group[@name='First' or @name='Deck']/element").Cast<System.Xml.XmlElement>().ToList();
                // Document order: the folder "First" was created before "Deck".
                Assert.Equal(new[] { "First: Intro", "Deck: AddPresentation_DefaultName" }, elements.Select(e => ((System.Xml.XmlElement)e.ParentNode).GetAttribute("name") + ": " + e.GetAttribute("name")));
                Assert.True(File.Exists(Path.Combine(Paths.MyElements, elements[0].GetAttribute("id") + ".png")));
                var second = host.App.Presentations.Open(Path.Combine(Paths.MyElements, elements[1].GetAttribute("id") + ".pptx"));
                Assert.Contains(second.Slides[1].Shapes.Cast<Shape>(), s => s.AutoShapeType == MsoAutoShapeType.msoShapeOval);
                second.Close();
            }
            finally
            {
                if (before == null) File.Delete(myElements); else File.WriteAllText(myElements, before);
            }
        }

        /// <summary>Next to the star, a picture P that goes on a slide's background or into the master.</summary>
        private static void PictureElement(string pasteModes)
        {
            using (var bitmap = new System.Drawing.Bitmap(40, 30))
            {
                bitmap.Save(StyleFolder("ElementWizard/P.png"), System.Drawing.Imaging.ImageFormat.Png);
            }
            // Overwrites the constructor's menu with two items, and the picture's paste modes vary
            // per test.
            File.WriteAllText(StyleFolder("ElementWizard.xml"), "<rendavo><menu id=\"m\" name=\"Shapes\" source=\"ElementWizard\"><item id=\"E1\" name=\"Star\" pasteMode=\"PasteElement|InsertSlide\"/>" +
                $"<item id=\"P\" name=\"Picture\" file=\"P.png\" pasteMode=\"{pasteModes}\"/></menu></rendavo>");
        }

        /// <summary>The wizard with this element of the menu "Shapes" checked, this paste mode chosen, and OK.</summary>
        private void Insert(string element, string radio)
        {
            AddInHost.WhenFormOpens<telteZo.Modules.ElementWizard.ElementWizardForm>(form =>
            {
                var tree = Field<DevExpress.XtraTreeList.TreeList>(form, "ElementsTree");
                tree.FocusedNode = tree.Nodes[0].Nodes[0];
                var gallery = Field<DevExpress.XtraBars.Ribbon.GalleryControl>(form, "ElementsGalleryControl").Gallery;
                // Items are matched by caption, which is the item's name.
                gallery.SetItemCheck(gallery.GetAllItems().Single(i => i.Caption == element), true, false);
                Field<DevExpress.XtraEditors.CheckEdit>(form, radio).Checked = true;
                Click(form, "OkButton");
            });
            host.Click("telteZo.ElementWizard.ShowElementWizard-1");
        }

        [Fact]
        public void ThePasteModesPutTheElementOnTheSlideItsBackgroundOrTheMaster()
        {
            // Here the picture allows only the background and master modes.
            PictureElement("SlideBackground|ReplaceInMaster");
            var slide = NewSlide();
            var pres = (Presentation)slide.Parent;
            Insert("Star", "PasteElementRadio");
            Assert.Equal(1, pres.Slides.Count);
            Assert.Contains(slide.Shapes.Cast<Shape>(), s => s.Name == "Star");
            // The slide itself is selected again before the background and master inserts.
            slide.Select();
            Insert("Picture", "SlideBackgroundRadio");
            Assert.Equal(MsoTriState.msoFalse, slide.FollowMasterBackground);
            Assert.Equal(MsoFillType.msoFillPicture, slide.Background.Fill.Type);
            Insert("Picture", "ReplaceInMasterRadio");
            // The master's picture is tagged with the element's id P.
            var logo = pres.SlideMaster.Shapes.Cast<Shape>().Single(s => s.Tags["RENDAVO_MASTERWIZARD"] == "P");
            Assert.Equal(MsoShapeType.msoPicture, logo.Type);
        }

        [Fact]
        public void APictureReplacesTheSelectedOneWhenChosenInTheImageOptions()
        {
            PictureElement("0");
            var slide = NewSlide();
            // The old picture's frame, at 100, 120 and sized 80 x 60, is what the new one must
            // take.
            var old = slide.Shapes.AddPicture(StyleFolder("ElementWizard/Thumbs/E1.png"), MsoTriState.msoFalse, MsoTriState.msoTrue, 100, 120, 80, 60);
            old.Select();
            AddInHost.WhenFormOpens<telteZo.Modules.ElementWizard.ImageOptionsForm>(form =>
            {
                form.SelectedImageRadio.Checked = true;
                ((DevExpress.XtraEditors.SimpleButton)form.Controls.Find("OkButton", true).Single()).PerformClick();
            });
            host.Click("telteZo.ElementWizard.PasteElement-1", "P;Picture");
            // The new picture fills the old one's frame, which is gone.
            var picture = slide.Shapes.Cast<Shape>().Single(s => s.Type == MsoShapeType.msoPicture);
            // A different id shows a new shape, and the Single above shows that the old one is
            // gone.
            Assert.NotEqual(old.Id, picture.Id);
            Assert.Equal(new[] { 100f, 120f, 80f, 60f }, new[] { picture.Left, picture.Top, picture.Width, picture.Height });
        }

        [Fact]
        public void UpdateThumbsRedrawsTheThumbnailsOfTheStylesElements()
        {
            // E1's thumbnail is a blank 160 x 90 one; the picture P (40 x 30) has none yet.
            PictureElement("4");
            NewSlide();
            // OK answers the message shown after the update.
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(question => question.DialogResult = DialogResult.OK);
            host.Click("telteZo.Admin.UpdateThumbs-1");
            // A slide's thumbnail is a sheet of its scalings side by side; a picture's, the largest.
            Assert.Equal(new System.Drawing.Size(920, 180), telteZo.Helpers.ImageHelpers.GetPngSize(StyleFolder("ElementWizard/Thumbs/E1.png")));
            Assert.Equal(new System.Drawing.Size(320, 180), telteZo.Helpers.ImageHelpers.GetPngSize(StyleFolder("ElementWizard/Thumbs/P.png")));
        }
    }
}
