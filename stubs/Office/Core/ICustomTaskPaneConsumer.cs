// Stand-in for Microsoft.Office.Core.ICustomTaskPaneConsumer.
namespace Microsoft.Office.Core
{
    public interface ICustomTaskPaneConsumer
    {
        void CTPFactoryAvailable(ICTPFactory CTPFactoryInst);
    }
}
