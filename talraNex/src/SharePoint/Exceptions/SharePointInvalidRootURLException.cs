/*
 * Adds no members: it forwards the standard exception constructors to
 * InvalidConfigurationException, so handlers for that base type also catch it while it can still
 * be caught on its own.
 */
using talraNex.Exceptions;
using System;
using System.Runtime.Serialization;

namespace talraNex.SharePoint.Exceptions
{
    /// <summary>
    /// The protected constructor below is what lets this serializable type be deserialized.
    /// </summary>
    [Serializable]
    public class SharePointInvalidRootURLException : InvalidConfigurationException
    {
        public SharePointInvalidRootURLException()
        {
        }

        public SharePointInvalidRootURLException(string message) : base(message)
        {
        }

        public SharePointInvalidRootURLException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected SharePointInvalidRootURLException(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }
    }
}
