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
    /// stand-in, one row per map ID, closed again when the map is no longer selected.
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
        public void MapDataIsOpenedInExcelUntilTheMapIsDeselected()
        {
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            var shapes = slide.Shapes;
            var data = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 1, 1);
            data.Name = "rendavoMapWizardData_m1";
            data.Tags.Add("rendavoMapWizardData", "Country");
            var de = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 10, 50, 50);
            de.Tags.Add("rendavo_MapWizard_ID", "DE");
            de.Tags.Add("rendavoMapWizardData", "Germany");
            var fr = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 70, 10, 50, 50);
            fr.Tags.Add("rendavo_MapWizard_ID", "FR");
            fr.Tags.Add("rendavoMapWizardData", "France");
            var other = shapes.AddShape(MsoAutoShapeType.msoShapeOval, 200, 200, 20, 20);
            shapes.Range(new object[] { 2, 3, 4 }).Group().Select();

            host.Click("telteZo.MapWizard.EditMap-1");
            var excel = (X.Application)Field(typeof(MapWizardManager), null, "xlApp");
            var sheet = (X._Worksheet)Field(typeof(MapWizardManager), null, "sht");
            try
            {
                string Cell(int row, int column) => System.Convert.ToString(sheet.Cells[row, column].Value);
                Assert.Equal(new[] { "ID", "Country", "FillColor", "LineColor", "Label" }, Enumerable.Range(1, 5).Select(c => Cell(1, c)));
                Assert.Equal(new[] { "DE", "Germany" }, new[] { Cell(2, 1), Cell(2, 2) });
                Assert.Equal(new[] { "FR", "France" }, new[] { Cell(3, 1), Cell(3, 2) });
                Assert.Equal(1, excel.Workbooks.Count);
            }
            finally
            {
                other.Select();
            }
            Assert.Equal(0, excel.Workbooks.Count);
            Assert.Null(Field(typeof(MapWizardManager), null, "xlApp"));
        }
    }
}
