/*
 * Standalone exception, derived directly from Exception rather than from the file or configuration
 * bases, with the four standard constructors and no added state.
 */
using System;
using System.Runtime.Serialization;

namespace talraNex.Exceptions
{
    [Serializable]
    public class LegacyAuthenticationDisabledException : Exception
    {
        public LegacyAuthenticationDisabledException()
        {
        }

        public LegacyAuthenticationDisabledException(string message) : base(message)
        {
        }

        public LegacyAuthenticationDisabledException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected LegacyAuthenticationDisabledException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
