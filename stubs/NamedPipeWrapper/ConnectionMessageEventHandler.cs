// Stands in for NamedPipeWrapper.ConnectionMessageEventHandler<TRead, TWrite>: a message arrived on a connection.
namespace NamedPipeWrapper
{
    public delegate void ConnectionMessageEventHandler<TRead, TWrite>(NamedPipeConnection<TRead, TWrite> connection, TRead message)
        where TRead : class
        where TWrite : class;
}
