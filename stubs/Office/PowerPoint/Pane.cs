// Stand-in for Microsoft.Office.Interop.PowerPoint.Pane.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Pane
    {
        private readonly Panes panes;

        internal Pane(Panes panes, PpViewType type) { this.panes = panes; ViewType = type; }

        public PpViewType ViewType { get; }
        public MsoTriState Active => panes.Item(panes.ActiveIndex) == this ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public void Activate() => panes.ActiveIndex = panes.Items.IndexOf(this) + 1;
    }
}
