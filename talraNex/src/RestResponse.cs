using System;
using System.Collections.Generic;
using System.Net;

namespace talraNex
{
    /// <summary>
    /// Reply to a RestRequest, filled by RestClient
    /// </summary>
    public class RestResponse
    {
        public HttpStatusCode StatusCode { get; set; }
        public ResponseStatus ResponseStatus { get; set; }

        /// <summary>
        /// Response headers; names ignore case
        /// </summary>
        public Dictionary<string, string> Headers { get; set; }

        public byte[] RawBytes { get; set; }
        public string Content { get; set; }
        public long ContentLength { get; set; }

        /// <summary>
        /// Body read as JSON (objects as dictionaries usable through dynamic), null if it is not JSON
        /// </summary>
        public dynamic Data { get; set; }

        public string ErrorMessage { get; set; }
        public Exception ErrorException { get; set; }

        /// <summary>
        /// True for a completed exchange with a 2xx status
        /// </summary>
        public bool IsSuccessful => ResponseStatus == ResponseStatus.Completed && (int)StatusCode >= 200 && (int)StatusCode < 300;

        /// <summary>
        /// Value of a response header, or null if it is missing
        /// </summary>
        public string GetHeader(string name)
            => Headers != null && Headers.TryGetValue(name, out string value) ? value : null;
    }
}
