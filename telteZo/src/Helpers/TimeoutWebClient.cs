using System;
using System.Net;

namespace telteZo.Helpers
{
    /// <summary>
    /// A <see cref="WebClient"/> whose requests give up after <see cref="Timeout"/> milliseconds.
    /// </summary>
    public class TimeoutWebClient : WebClient
    {
        public int Timeout { get; set; } = 60000;

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            if (request != null)
            {
                request.Timeout = Timeout;
            }

            return request;
        }
    }
}
