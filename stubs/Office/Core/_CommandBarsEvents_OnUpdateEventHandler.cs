// Stand-in for Microsoft.Office.Core._CommandBarsEvents_OnUpdateEventHandler.
namespace Microsoft.Office.Core
{
    public delegate void _CommandBarsEvents_OnUpdateEventHandler();
}
