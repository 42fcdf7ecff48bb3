using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using telteZo.Modules.TimelineWizard;
using Tests.Start;
using Xunit;

namespace Tests.TimelineWizard
{
    /// <summary>
    /// Project timelines: created from the style's ProjectPlan.xml, then edited through the model
    /// the editor works on.
    /// </summary>
    [Collection("AddIn")]
    public class TimelineWizardTests : IDisposable
    {
        private readonly AddInHost host;

        /// <summary>
        /// xUnit makes an instance per test. Each test therefore gets a freshly written plan, and
        /// Dispose then closes the editor and removes the styles.
        /// </summary>
        public TimelineWizardTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
            ProjectPlan.Install();
        }

        public void Dispose()
        {
            // The editor is null when a test has already closed it or left its slide.
            Editor?.Close();
            ProjectPlan.Uninstall();
        }

        private Slide NewSlide()
        {
            var pres = host.App.Presentations.Add();
            // The presentation's style tag selects the style "TL" installed in the constructor.
            pres.Tags.Add("RENDAVO_STYLE_ID", "TL");
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            // The slide is made current and selected so the timeline command places the timeline
            // on it.
            host.App.ActiveWindow.View.GotoSlide(1);
            slide.Select();
            return slide;
        }

        /// <summary>
        /// Mono cannot give a modal dialog an owner window that a NativeWindow listens to (its
        /// Control.FromHandle casts the listener), so the editor's listener on the PowerPoint
        /// window (which follows moves and the backstage) lets go before the editor opens dialogs.
        /// </summary>
        private static void LetDialogsOpen() => Field<telteZo.Monitors.PptMonitor>(Editor, "pptMonitor").ReleaseHandle();

        private Shape Create(Slide slide)
        {
            host.Click("telteZo.TimelineWizard.ShowTimelineWizard-1");
            // Exactly one timeline group is expected; Single throws if the command added none or
            // more than one.
            return slide.Shapes.Cast<Shape>().Single(s => s.Name == "rendavo_timeline");
        }

        /// <summary>
        /// The plan stored on the data shape, inside the group or (while the editor has it
        /// open) on the slide.
        /// </summary>
        private static XmlDocument Plan(Slide slide)
        {
            // Groups are opened one level deep, which is where the data shape sits inside the
            // timeline group.
            var shapes = slide.Shapes.Cast<Shape>().SelectMany(s => s.Type == Microsoft.Office.Core.MsoShapeType.msoGroup ? s.GroupItems.Cast<Shape>() : new[] { s });
            var doc = new XmlDocument();
            // The plan XML lives in the data shape's tag rendavo_timeline, and exactly one data
            // shape must exist.
            doc.LoadXml(shapes.Single(s => s.Name == "rendavo_timeline_data").Tags["rendavo_timeline"]);
            return doc;
        }

        /// <summary>
        /// Null while no editor is open.
        /// </summary>
        private static TimelineForm Editor => telteZo.Modules.TimelineWizard.TimelineWizard.TimelineForm;

        [Fact]
        public void CreateTimelineBuildsTheGroupFromTheProjectPlan()
        {
            var slide = NewSlide();
            // As right after the start, nothing is selected: the timeline goes on the current slide.
            host.App.ActiveWindow.Selection.Unselect();
            var group = Create(slide);

            var canvas = group.GroupItems["rendavo_timeline_canvas"];
            Assert.Equal(new[] { 50f, 120f }, new[] { canvas.Left, canvas.Top });
            Assert.Equal(Microsoft.Office.Core.MsoTriState.msoFalse, group.GroupItems["rendavo_timeline_data"].Fill.Visible);
            // A new plan holds three rows, each with one text for each of the four columns in
            // ProjectPlan.Xml.
            var rows = Plan(slide).SelectNodes("/rendavo/projectplan/rows/row").Cast<XmlElement>().ToList();
            Assert.Equal(3, rows.Count);
            Assert.All(rows, r => Assert.Equal(4, r.SelectNodes("text").Count));
        }

