/*
 * Holds the data for a status-update event: an action label plus current and total counts, all set
 * once by the constructor and read-only to subscribers.
 */
using telteZo.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace telteZo.Modules.GridSorter.Controls
{
    public class StatusUpdatedEventArgs : EventArgs
    {
        public string Action { get; private set; }
        public int Current { get; private set; }
        public int Total { get; private set; }

        public StatusUpdatedEventArgs(string action, int current, int total)
        {
            Action = action;
            Current = current;
            Total = total;
        }
    }
}
