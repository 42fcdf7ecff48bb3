// Stands in for DevExpress.XtraBars.Styles.BarManagerPaintStyle: the paint style painters are made for.
namespace DevExpress.XtraBars.Styles
{
    public class BarManagerPaintStyle
    {
        public string Name { get; set; } = "Skin";
    }
}
