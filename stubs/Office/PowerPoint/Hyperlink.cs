// Stand-in for Microsoft.Office.Interop.PowerPoint.Hyperlink.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class Hyperlink
    {
        public string Address { get; set; } = "";
        public string SubAddress { get; set; } = "";
        public string ScreenTip { get; set; } = "";
        public string TextToDisplay { get; set; } = "";

        public void Delete()
        {
            Address = SubAddress = ScreenTip = "";
        }
    }
}
