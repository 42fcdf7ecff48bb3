/*
 * Pairs a timeline with one PowerPoint shape used as a separator; positioning and shape lookup do
 * nothing, and releasing frees the COM reference.
 */
using System.Runtime.InteropServices;
using telteZo.Helpers;
using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.TimelineWizard
{
    public class TimelineSeparator : TimelineObject
    {
        public Timeline Timeline { get; private set; }
        public Shape Shape { get; private set; }

        public TimelineSeparator(Timeline timeline, Shape shape)
        {
            this.Timeline = timeline;
            this.Shape = shape;
        }

        public void UpdatePosition()
        {
        }

        public void FindShapes()
        {
        }

        public void ReleaseComObjects()
        {
            if (this.Shape != null)
            {
                Marshal.ReleaseComObject(this.Shape);
                // Clearing the reference turns a second release call into a no-op.
                this.Shape = null;
            }
        }
    }
}
