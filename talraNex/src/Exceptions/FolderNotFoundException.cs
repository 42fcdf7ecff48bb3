/*
 * FileManagementException subclass mirroring the other file and folder errors. With only a path
 * given, Local is false, a null message goes to the base, and there is no inner exception, because
 * functionCall and innerException default to null.
 */
using System;
using System.Runtime.Serialization;

namespace talraNex.Exceptions
{
    [Serializable]
    public class FolderNotFoundException : FileManagementException
    {
        public FolderNotFoundException(string path, bool local, string message) : base(path, local, message)
        {
        }

        public FolderNotFoundException(string path, bool local = false, string functionCall = null, Exception innerException = null) : base(path, local, functionCall, innerException)
        {
        }

        protected FolderNotFoundException(string path, bool local, SerializationInfo info, StreamingContext context) : base(path, local, info, context)
        {
        }
    }
}
