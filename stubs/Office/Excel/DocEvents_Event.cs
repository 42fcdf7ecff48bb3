// Stand-in for Microsoft.Office.Interop.Excel.DocEvents_Event: the events of a worksheet.
namespace Microsoft.Office.Interop.Excel
{
    public interface DocEvents_Event
    {
        event DocEvents_ChangeEventHandler Change;
    }
}
