/*
 * FileManagementException subclass that adds a parameterless constructor; the other constructors
 * forward path, local and message or cause exactly as the sibling types do.
 */
using System;
using System.Runtime.Serialization;

namespace talraNex.Exceptions
{
    [Serializable]
    public class ForbiddenException : FileManagementException
    {
        /// <summary>
        /// Leaves Path null and Local false and passes a null message, for throws that have no path
        /// to report.
        /// </summary>
        public ForbiddenException() : base(null, false, null)
        {
        }

        public ForbiddenException(string path, bool local, string message) : base(path, local, message)
        {
        }

        public ForbiddenException(string path, bool local = false, string functionCall = null, Exception innerException = null) : base(path, local, functionCall, innerException)
        {
        }

        protected ForbiddenException(string path, bool local, SerializationInfo info, StreamingContext context) : base(path, local, info, context)
        {
        }
    }
}
