// Stand-in for Microsoft.Office.Interop.Excel.DocEvents_ChangeEventHandler.
namespace Microsoft.Office.Interop.Excel
{
    public delegate void DocEvents_ChangeEventHandler(Range Target);
}
