using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Core;
using telteZo.Core;
using telteZo.Modules.ElementWizard;
using telteZo.Modules.MapWizard;
using Tests.PresentationCommands;
using Tests.Start;
using Xunit;
using X = Microsoft.Office.Interop.Excel;

namespace Tests.MapWizard
{
    /// <summary>
    /// MapWizard on the stand-in PowerPoint: the map picker, and a map's data opened in the Excel
    /// stand-in, one row per map ID, its fills edited there recolouring the map when the map is
    /// deselected, which closes the sheet and keeps it in the map for the next edit.
    /// </summary>
    [Collection("AddIn")]
    public class MapWizardTests
    {
        private readonly AddInHost host;

        public MapWizardTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        private static object Field(System.Type type, object owner, string name) => type.GetField(name, BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        [Fact]
        public void MapWizardOpensTheElementPickerOnMaps()
        {
            host.App.Presentations.Add();
            using (new StyleFolder(host.App, "A"))
            {
                string tag = null;
                AddInHost.WhenFormOpens<ElementWizardForm>(form =>
                {
                    tag = (string)Field(typeof(ElementWizardForm), form, "tag");
                    form.Close();
                });
                host.Click("telteZo.MapWizard.ShowMapWizard-1");
                Assert.Equal("Maps", tag);
            }
        }

        [Fact]
        public void ColoursAndPatternsEditedInTheMapsSheetRecolourTheMapAndOpenAgain()
        {
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            var shapes = slide.Shapes;
            var data = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 1, 1);
            data.Name = "rendavoMapWizardData_m1";
            data.Tags.Add("rendavoMapWizardData", "Country");
            // Three regions in one colour, as a map comes from the map picker.
            var regions = new[] { "DE|Germany", "FR|France", "IT|Italy" }.Select((r, i) =>
            {
                var region = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10 + 60 * i, 10, 50, 50);
                region.Name = "rendavo_" + r.Split('|')[0];
                region.Tags.Add("rendavo_MapWizard_ID", r.Split('|')[0]);
                region.Tags.Add("rendavoMapWizardData", r.Split('|')[1]);
                return region;
            }).ToList();
            var colour = regions[0].Fill.ForeColor.RGB;
            var other = shapes.AddShape(MsoAutoShapeType.msoShapeOval, 200, 200, 20, 20);
            var map = shapes.Range(new object[] { data.Name, "rendavo_DE", "rendavo_FR", "rendavo_IT" }).Group();
            map.Select();

            // The sheet: ID, Country, fill colour (column 3), line colour, label. The user fills DE
            // red and IT blue and gives FR a pattern (formats raise no Change), then deselects the
            // map, on which the map is updated from the sheet before Excel closes.
            host.Click("telteZo.MapWizard.EditMap-1");
            var excel = (X.Application)Field(typeof(MapWizardManager), null, "xlApp");
            var sheet = (X._Worksheet)Field(typeof(MapWizardManager), null, "sht");
            try
            {
                string Cell(int row, int column) => System.Convert.ToString(sheet.Cells[row, column].Value);
                Assert.Equal(new[] { "ID", "Country", "FillColor", "LineColor", "Label" }, Enumerable.Range(1, 5).Select(c => Cell(1, c)));
                Assert.Equal(new[] { "DE", "Germany", "FR", "France", "IT", "Italy" }, Enumerable.Range(2, 3).SelectMany(r => new[] { Cell(r, 1), Cell(r, 2) }));
                Assert.Equal(1, excel.Workbooks.Count);
                sheet.Cells[2, 3].Interior.Color = 0x0000FF;
                sheet.Cells[3, 3].Interior.Pattern = X.XlPattern.xlPatternGray50;
                sheet.Cells[3, 3].Interior.PatternColor = 0x00FF00;
                sheet.Cells[4, 3].Interior.Color = 0xFF0000;
            }
            finally
            {
                other.Select();
            }
            Assert.Equal(0, excel.Workbooks.Count);
            Assert.Null(Field(typeof(MapWizardManager), null, "xlApp"));
            // Every region stays, two in their new colours, FR patterned in its old colour.
            Assert.Equal(new[] { "DE", "FR", "IT" }, map.GroupItems.Cast<Microsoft.Office.Interop.PowerPoint.Shape>().Select(s => s.Tags["rendavo_MapWizard_ID"]).Where(id => id != "").OrderBy(id => id));
            Assert.Equal(new[] { 0x0000FF, colour, 0xFF0000 }, regions.Select(r => r.Fill.ForeColor.RGB));
            Assert.Equal(MsoFillType.msoFillPatterned, regions[1].Fill.Type);
            Assert.Equal(MsoPatternType.msoPattern50Percent, regions[1].Fill.Pattern);
            Assert.Equal(0x00FF00, regions[1].Fill.BackColor.RGB);

            // The second edit opens the workbook kept in the data shape's tags.
            map.Select();
            host.Click("telteZo.MapWizard.EditMap-1");
            sheet = (X._Worksheet)Field(typeof(MapWizardManager), null, "sht");
            try
            {
                Assert.Equal(new[] { 0x0000FF, colour, 0xFF0000 }, Enumerable.Range(2, 3).Select(r => (int)sheet.Cells[r, 3].Interior.Color));
                Assert.Equal(new object[] { (int)X.XlPattern.xlPatternGray50, 0x00FF00 }, new object[] { System.Convert.ToInt32(sheet.Cells[3, 3].Interior.Pattern), System.Convert.ToInt32(sheet.Cells[3, 3].Interior.PatternColor) });
            }
            finally
            {
                other.Select();
            }
        }
    }
}
