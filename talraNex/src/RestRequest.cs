using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;

namespace talraNex
{
    /// <summary>
    /// One call to a REST service, run by RestClient.Execute
    /// </summary>
    public class RestRequest
    {
        /// <summary>
        /// Absolute URL, or a path relative to RestClient.BaseUrl
        /// </summary>
        public string Url { get; set; }
        public Method Method { get; set; }

        /// <summary>
        /// Milliseconds; -1 uses RestClient.Timeout
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// Whether the client's authenticator is applied to this call
        /// </summary>
        public bool Authenticate { get; set; } = true;

        public ICredentials Credentials { get; set; }

        /// <summary>
        /// Headers of this call; they override the client's default headers of the same name
        /// </summary>
        public NameValueCollection Headers { get; } = new NameValueCollection(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Body as bytes; if null, Stream is sent from its current position
        /// </summary>
        public byte[] RawBytes { get; set; }
        public Stream Stream { get; set; }

        /// <summary>
        /// If set, takes the response body instead of RawBytes, Content and Data
        /// </summary>
        public Action<Stream, RestResponse> AdvancedResponseWriter { get; set; }

        public RestRequest(string url, Method method, int timeout = -1)
        {
            Url = url;
            Method = method;
            Timeout = timeout;
        }

        public void AddHeader(string name, string value)
        {
            Headers.Set(name, value);
        }

        /// <summary>
        /// Sends the object serialized as JSON (UTF-8)
        /// </summary>
        public void AddJsonBody(object body, string contentType = "application/json")
        {
            AddHeader("Content-Type", contentType);
            RawBytes = Encoding.UTF8.GetBytes(SimpleJson.SimpleJson.SerializeObject(body));
        }
    }

    public enum ItemType
    {
        File,
        Folder
    }

    public enum Method
    {
        GET,
        HEAD,
        POST,
        PUT,
        DELETE,
        TRACE,
        OPTIONS
    }

    public enum ResponseStatus
    {
        None,
        Completed,
        Error,
        TimedOut,
        Aborted
    }

    /// <summary>
    /// Which side's timestamp wins when syncing: none, the local copy or the remote copy.
    /// </summary>
    public enum TimestampSync
    {
        None,
        Local,
        Remote
    }
}
