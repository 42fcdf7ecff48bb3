// Stand-in for Microsoft.Office.Core.ThemeFont.
namespace Microsoft.Office.Core
{
    public class ThemeFont
    {
        public string Name { get; set; }
    }
}
