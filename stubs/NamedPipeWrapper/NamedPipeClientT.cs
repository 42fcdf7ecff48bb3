// Stands in for NamedPipeWrapper.NamedPipeClient<TReadWrite>: a client that reads and writes one message type.
namespace NamedPipeWrapper
{
    public class NamedPipeClient<TReadWrite> : NamedPipeClient<TReadWrite, TReadWrite>
        where TReadWrite : class
    {
        public NamedPipeClient(string pipeName) : base(pipeName)
        {
        }
    }
}
