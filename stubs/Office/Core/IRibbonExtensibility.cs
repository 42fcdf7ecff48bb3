// Stand-in for Microsoft.Office.Core.IRibbonExtensibility.
namespace Microsoft.Office.Core
{
    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }
}
