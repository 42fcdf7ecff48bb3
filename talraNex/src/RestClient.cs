using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using talraNex.Authenticators;
using talraNex.Exceptions;
using talraNex.Helpers;

using SimpleJson;

namespace talraNex
{
	/// <summary>
	/// Client to communicate with the File collaboration platform defined through it's REST API
	/// </summary>
	/// <remarks>
	/// This class is instance to handle token
	/// </remarks>
	public class RestClient
	{
		/// <summary>
		/// A way to hook to the exception handling when the service sends back HTTP 429 or 503
		/// </summary>
		public event EventHandler<IncrementalRetryEventArgs> IncrementalRetry;

		/// <summary>
		/// Actions that set restricted headers through the corresponding properties of the web request
		/// </summary>
		private static Dictionary<string, Action<HttpWebRequest, string>> restrictedHeaderActions;

		/// <summary>
		/// Number of attempt to connect before we give up
		/// </summary>
		public int RetryCount = 10; // Default

		// Handle HTTP 429 status code
		/// <summary>
		/// Period of the back-off
		/// </summary>
		public int BackoffInterval = 2; // seconds

		/// <summary>
		/// If HTTP 429 shall we retry
		/// </summary>
		public bool Retry = true;

		/// <summary>
		/// Where we fetched the token from
		/// </summary>
		public Authenticator Authenticator { get; set; }

		/// <summary>
		/// Base URL of the client
		/// </summary>
		public Uri BaseUrl { get; set; }

		/// <summary>
		/// REST-call Timeout
		/// </summary>
		public int Timeout { get; set; }

		/// <summary>
		/// User Agent of the client
		/// </summary>
		public string UserAgent { get; set; }

		/// <summary>
		/// Headers that are applied to every REST-call with this instance
		/// </summary>
		public NameValueCollection DefaultHeaders { get; private set; }

