// Stands in for NamedPipeWrapper.NamedPipeClient<TRead, TWrite>: connects to a server's pipe in the background,
// raises ServerMessage for its replies and, with AutoReconnect, connects again after the server went away.
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace NamedPipeWrapper
{
    public class NamedPipeClient<TRead, TWrite>
        where TRead : class
        where TWrite : class
    {
        private readonly string pipeName;
        private readonly ManualResetEvent connected = new ManualResetEvent(false);
        private NamedPipeConnection<TRead, TWrite> connection;
        private Thread worker;
        private volatile bool stopped;

        public bool AutoReconnect { get; set; } = true;

        public event ConnectionMessageEventHandler<TRead, TWrite> ServerMessage;
        public event ConnectionEventHandler<TRead, TWrite> Disconnected;
        public event PipeExceptionEventHandler Error;

        public NamedPipeClient(string pipeName)
        {
            this.pipeName = pipeName;
        }

        /// <summary>
        /// Starts connecting in the background; a call while it is still trying (or connected) does nothing.
        /// </summary>
        public void Start()
        {
            stopped = false;
            if (worker != null && worker.IsAlive)
            {
                return;
            }

            worker = new Thread(Connect) { IsBackground = true, Name = "NamedPipeClient " + pipeName };
            worker.Start();
        }

        public void Stop()
        {
            stopped = true;
            connection?.Close();
        }

        public bool WaitForConnection(int millisecondsTimeout)
        {
            return connected.WaitOne(millisecondsTimeout);
        }

        /// <summary>
        /// Sent only while connected; otherwise the message is dropped.
        /// </summary>
        public void PushMessage(TWrite message)
        {
            connection?.PushMessage(message);
        }

        private void Connect()
        {
            while (!stopped)
            {
                // Connects straight to pipeName; NamedPipeWrapper first reads a per-client pipe
                // name from it.
                var stream = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut);
                try
                {
                    stream.Connect(250);
                }
                catch (Exception ex) when (ex is TimeoutException || ex is IOException)
                {
                    stream.Dispose();
                    Thread.Sleep(100);
                    continue;
                }
                catch (Exception ex)
                {
                    stream.Dispose();
                    Error?.Invoke(ex);
                    return;
                }

                if (stopped)
                {
                    stream.Dispose();
                    return;
                }

                connection = new NamedPipeConnection<TRead, TWrite>(stream);
                connection.ReceiveMessage += (c, message) => ServerMessage?.Invoke(c, message);
                connection.Error += ex => Error?.Invoke(ex);
                connection.Disconnected += OnDisconnected;
                connected.Set();
                connection.Open();
                return;
            }
        }

        private void OnDisconnected(NamedPipeConnection<TRead, TWrite> closed)
        {
            connected.Reset();
            Disconnected?.Invoke(closed);

            if (AutoReconnect && !stopped)
            {
                worker = new Thread(Connect) { IsBackground = true, Name = "NamedPipeClient " + pipeName };
                worker.Start();
            }
        }
    }
}
