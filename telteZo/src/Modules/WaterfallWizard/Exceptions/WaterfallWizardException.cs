    /*
     * Exception types for the waterfall wizard: a general base and a not-configured subtype, which
     * the wizard's Execute shows as an information message.
     */
    using System;

namespace telteZo.Modules.WaterfallWizard.Exceptions
{
    public class WaterfallException : Exception
    {
        public WaterfallException()
        { }
        public WaterfallException(string message) : base(message)
        { }
    }
    public class WaterfallNotConfiguredException : WaterfallException
    {
        public WaterfallNotConfiguredException()
        { }
        public WaterfallNotConfiguredException(string message) : base(message)
        { }
    }
}