		/// <summary>
		/// Constructor
		/// </summary>
		static RestClient()
		{
			// Restricted headers are rejected by HttpWebRequest.Headers, so each is mapped to its
			// typed property; lookup ignores case to match header name rules.
			restrictedHeaderActions = new Dictionary<string, Action<HttpWebRequest, string>>(StringComparer.OrdinalIgnoreCase);
			restrictedHeaderActions.Add("Accept", (r, v) => r.Accept = v);
			// Any Connection value without "keep-alive" turns keep-alive off.
			restrictedHeaderActions.Add("Connection", (r, v) => r.KeepAlive = v.ToLowerInvariant().Contains("keep-alive"));
			restrictedHeaderActions.Add("Content-Type", (r, v) => r.ContentType = v);
			restrictedHeaderActions.Add("Content-Length", (r, v) => r.ContentLength = Convert.ToInt64(v));
			// An unparsable Date value is dropped silently instead of throwing.
			restrictedHeaderActions.Add("Date", (r, v) => { if (DateTime.TryParse(v, out DateTime dt)) { r.Date = dt; } });
			restrictedHeaderActions.Add("Expect", (r, v) => r.Expect = v);
			restrictedHeaderActions.Add("Host", (r, v) => r.Host = v);
			restrictedHeaderActions.Add("If-Modified-Since", (r, v) => r.IfModifiedSince = Convert.ToDateTime(v, System.Globalization.CultureInfo.InvariantCulture));
			restrictedHeaderActions.Add("Range", (r, v) =>
			{
				// Only a single closed range such as "bytes=0-499" is accepted; open ranges like
				// "bytes=500-" or multiple ranges fail the match and are ignored.
				var match = Regex.Match(v, @"(\w+)=(\d+)-(\d+)$");
				if (!match.Success)
				{
					return;
				}
				string rangeFormat = match.Groups[1].Value;
				long rangeFrom = Convert.ToInt64(match.Groups[2].Value);
				long rangeTo = Convert.ToInt64(match.Groups[3].Value);
				r.AddRange(rangeFormat, rangeFrom, rangeTo);
			});
			restrictedHeaderActions.Add("Referer", (r, v) => r.Referer = v);
			// Setting TransferEncoding requires SendChunked to be true, otherwise the request
			// throws.
			restrictedHeaderActions.Add("Transfer-Encoding", (r, v) => { r.SendChunked = true; r.TransferEncoding = v; });
			restrictedHeaderActions.Add("User-Agent", (r, v) => r.UserAgent = v);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public RestClient()
		{
			// Case-insensitive so that setting "accept" and "Accept" replaces one entry instead of
			// sending two.
			DefaultHeaders = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Executes REST call
		/// </summary>
		/// <param name="request">REST request</param>
		/// <returns>REST response</returns>
		public RestResponse Execute(RestRequest request)
		{
			int retryAttempts = 0;
			// Doubles after each throttled reply, so with BackoffInterval 2 the waits are 2, 4, 8,
			// 16 seconds unless Retry-After gives a value.
			int aggregatedBackoffInterval = 1;

			// Only 429 and 503 replies use up attempts; any other reply returns at once.
			while (retryAttempts < RetryCount)
			{
				RestResponse restResponse = ExecuteInternal(request);

				// Reauthentication happens at most once per call and its result is returned as is,
				// even if it is throttled or still unauthorized.
				if (Authenticator?.IsReauthenticationRequired(restResponse) ?? false)
				{
					// Retry with authentication
					LogHelpers.Log("Reauthenticating...");
					// Reauthenticate may return a new instance, so the property is replaced rather
					// than kept.
					Authenticator = Authenticator.Reauthenticate();
					restResponse = ExecuteInternal(request);
					LogHelpers.Log(Authenticator.IsReauthenticationRequired(restResponse) ? "...failed" : "...successful");
					return restResponse;
				}

				// These cast checks rely on ProcessResponse having filled StatusCode; a transport
				// failure with no HTTP response leaves it at its default and is returned as is.
				if (restResponse.StatusCode == (HttpStatusCode)429 || // We are being throttled
					restResponse.StatusCode == HttpStatusCode.ServiceUnavailable) // The service in unavailable
				{
					int retryInterval = 0;

					// We try to get the retry interval from either the Retry-After header or local BackoffInterval
					retryInterval = int.TryParse(restResponse.GetHeader("Retry-After"), out int value) ? value : aggregatedBackoffInterval * BackoffInterval;

					// Increase the count
					retryAttempts++;

					// Increase the time
					aggregatedBackoffInterval *= 2;

					var retryEventArgs = new IncrementalRetryEventArgs(request, restResponse, retryAttempts, retryInterval);
#pragma warning disable IDE1005
					// Handlers can set Cancel to stop waiting; the event fires before the Retry
					// flag is checked.
					IncrementalRetry?.Invoke(this, retryEventArgs);
#pragma warning restore IDE1005
					// Leaving the loop here still ends in BusyException, even when RetryCount is
					// not reached.
					if (!Retry)
					{
						break;
					}
					if (retryEventArgs.Cancel == true)
					{
						break;
					}

					LogHelpers.Log($"Retrying in {retryInterval}s (attempt {retryAttempts})...");
					// Blocks the calling thread for the whole wait.
					Thread.Sleep(retryInterval * 1000);
				}
				else
				{
					return restResponse;
				}
			}
			// Default fall through
			throw new BusyException($"Maximum retry attempts {RetryCount} have been attempted.");
		}

		/// <summary>
		/// Implement the call to the Service
		/// </summary>
		/// <param name="request">REST request</param>
		/// <returns></returns>
		private RestResponse ExecuteInternal(RestRequest request)
		{
			// Authenticate runs on every attempt so a token refreshed during retries is applied.
			if (request.Authenticate)
			{
				Authenticator?.Authenticate(request);
			}

			// Absolute URLs pass through unchanged; relative ones are joined to BaseUrl with
			// exactly one slash between them.
			HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(request.Url.StartsWith("http", StringComparison.Ordinal) ? request.Url : BaseUrl.AbsoluteUri.TrimEnd('/') + "/" + request.Url.TrimStart('/'));
			webRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			webRequest.Method = request.Method.ToString();
			if (request.Method == Method.POST || request.Method == Method.PUT)
			{
				// POST and PUT without a body must still send Content-Length 0, which some servers
				// require.
				webRequest.ContentLength = 0;
			}
			webRequest.Credentials = request.Credentials;
			// Credentials go with the first request: a 401 challenge cannot be answered once an
			// unbuffered body has been sent.
			webRequest.PreAuthenticate = request.Credentials != null;
			webRequest.UserAgent = UserAgent;
			// -1 on the request means use the client-wide Timeout.
			webRequest.Timeout = request.Timeout != -1 ? request.Timeout : Timeout;

			// Request headers are added after the defaults so they override a default with the
			// same name.
			AddHeaders(webRequest, DefaultHeaders);
			AddHeaders(webRequest, request.Headers);

			var restResponse = new RestResponse();
			try
			{
				// With write buffering off, ContentLength must be set before the request stream is
				// opened.
				if (request.RawBytes != null || request.Stream != null)
				{
					webRequest.AllowWriteStreamBuffering = false;

					if (request.RawBytes != null)
					{
						webRequest.ContentLength = request.RawBytes.Length;
					}
					else if (request.Stream != null)
					{
						// Only the bytes from the current position onward are sent, so the
						// caller's stream position decides where the upload starts.
						webRequest.ContentLength = request.Stream.Length - request.Stream.Position;
					}

					using (Stream requestStream = webRequest.GetRequestStreamWithTimeout())
					{
						if (request.RawBytes != null)
						{
							using (MemoryStream memoryStream = new MemoryStream(request.RawBytes))
							{
								memoryStream.CopyTo(requestStream);
							}
						}
						else if (request.Stream != null)
						{
							// Content-length is stream length minus position
							request.Stream.CopyTo(requestStream);
						}
					}
				}

				using (HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponseWithTimeout())
				{
					restResponse.ResponseStatus = ResponseStatus.Completed;
					ProcessResponse(request, restResponse, webResponse);
				}
			}
			catch (Exception e)
			{
				restResponse.ErrorException = e;
				restResponse.ErrorMessage = e.Message;

				if (e is WebException webException)
				{
					restResponse.ResponseStatus = webException.Status == WebExceptionStatus.Timeout ? ResponseStatus.TimedOut : ResponseStatus.Error;
					// Error statuses such as 401, 429 and 503 arrive as WebException; their
					// response is still processed so Execute can read StatusCode and Retry-After.
					if (webException.Response is HttpWebResponse httpWebResponse)
					{
						ProcessResponse(request, restResponse, httpWebResponse);
					}
				}
				else
				{
					restResponse.ResponseStatus = ResponseStatus.Error;
				}
			}
			return restResponse;
		}

		/// <summary>
		/// Process REST response
		/// </summary>
		/// <param name="request">REST request</param>
		/// <param name="response">REST response (to be constructed)</param>
		/// <param name="webResponse">Web response</param>
		private void ProcessResponse(RestRequest request, RestResponse response, HttpWebResponse webResponse)
		{
			response.StatusCode = webResponse.StatusCode;
			response.Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			for (int i = 0; i < webResponse.Headers.Count; i++)
			{
				string headerKey = webResponse.Headers.GetKey(i);
				// Repeated headers are joined with commas into one entry, so a duplicate name is
				// never added twice.
				string headerValues = string.Join(",", webResponse.Headers.GetValues(i));
				response.Headers.Add(headerKey, headerValues);
			}

			using (Stream responseStream = webResponse.GetResponseStream())
			{
				if (request.AdvancedResponseWriter != null)
				{
					// A custom writer takes over the body, leaving RawBytes, Content and Data
					// unset.
					request.AdvancedResponseWriter(responseStream, response);
				}
				else
				{
					using (var stream = new MemoryStream())
					{
						responseStream.CopyTo(stream);
						response.RawBytes = stream.ToArray();
						response.Content = Encoding.UTF8.GetString(response.RawBytes);
						// This is the count of decoded characters, not bytes, so it differs from
						// RawBytes.Length for multibyte UTF-8.
						response.ContentLength = response.Content.Length;

						try
						{
							// Bodies that are not JSON leave Data null; the parse error is ignored
							// on purpose so text replies still work.
							response.Data = SimpleJson.SimpleJson.DeserializeObject(response.Content);
						}
						catch
						{
						}
					}
				}
			}
		}

		/// <summary>
		/// Add headers to web request
		/// </summary>
		/// <param name="webRequest">Web request</param>
		/// <param name="headers">Name/value pairs</param>
		private void AddHeaders(HttpWebRequest webRequest, NameValueCollection headers)
		{
			for (int i = 0; i < headers.Count; i++)
			{
				string headerKey = headers.GetKey(i);
				string headerValues = string.Join(",", headers.GetValues(i));
				if (restrictedHeaderActions.ContainsKey(headerKey))
				{
					// A restricted header overrides the typed property set earlier, such as the
					// client-wide UserAgent.
					restrictedHeaderActions[headerKey].Invoke(webRequest, headerValues);
				}
				else
				{
					webRequest.Headers.Set(headerKey, headerValues);
				}
			}
		}

		/// <summary>
		/// Add default header for every REST-call
		/// </summary>
		/// <param name="name">Header name</param>
		/// <param name="value">Header value</param>
		public void AddDefaultHeader(string name, string value)
		{
			DefaultHeaders.Set(name, value);
		}
	}
}
