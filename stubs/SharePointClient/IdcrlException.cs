// Stands in for Microsoft.SharePoint.Client.IdcrlException (CSOM): the site refused the sign-in.
using System;

namespace Microsoft.SharePoint.Client
{
    public class IdcrlException : Exception
    {
        public IdcrlException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
