using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using talraNex;
using talraNex.Authenticators;
using talraNex.Exceptions;
using Xunit;

namespace Tests.talraNex
{
    /// <summary>RestClient's retry on 429/503 and re-authentication on 401, against a listener on 127.0.0.1 that answers from a script.</summary>
    public sealed class RestClientTests : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Queue<int> statuses = new Queue<int>();
        private readonly List<string> authorizations = new List<string>();
        private readonly RestClient client = new RestClient();

        public RestClientTests()
        {
            // HttpListener prefixes must end with "/". Requests for "items" go to the "api" base.
            string url = $"http://127.0.0.1:{TempFolder.FreePort()}/";
            listener.Prefixes.Add(url);
            listener.Start();
            // A background thread does not keep the test process alive if the listener is never
            // closed.
            new Thread(Serve) { IsBackground = true }.Start();
            client.BaseUrl = new Uri(url + "api");
            client.Timeout = 5000;
        }

        /// <summary>Answers each request with the next scripted status (200 when none is left); 401 unless the token is "fresh" while 401s are scripted.</summary>
        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws once Dispose closes the listener, and that ends the thread.
                try { context = listener.GetContext(); } catch (Exception) { return; }
                string authorization = context.Request.Headers["Authorization"];
                int status;
                lock (statuses)
                {
                    // The header and the status are taken together so that each request's record
                    // lines up with its scripted answer.
                    authorizations.Add(authorization);
                    status = statuses.Count > 0 ? statuses.Dequeue() : 200;
                }
                // A scripted 401 is answered with 200 once the fresh token arrives, so the single
                // re-authentication succeeds.
                if (status == 401 && authorization == "Bearer fresh") status = 200;
                // A Retry-After of 0 makes retries immediate.
                if (status != 200) context.Response.AddHeader("Retry-After", "0");
                byte[] body = Encoding.UTF8.GetBytes(status == 200 ? "{\"value\":[1,2]}" : "{}");
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private class TokenAuthenticator : Authenticator
        {
            public TokenAuthenticator(string token) { Token = token; }
            public override Authenticator Reauthenticate() => new TokenAuthenticator("fresh");
            public override string GetCurrentUsername() => Token;
        }

        public void Dispose() => listener.Close();

        [Fact]
        public void ThrottledCallsAreRetried()
        {
            statuses.Enqueue(503);
            statuses.Enqueue(429);
            var attempts = new List<int>();
            client.IncrementalRetry += (s, e) => attempts.Add(e.Attempt);

            RestResponse response = client.Execute(new RestRequest("items", Method.GET));

            Assert.True(response.IsSuccessful);
            // Attempts are numbered from 1, one for each throttled answer: 503 and then 429 give 1
            // and 2.
            Assert.Equal(new[] { 1, 2 }, attempts);
            Assert.Equal(2, response.Data["value"].Count);
        }

        [Fact]
        public void RetriesEndInBusyException()
        {
            for (int i = 0; i < 3; i++) statuses.Enqueue(429);
            client.RetryCount = 3;
            Assert.Throws<BusyException>(() => client.Execute(new RestRequest("items", Method.GET)));

            statuses.Enqueue(503);
            client.IncrementalRetry += (s, e) => e.Cancel = true;
            Assert.Throws<BusyException>(() => client.Execute(new RestRequest("items", Method.GET)));
            // The three 429s with RetryCount 3 use three requests. Cancelling in the handler stops
            // after one 503, so there are 4 requests in all.
            Assert.Equal(4, authorizations.Count);
        }

        [Fact]
        public void UnauthorizedCallsReauthenticateOnce()
        {
            client.Authenticator = new TokenAuthenticator("expired");
            statuses.Enqueue(401);

            RestResponse response = client.Execute(new RestRequest("items", Method.POST));

            Assert.True(response.IsSuccessful);
            // The header is "Bearer " plus the token, first the expired one and then the one from
            // Reauthenticate.
            Assert.Equal(new[] { "Bearer expired", "Bearer fresh" }, authorizations);
            Assert.Equal("fresh", client.Authenticator.Token);

            statuses.Enqueue(401);
            // With Authenticate off no header is sent, so the third recorded header is null.
            client.Execute(new RestRequest("items", Method.GET) { Authenticate = false });
            Assert.Null(authorizations[2]);
        }
    }
}
