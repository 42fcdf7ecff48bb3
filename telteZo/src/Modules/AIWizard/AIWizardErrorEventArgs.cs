using System;

namespace telteZo.Modules.AIWizard
{
    /// <summary>
    /// Carries the exception that ended a translation run.
    /// </summary>
    public class AIWizardErrorEventArgs : EventArgs
    {
        public Exception Exception { get; }

        public AIWizardErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }
    }
}
