/*
 * FileManagementException subclass for an existing file, recording the path and whether it is
 * local. The optional-argument constructor passes functionCall where the base takes its message,
 * so new FileExistsException("a.txt") leaves Local false and passes a null message.
 */
using System;
using System.Runtime.Serialization;

namespace talraNex.Exceptions
{
    [Serializable]
    public class FileExistsException : FileManagementException
    {
        public FileExistsException(string path, bool local, string message) : base(path, local, message)
        {
        }

        public FileExistsException(string path, bool local = false, string functionCall = null, Exception innerException = null) : base(path, local, functionCall, innerException)
        {
        }

        protected FileExistsException(string path, bool local, SerializationInfo info, StreamingContext context) : base(path, local, info, context)
        {
        }
    }
}
