// Stands in for NamedPipeWrapper.NamedPipeConnection<TRead, TWrite>: one open pipe. Messages are
// length-prefixed BinaryFormatter blobs; a reader thread raises ReceiveMessage until the pipe closes.
using System;
using System.IO;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

namespace NamedPipeWrapper
{
    public class NamedPipeConnection<TRead, TWrite>
        where TRead : class
        where TWrite : class
    {
        private readonly PipeStream stream;
        private readonly BinaryFormatter formatter = new BinaryFormatter();
        private readonly object writeLock = new object();
        private bool closed;

        internal event ConnectionMessageEventHandler<TRead, TWrite> ReceiveMessage;
        internal event ConnectionEventHandler<TRead, TWrite> Disconnected;
        internal event PipeExceptionEventHandler Error;

        internal NamedPipeConnection(PipeStream stream)
        {
            this.stream = stream;
        }

        public bool IsConnected => !closed && stream.IsConnected;

        internal void Open()
        {
            new Thread(ReadLoop) { IsBackground = true, Name = "NamedPipeConnection" }.Start();
        }

        public void PushMessage(TWrite message)
        {
            try
            {
                var buffer = new MemoryStream();
                formatter.Serialize(buffer, message);
                // Written on the caller's thread; NamedPipeWrapper queues messages for a writer
                // thread.
                lock (writeLock)
                {
                    // The length goes in host byte order; NamedPipeWrapper uses network order.
                    stream.Write(BitConverter.GetBytes((int)buffer.Length), 0, 4);
                    buffer.WriteTo(stream);
                    stream.Flush();
                }
            }
            catch (IOException)
            {
                Close();
            }
            catch (ObjectDisposedException)
            {
                Close();
            }
        }

        internal void Close()
        {
            lock (writeLock)
            {
                if (closed)
                {
                    return;
                }
                closed = true;
            }

            stream.Dispose();
            Disconnected?.Invoke(this);
        }

        private void ReadLoop()
        {
            try
            {
                byte[] length;
                while ((length = ReadBytes(4)) != null)
                {
                    var body = ReadBytes(BitConverter.ToInt32(length, 0));
                    if (body == null)
                    {
                        break;
                    }
                    ReceiveMessage?.Invoke(this, (TRead)formatter.Deserialize(new MemoryStream(body)));
                }
            }
            catch (IOException)
            {
                // The other end went away without closing the pipe: a disconnection like any other.
            }
            catch (Exception ex) when (!closed)
            {
                Error?.Invoke(ex);
            }
            catch (Exception)
            {
            }

            Close();
        }

        /// <summary>
        /// Reads exactly <paramref name="count"/> bytes; null once the other end has closed the pipe.
        /// </summary>
        private byte[] ReadBytes(int count)
        {
            var buffer = new byte[count];
            for (var read = 0; read < count;)
            {
                var n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    return null;
                }
                read += n;
            }
            return buffer;
        }
    }
}
