/*
 * Exception for failed Graph calls that keeps the RestRequest and RestResponse and folds the
 * response into its message. The three-argument constructor joins the caller's text, the
 * response's error message and status code, and a raw dump of headers and body built by
 * GetRawResponse. It also chains the response's ErrorException as the cause.
 */
using System;
using System.Runtime.Serialization;
using System.Text;

namespace talraNex.Graph.Exceptions
{
    [Serializable]
    public class GraphException : Exception
    {
        public RestRequest Request { get; private set; }
        public RestResponse Response { get; private set; }

        public GraphException()
        {
        }

        public GraphException(string message) : base(message)
        {
        }

        public GraphException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// With a null response every ?. part is empty, so the message "Upload failed" becomes
        /// "Upload failed  ()" with no cause.
        /// </summary>
        public GraphException(string message, RestRequest request, RestResponse response) : base($"{message} {response?.ErrorMessage} ({response?.StatusCode}){GetRawResponse(response)}", response?.ErrorException)
        {
            Request = request;
            Response = response;
        }

        /// <summary>
        /// Request and Response are not restored here, so they are null after deserialization.
        /// </summary>
        protected GraphException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Returns an empty string when there is nothing to show. Otherwise it returns a leading
        /// newline, one "Key: Value" line per header, a blank line between headers and body, then
        /// the body.
        /// </summary>
        private static string GetRawResponse(RestResponse response)
        {
            var builder = new StringBuilder();

            if (response?.Headers != null)
            {
                foreach (var header in response.Headers)
                {
                    builder.AppendLine($"{header.Key}: {header.Value}");
                }
            }

            var content = response?.Content;

            if (content != null && content.Length > 0)
            {
                if (builder.Length > 0)
                {
                    builder.AppendLine();
                }

                // Caps the body at 2048 characters: a 5000-character body keeps its first 2048,
                // and a 300-character body is kept whole.
                builder.AppendLine(content.Substring(0, Math.Min(2048, content.Length)));
            }

            if (builder.Length > 0)
            {
                builder.Insert(0, Environment.NewLine);
            }

            return builder.ToString();
        }
    }
}
