// Stand-in for Microsoft.Office.Core.IRibbonControl.
namespace Microsoft.Office.Core
{
    public interface IRibbonControl
    {
        string Id { get; }
        string Tag { get; }
        object Context { get; }
    }
}
