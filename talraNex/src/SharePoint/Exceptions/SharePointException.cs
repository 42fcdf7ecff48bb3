/*
 * Exception for failed SharePoint REST calls. The request/response constructor builds its message
 * from the caller's text, the response's error message and status code, then the headers and up to
 * 2048 characters of body, and uses the response's ErrorException as inner exception. The other
 * constructors leave Request and Response null.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace talraNex.SharePoint.Exceptions
{
    [Serializable]
    public class SharePointException : Exception
    {
        public RestRequest Request { get; private set; }
        public RestResponse Response { get; private set; }
        public SharePointException()
        {
        }

        public SharePointException(string message) : base(message)
        {
        }

        public SharePointException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// SharePointException
        /// </summary>
        /// <param name="message">Message of the exception</param>
        /// <param name="request">The rest request</param>
        /// <param name="response">The response of the SharePoint</param>
        public SharePointException(string message, RestRequest request, RestResponse response) : base($@"{message} {response?.ErrorMessage} ({response?.StatusCode}){GetRawResponse(response)}", response?.ErrorException)
        {
            Request = request;
            Response = response;
        }

        /// <summary>
        /// Restores only the base exception data; Request and Response stay null after
        /// deserialization.
        /// </summary>
        protected SharePointException(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }

        /// <summary>
        /// Gives an empty string for a null response or one without headers and content. Example:
        /// two headers and a 5000-character body yield a newline, two "Key: Value" lines, a blank
        /// line, then the first 2048 body characters.
        /// </summary>
        private static string GetRawResponse(RestResponse response)
        {
            StringBuilder sb = new StringBuilder();

            //Headers
            var headers = response?.Headers;
            if (headers != null)
            {
                foreach (var header in headers)
                {
                    sb.AppendLine(header.Key + ": " + header.Value);
                }
            }

            //Content / data / body
            var content = response?.Content;
            if (content != null && content.Length > 0)
            {
                if (sb.Length > 0)
                {
                    sb.AppendLine();
                }
                sb.AppendLine(content.Substring(0, Math.Min(2048, content.Length)));
            }

            if (sb.Length > 0)
            {
                // The leading newline sets the raw part apart from the "(status)" that precedes it
                // in the message.
                sb.Insert(0, Environment.NewLine);
            }
            return sb.ToString();
        }
    }
}
