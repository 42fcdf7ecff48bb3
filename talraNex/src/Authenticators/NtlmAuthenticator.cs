/*
 * Attaches one fixed set of credentials to each request it authenticates and reports a username
 * kept alongside them. The parameterless form uses the process's default credentials and
 * Environment.UserName; the other wraps the given username and password in a NetworkCredential.
 */
using System;
using System.Net;

namespace talraNex.Authenticators
{
    public class NtlmAuthenticator : Authenticator
    {
        private ICredentials credentials;
        private string username;

        public NtlmAuthenticator() : this(CredentialCache.DefaultCredentials)
        {
            username = Environment.UserName;
        }

        public NtlmAuthenticator(string username, string password) : this(new NetworkCredential(username, password))
        {
            this.username = username;
        }

        private NtlmAuthenticator(ICredentials credentials)
        {
            this.credentials = credentials ?? throw new ArgumentNullException(nameof(credentials));
        }

        public override void Authenticate(RestRequest request)
        {
            request.Credentials = credentials;
        }

        public override string GetCurrentUsername()
        {
            return username;
        }

        public override Authenticator Reauthenticate()
        {
            // Reuses the same credentials object and username, so no new sign-in happens.
            return new NtlmAuthenticator(credentials) { username = username };
        }
    }
}
