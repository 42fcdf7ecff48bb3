// Stands in for NamedPipeWrapper.NamedPipeServer<TRead, TWrite>: accepts any number of clients on one pipe name
// and raises ClientMessage / ClientDisconnected for each connection.
using System;
using System.IO.Pipes;
using System.Threading;

namespace NamedPipeWrapper
{
    public class NamedPipeServer<TRead, TWrite>
        where TRead : class
        where TWrite : class
    {
        private readonly string pipeName;
        private readonly PipeSecurity pipeSecurity;
        private bool started;

        public event ConnectionMessageEventHandler<TRead, TWrite> ClientMessage;
        public event ConnectionEventHandler<TRead, TWrite> ClientDisconnected;

        public NamedPipeServer(string pipeName, PipeSecurity pipeSecurity)
        {
            this.pipeName = pipeName;
            this.pipeSecurity = pipeSecurity;
        }

        public void Start()
        {
            if (started)
            {
                return;
            }
            started = true;

            new Thread(ListenLoop) { IsBackground = true, Name = "NamedPipeServer " + pipeName }.Start();
        }

        private void ListenLoop()
        {
            while (true)
            {
                // Every client connects to an instance of pipeName itself; NamedPipeWrapper hands
                // each client its own pipe name first.
                var stream = CreateStream();
                stream.WaitForConnection();

                var connection = new NamedPipeConnection<TRead, TWrite>(stream);
                connection.ReceiveMessage += (c, message) => ClientMessage?.Invoke(c, message);
                connection.Disconnected += c => ClientDisconnected?.Invoke(c);
                connection.Open();
            }
        }

        /// <summary>
        /// Access rules are applied where the platform supports them; Mono's pipes refuse them, and then the
        /// pipe is made without.
        /// </summary>
        private NamedPipeServerStream CreateStream()
        {
            if (pipeSecurity != null)
            {
                try
                {
                    return new NamedPipeServerStream(pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances,
                        PipeTransmissionMode.Byte, PipeOptions.None, 0, 0, pipeSecurity);
                }
                catch (Exception ex) when (ex is NotImplementedException || ex is PlatformNotSupportedException || ex is NotSupportedException)
                {
                }
            }

            return new NamedPipeServerStream(pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances);
        }
    }
}
