/*
 * FileManagementException subclass with the same three constructors as its siblings. In the
 * optional-argument form, functionCall becomes the message, so new FileNotFoundException("x",
 * true) has Local true and passes a null message.
 */
using System;
using System.Runtime.Serialization;

namespace talraNex.Exceptions
{
    [Serializable]
    public class FileNotFoundException : FileManagementException
    {
        public FileNotFoundException(string path, bool local, string message) : base(path, local, message)
        {
        }

        public FileNotFoundException(string path, bool local = false, string functionCall = null, Exception innerException = null) : base(path, local, functionCall, innerException)
        {
        }

        protected FileNotFoundException(string path, bool local, SerializationInfo info, StreamingContext context) : base(path, local, info, context)
        {
        }
    }
}
