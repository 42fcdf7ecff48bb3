/*
 * Carries two PowerPoint presentations as event data, set once in the constructor and read-only
 * afterwards because both setters are private.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.Presentation
{
    public class PresentationEventArgs : EventArgs
    {
        public Microsoft.Office.Interop.PowerPoint.Presentation NewPresentation { get; private set; }
        public Microsoft.Office.Interop.PowerPoint.Presentation ActivePresentation { get; private set; }
        /// <summary>
        /// Stores the arguments as given, with no null check: newPptx becomes NewPresentation and
        /// actPptx becomes ActivePresentation.
        /// </summary>
        public PresentationEventArgs(Microsoft.Office.Interop.PowerPoint.Presentation newPptx, Microsoft.Office.Interop.PowerPoint.Presentation actPptx)
        {
            NewPresentation = newPptx;
            ActivePresentation = actPptx;
        }
    }
}
