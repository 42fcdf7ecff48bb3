/*
 * FileManagementException subclass. Its optional-argument constructor hands functionCall to the
 * base as the message, so new NoFullControlException("/site/doc") gives Local false and a null
 * message.
 */
using System;
using System.Runtime.Serialization;

namespace talraNex.Exceptions
{
    [Serializable]
    public class NoFullControlException : FileManagementException
    {
        public NoFullControlException(string path, bool local, string message) : base(path, local, message)
        {
        }

        public NoFullControlException(string path, bool local = false, string functionCall = null, Exception innerException = null) : base(path, local, functionCall, innerException)
        {
        }

        protected NoFullControlException(string path, bool local, SerializationInfo info, StreamingContext context) : base(path, local, info, context)
        {
        }
    }
}