        [Fact]
        public void WithoutAProjectPlanTheUserIsToldAndNothingIsAdded()
        {
            var slide = NewSlide();
            // Only the file is deleted; the folder stays for Dispose to remove.
            File.Delete(Path.Combine(ProgramFolder.Customization, "TL", "ProjectPlan.xml"));
            int shapes = slide.Shapes.Count;
            bool told = false;
            // Registered before the click because the message is modal; OK closes it.
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form => { told = true; form.DialogResult = DialogResult.OK; });
            host.Click("telteZo.TimelineWizard.ShowTimelineWizard-1");
            Assert.True(told);
            Assert.Equal(shapes, slide.Shapes.Count);
        }

        [Fact]
        public void SelectingTheTimelineOpensTheEditorForItsSlide()
        {
            var slide = NewSlide();
            Create(slide);
            Assert.Equal(slide.SlideID, Editor.CurrentSlideId);
            Assert.Equal(3, Editor.Timeline.Rows.Count);
        }

        [Fact]
        public void GoingToAnotherSlideClosesTheEditor()
        {
            var slide = NewSlide();
            var other = slide.Parent.Slides.AddSlide(2, slide.CustomLayout);
            Create(slide);
            Assert.NotNull(Editor);
            host.App.ActiveWindow.View.GotoSlide(2);
            Assert.Null(Editor);
        }

        /// <summary>
        /// A click on an entry of one of the editor's context menus (contextMenu,
        /// contextMenuColumns, contextMenuNoObjectSelected).
        /// </summary>
        private static void ClickMenu(string menu, string item)
        {
            // The menus are private fields. Find also searches nested entries, and the first match
            // is clicked.
            var strip = (ContextMenuStrip)typeof(TimelineForm).GetField(menu, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Editor);
            strip.Items.Find(item, true).First().PerformClick();
        }

        private static int PlanRows(Slide slide) => Plan(slide).SelectNodes("/rendavo/projectplan/rows/row").Count;

        [Fact]
        public void AResizedTimelineIsRebuiltToItsNewSize()
        {
            var slide = NewSlide();
            var group = Create(slide);
            // The group is resized with the editor closed. Selecting it together with another
            // shape is what the test expects to make the add-in rebuild it.
            Editor.Close();
            var box = slide.Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeRectangle, 0, 0, 10, 10);
            group.Width = 700;
            slide.Shapes.Range(new object[] { group.Name, box.Name }).Select();

            var rebuilt = slide.Shapes.Cast<Shape>().Single(s => s.Name == "rendavo_timeline");
            // The stored width is parsed with the invariant culture. A precision of 1 compares to
            // one decimal place.
            Assert.Equal(700f, float.Parse(rebuilt.GroupItems["rendavo_timeline_data"].Tags["rendavo_timeline_width"], System.Globalization.CultureInfo.InvariantCulture), 1);
            Assert.Equal(700f, rebuilt.GroupItems["rendavo_timeline_canvas"].Width, 1);
        }

        [Fact]
        public void GroupingATimelineWithAnotherShapeIsRefused()
        {
            var slide = NewSlide();
            var group = Create(slide);
            Editor.Close();
            var box = slide.Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeRectangle, 0, 0, 10, 10);
            slide.Shapes.Range(new object[] { group.Name, box.Name }).Select();
            int shapes = slide.Shapes.Count;
            string text = null;
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form =>
            {
                text = form.Controls.Find("TextLabel", true)[0].Text;
                form.DialogResult = DialogResult.OK;
            });
            host.Click("telteZo.Native.ObjectsGroup-1");
            // The refusal comes as a message, and the shape count and the timeline group stay as
            // they were.
            Assert.Equal("GroupingNotSupported", text);
            Assert.Equal(shapes, slide.Shapes.Count);
            Assert.Contains(slide.Shapes.Cast<Shape>(), s => s.Name == "rendavo_timeline");
        }

        [Fact]
        public void AddRowAddsARowToThePlan()
        {
            var slide = NewSlide();
            Create(slide);
            ClickMenu("contextMenuNoObjectSelected", "AddRow");
            Assert.Equal(4, Editor.Timeline.Rows.Count);
            Assert.Equal(4, PlanRows(slide));
        }

        /// <summary>
        /// Where the context menu was opened: the screen point of a day in a row.
        /// </summary>
        private void ContextMenuAt(TimelineRow row, DateTime day)
        {
            var timeline = Editor.Timeline;
            // This is the middle of the day. 4 March is 3 days after the 1 March start, so x lies
            // 3.5 day widths right of the calendar's left edge.
            float x = timeline.CalendarColumn.Left + ((float)(day - timeline.Settings.Start).TotalDays + 0.5f) * timeline.DayWidth;
            var window = host.App.ActiveWindow;
            // The point is halfway down the row, and both coordinates go from points to screen
            // pixels.
            var point = new System.Drawing.Point(window.PointsToScreenPixelsX(x), window.PointsToScreenPixelsY(row.Top + row.Height / 2));
            // Set directly instead of opening the menu; the insert commands read this position.
            typeof(TimelineForm).GetField("contextMenuPos", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Editor, point);
        }

        private static XmlElement PlanItem(Slide slide) => (XmlElement)Plan(slide).SelectSingleNode("/rendavo/projectplan/items/item");

        [Fact]
        public void InsertItemAddsABarOfFiveDaysOnTheRowAtTheClickedDay()
        {
            var slide = NewSlide();
            Create(slide);
            var row = Editor.Timeline.Rows[1];
            ContextMenuAt(row, new DateTime(2024, 3, 4));
            // The first entry under InsertItem inserts a bar; a later test uses the second for a
            // milestone.
            var strip = (ContextMenuStrip)typeof(TimelineForm).GetField("contextMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Editor);
            ((ToolStripMenuItem)strip.Items["InsertItem"]).DropDownItems[0].PerformClick();

            var item = PlanItem(slide);
            Assert.Equal(row.Id, item.GetAttribute("rowId"));
            Assert.Equal("2024-03-04", item.GetAttribute("start"));
            // The new bar ends 5 days after its start: 4 + 5 = 9 March.
            Assert.Equal("2024-03-09", item.GetAttribute("end"));
            Assert.Single(Editor.Timeline.Items);
            Assert.NotNull(Editor.Timeline.Items[0].Shape);
        }

        /// <summary>
        /// For a missing private member, GetField or GetMethod returns null, so a rename shows up
        /// as a NullReferenceException in these helpers.
        /// </summary>
        private static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        private static void Run(object owner, string method, params object[] args) => owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);

        private TimelineItem InsertBar(Slide slide)
        {
            Create(slide);
            ContextMenuAt(Editor.Timeline.Rows[0], new DateTime(2024, 3, 4));
            ((ToolStripMenuItem)Field<ContextMenuStrip>(Editor, "contextMenu").Items["InsertItem"]).DropDownItems[0].PerformClick();
            return Editor.Timeline.Items[0];
        }

        [Fact]
        public void TheItemPropertiesSetTheEndOfTheItem()
        {
            var slide = NewSlide();
            var item = InsertBar(slide);
            // The item is made the selected one directly, because the Property command acts on it.
            typeof(TimelineForm).GetField("selectedTimelineItem", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Editor, item);
            // Must run before any command below that opens one of the editor's dialogs.
            LetDialogsOpen();
            AddInHost.WhenFormOpens<TimelineDynamicObjectPropertyForm>(form =>
            {
                Field<DevExpress.XtraEditors.DateEdit>(form, "EndEdit").EditValue = new DateTime(2024, 3, 15);
                Field<DevExpress.XtraEditors.SimpleButton>(form, "OkButton").PerformClick();
            });
            ClickMenu("contextMenu", "Property");
            Assert.Equal("2024-03-15", PlanItem(slide).GetAttribute("end"));
        }

        [Fact]
        public void ClickingACellEditsItsText()
        {
            var slide = NewSlide();
            Create(slide);
            var text = Editor.Timeline.Rows[0].Texts[ColumnType.Activity];
            var window = host.App.ActiveWindow;
            // SetText is run directly below. The pointer, 5 points into the Activity cell and
            // halfway down, is the only hint to which cell is meant.
            Cursor.Position = new System.Drawing.Point(window.PointsToScreenPixelsX(text.Shape.Left + 5), window.PointsToScreenPixelsY(text.Shape.Top + text.Shape.Height / 2));
            bool opened = false;
            AddInHost.WhenFormOpens<TimelineSetTextForm>(form =>
            {
                opened = true;
                Field<telteZo.Controls.RichTextBoxEx>(form, "TextEdit").Text = "Design";
                // A click beside the box confirms it.
                Win32.Win32Stub.MouseEvent(form.Right + 50, form.Bottom + 50, 0x201);
            });
            LetDialogsOpen();
            Run(Editor, "SetText");
            Assert.True(opened);
            Assert.Contains("Design", text.Shape.TextFrame2.TextRange.Text);
            Assert.Contains("Design", Plan(slide).SelectSingleNode("/rendavo/projectplan/rows/row/text[@type='1']").Attributes["text"].Value);
        }

        private static XmlElement PlanSettings(Slide slide) => (XmlElement)Plan(slide).SelectSingleNode("/rendavo/projectplan/settings");

        [Fact]
        public void TheSettingsMoveTheProjectWithItsItems()
        {
            var slide = NewSlide();
            InsertBar(slide);
            LetDialogsOpen();
            AddInHost.WhenFormOpens<telteZo.Modules.TimelineWizard.Settings.TimelineSettingsForm>(form =>
            {
                Field<DevExpress.XtraEditors.CheckButton>(form, "MoveProjectButton").Checked = true;
                // Moving the project shifts everything by the same 7 days: the start goes from 1
                // to 8 March, the end from 31 May to 7 June, and the bar from 4–9 March to 11–16
                // March.
                Field<DevExpress.XtraEditors.DateEdit>(form, "StartEdit").EditValue = new DateTime(2024, 3, 8);
                Field<DevExpress.XtraEditors.SimpleButton>(form, "OkButton").PerformClick();
            });
            // The Calendar entry opens the settings form handled above.
            ClickMenu("contextMenuColumns", "Calendar");

            Assert.Equal(new[] { "2024-03-08", "2024-06-07" }, new[] { PlanSettings(slide).GetAttribute("start"), PlanSettings(slide).GetAttribute("end") });
            Assert.Equal(new[] { "2024-03-11", "2024-03-16" }, new[] { PlanItem(slide).GetAttribute("start"), PlanItem(slide).GetAttribute("end") });
        }

        [Fact]
        public void WithTheHolidayServiceOutOfReachTheHolidaysStayAsTheyWere()
        {
            // Written before the timeline is created, so the plan starts out with this holiday.
            File.WriteAllText(Path.Combine(ProgramFolder.Customization, "TL", "ProjectPlan.xml"), ProjectPlan.Xml.Replace("<holidays />", "<holidays><holiday date=\"2024-04-01\" name=\"Easter Monday\" /></holidays>"));
            var slide = NewSlide();
            Create(slide);
            LetDialogsOpen();
            string warning = null;
            bool canLoad = true;
            AddInHost.WhenFormOpens<telteZo.Modules.TimelineWizard.Settings.TimelineSettingsForm>(form =>
            {
                Field<DevExpress.XtraEditors.CheckEdit>(form, "ShowHolidays").Checked = true;
                warning = Field<DevExpress.XtraEditors.LabelControl>(form, "HolidayWarning").Text;
                canLoad = Field<DevExpress.XtraEditors.SimpleButton>(form, "LoadButton").Enabled;
                Field<DevExpress.XtraEditors.SimpleButton>(form, "OkButton").PerformClick();
            });
            // The service's requests go through a proxy on this machine where nothing listens.
            var proxy = System.Net.WebRequest.DefaultWebProxy;
            // FreePort gives a port with no listener. The proxy setting is process-wide, so it is
            // put back in finally.
            System.Net.WebRequest.DefaultWebProxy = new System.Net.WebProxy("127.0.0.1", Tests.talraNex.TempFolder.FreePort());
            try
            {
                ClickMenu("contextMenuColumns", "Calendar");
            }
            finally
            {
                System.Net.WebRequest.DefaultWebProxy = proxy;
            }

            // The failed lookup disables loading, yet the holiday already in the plan stays and is
            // now shaded.
            Assert.Equal("PopulateCountry_Error", warning);
            Assert.False(canLoad);
            var holidays = (XmlElement)PlanSettings(slide).SelectSingleNode("calendar/holidays");
            Assert.Equal("1", holidays.GetAttribute("shaded"));
            Assert.Equal(new[] { "2024-04-01 Easter Monday" }, holidays.SelectNodes("holiday").Cast<XmlElement>().Select(h => h.GetAttribute("date") + " " + h.GetAttribute("name")));
        }

        [Fact]
        public void AnExportedPlanImportedIntoAnotherTimelineAddsItsRowsAndItems()
        {
            InsertBar(NewSlide());
            var file = Path.Combine(ProgramFolder.Root, "plan.xml");
            TimelineImportExport.ExportToXml(Editor.Timeline, file);
            Assert.Equal(3, XDocumentRows(file));
            Editor.Close();

            var slide = NewSlide();
            Create(slide);
            // Rows are added, not replaced: 3 existing plus 3 imported gives 6.
            TimelineImportExport.ImportFromXml(Editor.Timeline, File.ReadAllText(file), rows: AddOrReplace.Add);
            Assert.Equal(6, PlanRows(slide));
            Assert.Equal("2024-03-04", PlanItem(slide).GetAttribute("start"));
        }

        private static int XDocumentRows(string file)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            return doc.SelectNodes("/rendavo/projectplan/rows/row").Count;
        }

        [Fact]
        public void TheExcelExportListsTheRowsAndItemsAndImportsBack()
        {
            var slide = NewSlide();
            InsertBar(slide);
            var file = Path.Combine(ProgramFolder.Root, "plan.xlsx");
            TimelineImportExport.ExportToExcel(Editor.Timeline, file);
            using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(file)))
            {
                var plan = package.Workbook.Worksheets["Project Plan"];
                // The header cells are fixed: Start, End and Item Type in columns 2 to 4, ID in
                // column 18, and Date first on the Holidays sheet.
                Assert.Equal(new object[] { "Start", "End", "Item Type" }, new[] { plan.Cells[1, 2].Value, plan.Cells[1, 3].Value, plan.Cells[1, 4].Value });
                Assert.Equal("ID", plan.Cells[1, 18].Value);
                Assert.Equal("Date", package.Workbook.Worksheets["Holidays"].Cells[1, 1].Value);
            }

            // Replacing the rows with the three exported ones keeps the count at 3.
            TimelineImportExport.ImportFromExcel(Editor.Timeline, file, AddOrReplace.Replace, AddOrReplace.No);
            Assert.Equal(3, PlanRows(slide));
            Assert.Equal("2024-03-04", PlanItem(slide).GetAttribute("start"));
        }

        [Fact]
        public void CutTakesTheTimelineToTheClipboard()
        {
            var slide = NewSlide();
            Create(slide);
            ClickMenu("contextMenuNoObjectSelected", "Cut");
            // Cut closes the editor and removes the group from the slide.
            Assert.Null(Editor);
            Assert.DoesNotContain(slide.Shapes.Cast<Shape>(), s => s.Name == "rendavo_timeline");

            // The pasted copy brings its plan tag along, so its three rows can be read again.
            var pasted = slide.Shapes.Paste()[1];
            Assert.Equal(3, Plan(slide).SelectNodes("/rendavo/projectplan/rows/row").Count);
            Assert.Equal("rendavo_timeline", pasted.Name);
        }

        [Fact]
        public void ATimelineOfAnotherStyleTakesTheNewStyleWhenChosen()
        {
            var slide = NewSlide();
            Create(slide);
            LetDialogsOpen();
            // The presentation now names TL2 while the timeline still carries TL.
            slide.Parent.Tags.Add("RENDAVO_STYLE_ID", "TL2");
            AddInHost.WhenFormOpens<telteZo.Modules.TimelineWizard.StyleSelector>(form =>
            {
                Field<DevExpress.XtraEditors.CheckEdit>(form, "NewStyleCheck").Checked = true;
                Field<DevExpress.XtraEditors.SimpleButton>(form, "ApplyButton").PerformClick();
            });
            // Called directly; the handler above chooses the new style.
            Editor.StyleSelectorInitialize();
            Assert.Equal("TL2", Editor.Timeline.Data.Tags["rendavo_timeline_style_id"]);
        }

        [Fact]
        public void ApplyingTheStyleAgainPutsItsLayoutBackIntoThePlan()
        {
            var slide = NewSlide();
            Create(slide);
            ((XmlElement)Editor.Timeline.XmlDocument.SelectSingleNode("/rendavo/layouts/layout/standard/fill")).SetAttribute("foreColor", "#123456");
            // ApplyStyle takes the layout from the style's plan again, which undoes the edited
            // fill; the layout id stays std.
            Editor.Timeline.ApplyStyle(false);
            Assert.Equal("#ffffff", ((XmlElement)Editor.Timeline.XmlDocument.SelectSingleNode("/rendavo/layouts/layout/standard/fill")).GetAttribute("foreColor"));
            Assert.Equal("std", ((XmlElement)Editor.Timeline.XmlDocument.SelectSingleNode("/rendavo/projectplan")).GetAttribute("layoutId"));
        }

        [Fact]
        public void AHolidayOnAWeekendIsTakenOffTheWorkingDaysOnce()
        {
            File.WriteAllText(Path.Combine(ProgramFolder.Customization, "TL", "ProjectPlan.xml"), ProjectPlan.Xml.Replace("<holidays />", "<holidays shaded=\"1\"><holiday date=\"2024-03-30\" name=\"Holy Saturday\" /></holidays>"));
            var slide = NewSlide();
            Create(slide);
            // Friday 29 March to Monday 1 April: the holiday is the Saturday, so two working days remain.
            Assert.Equal(2, TimelineHelpers.WorkingDays(new DateTime(2024, 3, 29), new DateTime(2024, 4, 1), Editor.Timeline.Settings));
        }

        private static void Press(System.Windows.Forms.Keys key)
        {
            // A key press is a down event followed by an up event.
            Win32.Win32Stub.KeyEvent((int)key, true);
            Win32.Win32Stub.KeyEvent((int)key, false);
        }

        [Fact]
        public void DeleteRemovesTheSelectedRowAndInsertAddsOne()
        {
            var slide = NewSlide();
            Create(slide);
            var row = Editor.Timeline.Rows[1];
            // SelectedObjectsAdd selects the row the way a click would.
            typeof(TimelineForm).GetMethod("SelectedObjectsAdd", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Editor, new object[] { row });
            LetDialogsOpen();
            bool asked = false;
            // Delete asks first, and OK confirms.
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form => { asked = true; form.DialogResult = DialogResult.OK; });
            Press(Keys.Delete);
            Assert.True(asked);
            Assert.Equal(2, PlanRows(slide));
            Assert.DoesNotContain(row, Editor.Timeline.Rows);

            // Insert adds a row back, bringing the count to 3 again.
            Press(Keys.Insert);
            Assert.Equal(3, PlanRows(slide));
        }

        /// <summary>
        /// The pointer at a point of the slide (in points), with the editor's mouse handler for
        /// this kind of event (Move, Down, Up) getting it.
        /// </summary>
        private void Mouse(string kind, float x, float y, MouseButtons button = MouseButtons.Left)
        {
            var window = host.App.ActiveWindow;
            var point = new System.Drawing.Point(window.PointsToScreenPixelsX(x), window.PointsToScreenPixelsY(y));
            // The pointer and the event both carry the point, in screen pixels.
            Cursor.Position = point;
            // The handler is found by name: TimelineForm_Mouse plus Move, Down or Up.
            typeof(TimelineForm).GetMethod("TimelineForm_Mouse" + kind, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Editor, new object[] { Editor, new MouseEventArgs(button, 1, point.X, point.Y, 0) });
        }

        [Fact]
        public void DraggingTheCalendarsLeftEdgeMovesTheStart()
        {
            var slide = NewSlide();
            Create(slide);
            var timeline = Editor.Timeline;
            // The editor takes the window's scale when it places itself over the slide; on the
            // virtual display its screen capture of the panes fails before that, so it is taken here.
            typeof(TimelineForm).GetMethod("SetScale", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Editor, new object[] { host.App.ActiveWindow });
            float left = timeline.CalendarColumn.Left, y = timeline.Top + 5;
            // A click inside the calendar comes first. The edge is then pressed and dragged as a
            // separate gesture.
            Mouse("Move", left + timeline.CalendarColumn.Width / 2, y);
            Mouse("Down", left + timeline.CalendarColumn.Width / 2, y);
            Mouse("Up", left + timeline.CalendarColumn.Width / 2, y);
            Mouse("Move", left, y);
            Mouse("Down", left, y);
            // 10.5 day widths lands mid-day on the 11th day, 1 + 10 = 11 March, clear of any day
            // boundary.
            Mouse("Move", left + 10.5f * timeline.DayWidth, y);
            Mouse("Up", left + 10.5f * timeline.DayWidth, y);
            Assert.Equal("2024-03-11", PlanSettings(slide).GetAttribute("start"));
        }

        /// <summary>
        /// Ctrl held as Mono's X11 driver records it: its keyboard's key state table (by virtual
        /// key, 0x80 = down), which Control.ModifierKeys reads.
        /// </summary>
        private static byte[] KeyStates()
        {
            // XplatUIX11 exists only in Mono's Windows Forms. Elsewhere GetType returns null and
            // this line fails.
            var keyboard = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return Field<byte[]>(keyboard, "key_state_table");
        }

        [Fact]
        public void ARowDraggedWithCtrlIsCopiedWithItsTextsAndItems()
        {
            var slide = NewSlide();
            InsertBar(slide);
            var rows = Editor.Timeline.Rows;
            rows[0].Texts[ColumnType.Activity].Text = "Design";
            // 60 days after the 1 March start is 30 April, far from the bar at 4 March, so the
            // press lands on the row and not on the item.
            float x = Editor.Timeline.CalendarColumn.Left + 60 * Editor.Timeline.DayWidth;
            // The table is process-wide, so Ctrl is released in finally; otherwise later tests
            // would see it held.
            KeyStates()[0x11] = 0x80;
            try
            {
                Mouse("Move", x, rows[0].Top + rows[0].Height / 2);
                Mouse("Down", x, rows[0].Top + rows[0].Height / 2);
                // Dropping on the third row makes the copy the fourth row.
                Mouse("Move", x, rows[2].Top + rows[2].Height / 2);
                Mouse("Up", x, rows[2].Top + rows[2].Height / 2);
            }
            finally
            {
                KeyStates()[0x11] = 0;
            }

            var plan = Plan(slide);
            Assert.Equal(4, PlanRows(slide));
            var copied = plan.SelectNodes("/rendavo/projectplan/rows/row[text[@type='1']/@text='Design']/@id").Cast<XmlAttribute>().Select(a => a.Value).ToList();
            Assert.Equal(2, copied.Count);
            // The original row is the first match. Each copy has its own bar starting 4 March, in
            // the same row order.
            Assert.Equal(rows[0].Id, copied[0]);
            Assert.Equal(copied, plan.SelectNodes("/rendavo/projectplan/items/item").Cast<XmlElement>().Where(i => i.GetAttribute("start") == "2024-03-04").Select(i => i.GetAttribute("rowId")));
        }

        [Fact]
        public void TheColourMenuColoursTheClickedItemWithAPaletteColour()
        {
            var slide = NewSlide();
            var item = InsertBar(slide);
            float x = item.Shape.Left + item.Shape.Width / 2, y = item.Shape.Top + item.Shape.Height / 2;
            Mouse("Move", x, y);
            Mouse("Down", x, y);
            Mouse("Up", x, y);
            var colours = (ToolStripMenuItem)Field<ContextMenuStrip>(Editor, "contextMenu").Items["Color"];
            Run(Editor, "ColorMenu_DropDownOpening", colours, EventArgs.Empty);
            // #ed7d31 is the second palette colour, so its index is 1.
            colours.DropDownItems.Cast<ToolStripItem>().Single(i => (i.Tag as TimelineColor)?.Value == "#ed7d31").PerformClick();

            Assert.Equal("1", PlanItem(slide).GetAttribute("palette"));
            // ToOle gives the colour in PowerPoint's RGB form, with red in the low byte.
            Assert.Equal(ColorTranslator.ToOle(ColorTranslator.FromHtml("#ed7d31")), item.Shape.Fill.ForeColor.RGB);
        }

        /// <summary>
        /// A press of a check entry of the context menu (row shade, line above or below).
        /// </summary>
        private static void Check(string item) => Run(Editor, "CheckBox" + item + "MenuItem_MouseDown", Field<ContextMenuStrip>(Editor, "contextMenu").Items[item == "RowShade" ? "RowShades" : item], new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));

        [Fact]
        public void ARightClickedRowTakesAShadeInAPaletteColourAndALineAbove()
        {
            var slide = NewSlide();
            Create(slide);
            var row = Editor.Timeline.Rows[1];
            float x = Editor.Timeline.CalendarColumn.Left + 20, y = row.Top + row.Height / 2;
            Mouse("Move", x, y);
            // A right press on the row makes it the target of the context menu entries.
            Mouse("Down", x, y, MouseButtons.Right);
            Check("RowShade");
            Check("LineAbove");
            var colours = (ToolStripMenuItem)Field<ContextMenuStrip>(Editor, "contextMenu").Items["RowColor"];
            Run(Editor, "RowColorMenu_DropDownOpening", colours, EventArgs.Empty);
            // #dddddd is the first interval shade colour, hence shadespalette 0.
            colours.DropDownItems.Cast<ToolStripItem>().Single(i => (i.Tag as TimelineColor)?.Value == "#dddddd").PerformClick();
            Field<ContextMenuStrip>(Editor, "contextMenu").Close();

            var planRow = (XmlElement)Plan(slide).SelectNodes("/rendavo/projectplan/rows/row")[1];
            Assert.Equal(new[] { "1", "1", "0" }, new[] { planRow.GetAttribute("rowShade"), planRow.GetAttribute("lineAbove"), planRow.GetAttribute("shadespalette") });
            Assert.Equal(ColorTranslator.ToOle(ColorTranslator.FromHtml("#dddddd")), row.Texts[ColumnType.Activity].Shape.Fill.ForeColor.RGB);
        }

        [Fact]
        public void AnIntervalShadeIsInsertedAtTheClickedDayAndDeleted()
        {
            var slide = NewSlide();
            Create(slide);
            ContextMenuAt(Editor.Timeline.Rows[0], new DateTime(2024, 3, 4));
            ClickMenu("contextMenu", "InsertIntervalShades");
            var shade = (XmlElement)Plan(slide).SelectSingleNode("/rendavo/projectplan/intervalshades/intervalshade");
            // A new shade gets the same 5-day length as a new bar: 4 to 9 March.
            Assert.Equal(new[] { "2024-03-04", "2024-03-09" }, new[] { shade.GetAttribute("start"), shade.GetAttribute("end") });

            var shape = Editor.Timeline.Shades[0].Shape;
            float x = shape.Left + shape.Width / 2, y = shape.Top + shape.Height / 2;
            Mouse("Move", x, y);
            Mouse("Down", x, y);
            Mouse("Up", x, y);
            LetDialogsOpen();
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form => form.DialogResult = DialogResult.OK);
            ClickMenu("contextMenu", "DeleteShades");
            Assert.Empty(Editor.Timeline.Shades);
            Assert.Null(Plan(slide).SelectSingleNode("/rendavo/projectplan/intervalshades/intervalshade"));
        }

        [Fact]
        public void AMilestoneRepeatedEveryTwoWeeksIsDrawnUntilTheEnd()
        {
            var slide = NewSlide();
            Create(slide);
            ContextMenuAt(Editor.Timeline.Rows[0], new DateTime(2024, 3, 4));
            ((ToolStripMenuItem)Field<ContextMenuStrip>(Editor, "contextMenu").Items["InsertItem"]).DropDownItems[1].PerformClick();
            var milestone = Editor.Timeline.Items.Single();
            typeof(TimelineForm).GetField("selectedTimelineItem", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Editor, milestone);
            LetDialogsOpen();
            AddInHost.WhenFormOpens<TimelineDynamicObjectPropertyForm>(form =>
            {
                // 2 together with Weeks repeats the milestone every two weeks; the plan stores the
                // 2.
                Field<DevExpress.XtraEditors.SpinEdit>(form, "DaysEdit").EditValue = 2;
                var periods = Field<DevExpress.XtraEditors.ComboBoxEdit>(form, "PeriodsEdit");
                // The combo items expose a PeriodType property, which is read through reflection.
                periods.EditValue = periods.Properties.Items.Cast<object>().Single(i => (PeriodType)i.GetType().GetProperty("PeriodType").GetValue(i) == PeriodType.Weeks);
                Field<DevExpress.XtraEditors.SimpleButton>(form, "OkButton").PerformClick();
            });
            ClickMenu("contextMenu", "Property");

            // The milestone sits on 4 March. Every 14 days after that gives 18 March through 27
            // May; 10 June would fall past the 31 May end. The original itself is not marked as
            // repeated.
            Assert.Equal(new[] { "03-18", "04-01", "04-15", "04-29", "05-13", "05-27" }, Editor.Timeline.Items.Where(i => i.Repeated).Select(i => i.Start.ToString("MM-dd")).OrderBy(d => d));
            Assert.Equal("2", PlanItem(slide).GetAttribute("repeat"));
        }
    }
}
