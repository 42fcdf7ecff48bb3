/*
 * Declares three serializable exception types for Team Elements folder handling, each with the
 * standard constructor set: empty, message, message with inner exception, and the protected
 * serialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace telteZo.Modules.ElementWizard.TeamElements.Exceptions
{
    [Serializable]
    public class InvalidFolderNameException : Exception
    {
        public InvalidFolderNameException() { }
        public InvalidFolderNameException(string message) : base(message) { }
        public InvalidFolderNameException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// The protected constructor lets the runtime rebuild the exception from SerializationInfo
        /// when it is deserialized.
        /// </summary>
        protected InvalidFolderNameException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class FolderChangedException : Exception
    {
        public FolderChangedException() { }
        public FolderChangedException(string message) : base(message) { }
        public FolderChangedException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Same pattern as above, so the type can cross serialization boundaries.
        /// </summary>
        protected FolderChangedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class LockedException : Exception
    {
        public LockedException() { }
        public LockedException(string message) : base(message) { }
        public LockedException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Same serialization constructor as the other two types.
        /// </summary>
        protected LockedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
