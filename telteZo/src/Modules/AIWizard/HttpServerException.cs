/*
 * An exception type for HTTP server failures with the four usual constructors; the protected one
 * rebuilds instances during runtime serialization, as the Serializable attribute allows.
 */
using System;
using System.Runtime.Serialization;

namespace telteZo.Modules.AIWizard
{
    [Serializable]
    public class HttpServerException : Exception
    {
        public HttpServerException(){}

        public HttpServerException(string message) : base(message){}

        public HttpServerException(string message, Exception innerException ) : base( message, innerException ){}

        protected HttpServerException(SerializationInfo info, StreamingContext context ) : base(info, context){}
    }
}
