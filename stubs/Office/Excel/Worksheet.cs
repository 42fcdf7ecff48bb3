// Stand-in for Microsoft.Office.Interop.Excel.Worksheet.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet : _Worksheet, DocEvents_Event
    {
        /// <summary>Raised when cells of the sheet are set through a Range.</summary>
        public event DocEvents_ChangeEventHandler Change;

        internal void OnChange(Range target) => Change?.Invoke(target);

        internal Worksheet(_Workbook workbook, string name, CellGrid grid) : base(workbook, name, grid)
        {
        }
    }
}
