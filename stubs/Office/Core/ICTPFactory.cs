// Stand-in for Microsoft.Office.Core.ICTPFactory.
namespace Microsoft.Office.Core
{
    public interface ICTPFactory
    {
        CustomTaskPane CreateCTP(string CTPAxID, string CTPTitle, object CTPParentWindow);
    }
}
