using System;

namespace telteZo.Modules.AgendaWizard.Controls
{
    /// <summary>
    /// The rows dragged in the agenda grid and where they were dropped.
    /// </summary>
    public class GridRowMoveEventArgs : EventArgs
    {
        public GridRowMoveEventArgs(int[] sourceIndices, int targetIndex, AgendaInsertMode insertMode)
        {
            SourceIndices = sourceIndices;
            TargetIndex = targetIndex;
            InsertMode = insertMode;
        }

        public int[] SourceIndices { get; }
        public int TargetIndex { get; }
        public AgendaInsertMode InsertMode { get; }
    }
}
