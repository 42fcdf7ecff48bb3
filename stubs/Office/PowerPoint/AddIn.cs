// Stand-in for Microsoft.Office.Interop.PowerPoint.AddIn.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class AddIn
    {
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Path => System.IO.Path.GetDirectoryName(FullName);
        public MsoTriState Loaded { get; set; } = MsoTriState.msoTrue;
        public MsoTriState AutoLoad { get; set; } = MsoTriState.msoTrue;
    }
}
