/*
 * Carries the count of completed chunks for a progress event.
 */
using System;

namespace telteZo.Modules.AIWizard
{
    public class ProgressChangedEventArgs : EventArgs
    {
        public int CompletedChunks { get; }

        public ProgressChangedEventArgs(int completed)
        {
            CompletedChunks = completed;
        }
    }
}
