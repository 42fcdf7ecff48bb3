/*
 * Exception type with the four standard constructors and no added state; the protected constructor
 * lets the runtime deserialize instances of this Serializable type.
 */
using System;
using System.Runtime.Serialization;

namespace talraNex.Exceptions
{
    [Serializable]
    public class AuthenticationCanceledException : Exception
    {
        public AuthenticationCanceledException()
        {
        }

        public AuthenticationCanceledException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps innerException as the cause.
        /// </summary>
        public AuthenticationCanceledException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected AuthenticationCanceledException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
