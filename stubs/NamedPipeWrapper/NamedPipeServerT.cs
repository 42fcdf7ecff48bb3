// Stands in for NamedPipeWrapper.NamedPipeServer<TReadWrite>: a server that reads and writes one message type.
using System.IO.Pipes;

namespace NamedPipeWrapper
{
    public class NamedPipeServer<TReadWrite> : NamedPipeServer<TReadWrite, TReadWrite>
        where TReadWrite : class
    {
        public NamedPipeServer(string pipeName, PipeSecurity pipeSecurity) : base(pipeName, pipeSecurity)
        {
        }
    }
}
