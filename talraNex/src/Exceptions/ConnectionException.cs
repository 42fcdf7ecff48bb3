using System;
using System.Runtime.Serialization;

namespace talraNex.Exceptions
{
    /// <summary>
    /// The share or site could not be reached, or it did not answer in time.
    /// </summary>
    [Serializable]
    public class ConnectionException : Exception
    {
        public ConnectionException()
        {
        }

        public ConnectionException(string message) : base(message)
        {
        }

        public ConnectionException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ConnectionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
