using System;
using System.Runtime.Serialization;

namespace talraNex.Exceptions
{
    /// <summary>
    /// The sign-in was refused for its user name, or no user name was given.
    /// </summary>
    [Serializable]
    public class InvalidUsernameException : InvalidConfigurationException
    {
        public InvalidUsernameException()
        {
        }

        public InvalidUsernameException(string message) : base(message)
        {
        }

        public InvalidUsernameException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InvalidUsernameException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
