/*
 * Base for file and folder errors that carries the affected Path and a Local flag alongside the
 * message; each constructor sets both once, and they are read-only afterwards.
 */
using System;
using System.Runtime.Serialization;

namespace talraNex.Exceptions
{
    public class FileManagementException : Exception
    {
        public string Path { get; private set; }

        public bool Local { get; private set; }

        public FileManagementException(string path, bool local, string message) : base(message)
        {
            Path = path;
            Local = local;
        }

        public FileManagementException(string path, bool local, string message, Exception innerException) : base(message, innerException)
        {
            Path = path;
            Local = local;
        }

        /// <summary>
        /// Path and Local come from the explicit arguments here, not from info.
        /// </summary>
        protected FileManagementException(string path, bool local, SerializationInfo info, StreamingContext context) : base(info, context)
        {
            Path = path;
            Local = local;
        }
    }
}
