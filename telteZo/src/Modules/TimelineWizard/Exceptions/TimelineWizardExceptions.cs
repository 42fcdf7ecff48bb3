/*
 * Exception types for the timeline wizard. TimelineNotConfiguredException and
 * TimelineShapeNotFoundException both derive from TimelineException, so a single catch of
 * TimelineException covers both; each type has only a parameterless constructor and a message
 * constructor.
 */
using System;

namespace telteZo.Modules.TimelineWizard.Exceptions
{
    public class TimelineNotConfiguredException : TimelineException
    {
        public TimelineNotConfiguredException()
        {
        }

        public TimelineNotConfiguredException(string message)
            : base(message)
        {
        }
    }

    public class TimelineException : Exception
    {
        public TimelineException()
        {
        }

        public TimelineException(string message)
            : base(message)
        {
        }
    }
    public class TimelineShapeNotFoundException : TimelineException
    {
        public TimelineShapeNotFoundException()
        {
        }

        public TimelineShapeNotFoundException(string message)
            : base(message)
        {
        }
    }
}
