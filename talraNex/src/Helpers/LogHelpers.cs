/*
 * Routes messages and exceptions to one delegate set by the host application; each overload passes
 * null for the argument it lacks, and nothing happens while no delegate is set.
 */
using System;

namespace talraNex.Helpers
{
    public static class LogHelpers
    {
        public static Action<string, Exception> LogAction
        {
            // The getter is private, so outside code can replace the delegate but not read it.
            private get;
            set;
        }

        public static void Log(Exception e)
        {
            //Pass e to client function
            if (LogAction != null)
            {
                LogAction(null, e);
            }
        }

        public static void Log(string message, Exception e)
        {
            //Pass e to client function
            if (LogAction != null)
            {
                LogAction(message, e);
            }
        }

        public static void Log(string message)
        {
            //Pass exception to client function
            if (LogAction != null)
            {
                LogAction(message, null);
            }
        }
    }
}
