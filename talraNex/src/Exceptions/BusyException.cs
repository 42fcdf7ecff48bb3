using System;
using System.Runtime.Serialization;

namespace talraNex.Exceptions
{
    /// <summary>
    /// The service stayed busy (HTTP 429 or 503) through every retry.
    /// </summary>
    [Serializable]
    public class BusyException : Exception
    {
        public BusyException()
        {
        }

        public BusyException(string message) : base(message)
        {
        }

        public BusyException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor that goes with [Serializable], so the exception can be
        /// deserialized.
        /// </summary>
        protected BusyException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
