/*
 * Signs outgoing requests and decides when to sign in again. A subclass sets Token, Authenticate
 * stamps it onto each RestRequest, and IsReauthenticationRequired inspects the RestResponse. When
 * that check answers true, the caller swaps in the instance returned by Reauthenticate. The class
 * also reads the signed-in Windows user's principal name through secur32 and turns known sign-in
 * failures into the program's own exceptions.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using talraNex.Exceptions;
using talraNex.SharePoint.Exceptions;

namespace talraNex.Authenticators
{
    public abstract class Authenticator
    {
        /// <summary>
        /// Only subclasses write this, and Authenticate sends it unchanged, so a null Token yields
        /// the header value "Bearer ".
        /// </summary>
        public string Token { get; protected set; }

        protected Authenticator()
        {
        }

        /// <summary>
        /// These values are passed straight to GetUserNameEx, so they must stay equal to the
        /// numbers secur32 expects; only NameUserPrincipal is used here.
        /// </summary>
        private enum ExtendedNameFormat
        {
            NameUnknown = 0,
            NameFullyQualifiedDN = 1,
            NameSamCompatible = 2,
            NameDisplay = 3,
            NameUniqueId = 6,
            NameCanonical = 7,
            NameUserPrincipal = 8,
            NameCanonicalEx = 9,
            NameServicePrincipal = 10,
            NameDnsDomain = 12
        }

        [DllImport(@"secur32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetUserNameEx(ExtendedNameFormat nameFormat, StringBuilder userName, ref int userNameSize);

        public virtual void Authenticate(RestRequest request)
        {
            // This is the default scheme; a subclass that uses a different credential overrides
            // it.
            request.AddHeader("Authorization", "Bearer " + Token);
        }

        public virtual bool IsReauthenticationRequired(RestResponse response)
        {
            // Only a 401 counts; any other status, 403 included, returns false here.
            return response.StatusCode == HttpStatusCode.Unauthorized;
        }

        public abstract Authenticator Reauthenticate();
        public abstract string GetCurrentUsername();

        public static string GetCurrentUPN()
        {
            // The buffer holds 1024 characters, and upnUsed carries that size into the call by
            // reference; a zero result from GetUserNameEx means failure, and null is returned
            // instead of the buffer's text.
            const int upnCapacity = 1024;
            var upnBuilder = new StringBuilder(upnCapacity);
            var upnUsed = upnBuilder.Capacity;
            return GetUserNameEx(ExtendedNameFormat.NameUserPrincipal, upnBuilder, ref upnUsed) != 0 ? upnBuilder.ToString() : null;
        }

        /// <summary>
        /// Throws a program exception for three known kinds; any other exception makes this return
        /// normally, so callers must rethrow after calling it.
        /// </summary>
        protected static void IdentifyException(Exception e)
        {
            switch (e)
            {
                case ArgumentNullException argumentEmptyException when argumentEmptyException.ParamName == "username":
                    throw new InvalidUsernameException("username is empty / invalid", argumentEmptyException);
                case UriFormatException _:
                    throw new SharePointInvalidRootURLException("RootURL is empty", e);
                case HttpRequestException _:
                    throw new ConnectionException("Offline during authentication", e);
            }
        }
    }
}
