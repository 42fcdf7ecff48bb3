using System;
using System.Runtime.Serialization;

namespace talraNex.Exceptions
{
    /// <summary>
    /// The account is blocked by its administrator.
    /// </summary>
    [Serializable]
    public class UserBlockedException : InvalidConfigurationException
    {
        /// <summary>
        /// Derives from InvalidConfigurationException, so handlers that catch that type also catch
        /// a blocked account.
        /// </summary>
        public UserBlockedException()
        {
        }

        public UserBlockedException(string message) : base(message)
        {
        }

        public UserBlockedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected UserBlockedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
