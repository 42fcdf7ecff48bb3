/*
 * Plain exception carrying only a message and an optional cause; it is not part of the
 * FileManagementException family, so it has no Path or Local.
 */
using System;
using System.Runtime.Serialization;

namespace talraNex.Exceptions
{
    [Serializable]
    public class NameReservedException : Exception
    {
        public NameReservedException()
        {
        }

        public NameReservedException(string message) : base(message)
        {
        }

        public NameReservedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected NameReservedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
