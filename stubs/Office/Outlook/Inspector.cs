// Stand-in for Microsoft.Office.Interop.Outlook.Inspector (named by the code, never created).
namespace Microsoft.Office.Interop.Outlook
{
    public class Inspector
    {
    }
}
