using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace telteZo.Modules.ChartWizard {
    public partial class ChartWizard : Module {
        /// <summary>
        /// Stores value on chart cht as the alternative text of a hidden line shape named
        /// "rendavo_" + tag, replacing one earlier shape with that name.
        /// </summary>
        private void SetChartTag(object cht, string tag, string value) {
            dynamic shp = null;
            dynamic sh = null;
            try {
                shp = ((dynamic)cht).Shapes;
                // Walks backwards because COM shape collections are 1-based and deleting shifts
                // later indexes.
                for (int i = shp.Count; i > 0; i--) {
                    dynamic s = null;
                    try {
                        s = shp[i];
                        if (s.Name == "rendavo_" + tag) {
                            s.Delete();
                            // Stops after the first match, so only one earlier shape is removed.
                            break;
                        }
                    } finally {
                        if (s != null) Marshal.ReleaseComObject(s);
                    }
                }
                // Coordinates just outside the chart keep the line tiny and out of view.
                sh = shp.AddLine(-1, -1, -2, -1);
                sh.Visible = 0;
                sh.AlternativeText = value;
                sh.Name = "rendavo_" + tag;
            } finally {
                // Releases every COM reference even when a call throws.
                if (sh != null) Marshal.ReleaseComObject(sh);
                if (shp != null) Marshal.ReleaseComObject(shp);
            }
        }
    }
}
