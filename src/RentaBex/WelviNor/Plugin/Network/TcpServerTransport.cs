using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace RentaBex.WelviNor.Plugin.Network
{
    /// <summary>
    /// The link to the game server over TCP. Each message is one frame: its length (4 bytes, big-endian), then its
    /// type key (the message class's full name, as a length-prefixed UTF-8 string) and its fields written by the
    /// game's protobuf model (SoldeLix). A thread reads the frames and raises MessageReceived with each message; when
    /// the server closes the link or it breaks, it raises MessageReceived with a DisconnectRequest.
    /// </summary>
    public class TcpServerTransport : IServerTransport, IDisposable
    {
        /// <summary>Where the server listens when nothing else is set: this machine.</summary>
        public const string DefaultAddress = "127.0.0.1:7733";

        /// <summary>The environment variable that points the client at another server ("host:port").</summary>
        public const string AddressVariable = "BANG_GAME_SERVER";

        /// <summary>
        /// Shared by every transport's senders and reader threads, so every use below locks it.
        /// </summary>
        private static readonly SoldeLix Model = new SoldeLix();

        /// <summary>The address of the last attempt that no server answered, until one does: the refusal is logged once.</summary>
        private static string _unreachableAddress;

        private readonly TcpClient _client;

        private readonly Stream _stream;

        /// <summary>
        /// Written by Dispose on the caller's thread and read by the reader thread once its read
        /// fails.
        /// </summary>
        private volatile bool _closed;

        public event Action<object> MessageReceived;

        private TcpServerTransport(TcpClient client)
        {
            _client = client;
            _stream = client.GetStream();
            // A background thread, so an open link does not keep the process alive.
            new Thread(ReadLoop) { IsBackground = true, Name = "TcpServerTransport" }.Start();
        }

        /// <summary>The address set by <see cref="AddressVariable"/>, else <see cref="DefaultAddress"/>.</summary>
        public static string ConfiguredAddress
        {
            get
            {
                string address = Environment.GetEnvironmentVariable(AddressVariable);
                return string.IsNullOrEmpty(address) ? DefaultAddress : address;
            }
        }

        /// <summary>Connects to "host:port" in the background; the task ends with the transport, or null when no server answers.</summary>
        public static Task<TcpServerTransport> ConnectAsync(string address)
        {
            // The address must contain a ':', and the port is what follows the last one:
            // "server:7733" gives host "server" and port 7733.
            int separator = address.LastIndexOf(':');
            string host = address.Substring(0, separator);
            int port = int.Parse(address.Substring(separator + 1));
            return Task.Run(async () =>
            {
                // NoDelay sends each frame at once instead of holding back small writes to batch
                // them.
                TcpClient client = new TcpClient { NoDelay = true };
                try
                {
                    await client.ConnectAsync(host, port);
                    // A success clears the remembered address, so the next failure is logged
                    // again.
                    _unreachableAddress = null;
                    return new TcpServerTransport(client);
                }
                catch (SocketException e)
                {
                    // Exchange returns the previous address: failing at A, A, B, A logs the first,
                    // third and fourth attempts.
                    if (Interlocked.Exchange(ref _unreachableAddress, address) != address)
                        Debug.LogWarning("TcpServerTransport - no game server at " + address + " : " + e.Message);
                    // The failed client is disposed here; the caller only gets null.
                    client.Dispose();
                    return null;
                }
            });
        }

        public void Send(object message)
        {
            try
            {
                WriteMessage(_stream, message);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                // A failed write is only logged; the lost link is reported by the reader thread,
                // not here.
                Debug.LogWarning("TcpServerTransport - " + message.GetType().Name + " not sent : " + e.Message);
            }
        }

        public void Dispose()
        {
            // Set before closing the client, so the reader thread, failing on the closed socket,
            // does not report a lost connection.
            _closed = true;
            _client.Dispose();
        }

        private void ReadLoop()
        {
            try
            {
                object message;
                while ((message = ReadMessage(_stream)) != null)
                {
                    // Raised on this reader thread; subscribers must not assume the main thread.
                    MessageReceived?.Invoke(message);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
            }
            // Only a link that ends on its own raises DisconnectRequest; Dispose suppresses it.
            if (!_closed)
            {
                MessageReceived?.Invoke(new com.zenmerix.async.DisconnectRequest());
            }
        }

        /// <summary>Writes one message as a frame (the server uses it too).</summary>
        public static void WriteMessage(Stream stream, object message)
        {
            using (MemoryStream body = new MemoryStream())
            {
                // leaveOpen keeps body open after the writer is disposed, so the fields can
                // follow. Write(string) puts a length prefix before the UTF-8 bytes.
                using (BinaryWriter writer = new BinaryWriter(body, Encoding.UTF8, true))
                {
                    writer.Write(message.GetType().FullName);
                }
                lock (Model)
                {
                    Model.Serialize(body, message);
                }
                // The length counts the type key and fields but not the 4 header bytes: a 300-byte
                // body gives header 00 00 01 2C and a 304-byte frame.
                byte[] frame = new byte[4 + body.Length];
                int length = (int)body.Length;
                frame[0] = (byte)(length >> 24);
                frame[1] = (byte)(length >> 16);
                frame[2] = (byte)(length >> 8);
                frame[3] = (byte)length;
                body.Position = 0;
                body.Read(frame, 4, length);
                // The whole frame goes out in one write under the stream's lock, so frames sent
                // from different threads never interleave.
                lock (stream)
                {
                    stream.Write(frame, 0, frame.Length);
                }
            }
        }

        /// <summary>Reads the next frame's message; null at the end of the stream.</summary>
        public static object ReadMessage(Stream stream)
        {
            byte[] header = ReadBytes(stream, 4);
            if (header == null)
            {
                return null;
            }
            // Big-endian, matching WriteMessage: 00 00 01 2C gives 300.
            int length = (header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3];
            byte[] frame = ReadBytes(stream, length);
            if (frame == null)
            {
                return null;
            }
            using (MemoryStream body = new MemoryStream(frame))
            {
                string typeKey;
                using (BinaryReader reader = new BinaryReader(body, Encoding.UTF8, true))
                {
                    typeKey = reader.ReadString();
                }
                // The type key is looked up in this assembly only; passing true makes an unknown
                // key throw instead of returning null.
                Type type = typeof(TcpServerTransport).Assembly.GetType(typeKey, true);
                lock (Model)
                {
                    return Model.Deserialize(body, null, type);
                }
            }
        }

        private static byte[] ReadBytes(Stream stream, int count)
        {
            byte[] bytes = new byte[count];
            int read = 0;
            while (read < count)
            {
                // Read may return fewer bytes than asked for, so the loop keeps reading until
                // count bytes are in. A 0 means the stream ended partway, which is reported as
                // null like a clean end.
                int n = stream.Read(bytes, read, count - read);
                if (n == 0)
                {
                    return null;
                }
                read += n;
            }
            return bytes;
        }
    }
}
