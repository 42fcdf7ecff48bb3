// Stand-in for Microsoft.Office.Core.ShadowFormat (the text shadow of a Font2).
namespace Microsoft.Office.Core
{
    public class ShadowFormat
    {
        public MsoTriState Visible { get; set; } = MsoTriState.msoFalse;
    }
}
