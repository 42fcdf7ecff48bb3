// Stand-in for Microsoft.Office.Core.COMAddIn.
namespace Microsoft.Office.Core
{
    public class COMAddIn
    {
        public string ProgId { get; set; }
        public string Description { get; set; }
        public object Object { get; set; }
        public bool Connect { get; set; }
        public string Guid { get; set; } = "";
    }
}
