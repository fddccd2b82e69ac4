/*
 * Frames messages over a TCP stream and matches replies to requests. Open starts a background
 * Receive loop that reads each length-prefixed JSON frame. Receive hands a ResponseMessage whose
 * ID is in InFlight to its waiting MessageSender and raises messageReceived for everything else.
 * Outgoing frames are built by Write and go through Send, whose lock keeps concurrent writers
 * apart. Close runs once, cancels the requests still waiting and raises disconnected. Receive
 * calls Close when its stream ends or fails.
 */
using log4net;
using Messaging.Enum;
using Messaging.Messages;
using Messaging.Messages.Events.Event;
using Messaging.Messages.Events.Subscribe;
using Messaging.Messages.Events.UnSubscribe;
using Newtonsoft.Json;
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Messaging
{
    /// <summary>
    /// One sync connection over TCP, used by a client and, around each accepted socket, by a server.
    /// Each message goes out as a 4-byte length (big-endian) and then its JSON with type names.
    /// </summary>
    public class SyncClient : ISyncClient
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(SyncClient));

        /// <summary>
        /// TypeNameHandling.Objects writes a $type into each object, so Receive can rebuild the
        /// concrete message class from the JSON alone. Both ends must use these settings.
        /// </summary>
        private static readonly JsonSerializerSettings Json =
            new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects };

        /// <summary>
        /// Keyed by request ID. A reply carries its request's ID, which is how Receive finds the
        /// waiting sender.
        /// </summary>
        internal readonly ConcurrentDictionary<Guid, MessageSender> InFlight =
            new ConcurrentDictionary<Guid, MessageSender>();

        /// <summary>
        /// Keeps each frame's bytes together when several threads write at once.
        /// </summary>
        private readonly object _writeLock = new object();

        private TcpClient _tcp;

        private Stream _stream;

        /// <summary>
        /// 0 while open and 1 once Close has begun.
        /// </summary>
        private int _closed;

        public Guid ID { get; } = Guid.NewGuid();

        public AuthContext AuthContext { get; set; }

        public ClientInfo ClientInfo { get; set; }

        public String HostName { get; private set; }

        public int Port { get; private set; }

        public ConnectionStatus Status { get; private set; }

        public IPEndPoint UserEndPoint { get; private set; }

        public event ConnectionHandler connected;

        public event ConnectionHandler disconnected;

        public event MessageReceived messageReceived;

        public SyncClient()
        {
        }

        /// <summary>
        /// Wraps a connection that a server accepted. pReceived gets its messages from the first
        /// one on.
        /// </summary>
        public SyncClient(TcpClient pClient, MessageReceived pReceived)
        {
            // Attached before Open, because Open starts Receive at once.
            messageReceived += pReceived;
            _tcp = pClient;
            Open();
        }

        /// <summary>
        /// Being async void, this gives the caller no task. A failure shows up only as a
        /// Disconnected Status and the disconnected event.
        /// </summary>
        public async void ConnectAsync(String pHostname, int pPort, ClientInfo pInfo, ProxySettings pProxySettings)
        {
            HostName = pHostname;
            Port = pPort;
            ClientInfo = pInfo;
            Status = ConnectionStatus.Connecting;
            _tcp = new TcpClient();
            try
            {
                // With a proxy, the socket connects to the proxy, and Tunnel uses HostName and
                // Port, set above, as the target.
                if (pProxySettings == null)
                    await _tcp.ConnectAsync(pHostname, pPort);
                else
                    await Tunnel(pProxySettings);
            }
            catch (Exception ex)
            {
                Log.Error("Connect to " + pHostname + ":" + pPort + " failed", ex);
                Close();
                return;
            }
            Open();
        }

        /// <summary>
        /// Connects to the HTTP proxy and asks it for a tunnel to HostName and Port. The reply is read
        /// byte by byte up to its empty line, since the server's first bytes may follow in the same packet.
        /// </summary>
        private async Task Tunnel(ProxySettings pProxySettings)
        {
            await _tcp.ConnectAsync(pProxySettings.HostName, pProxySettings.Port);
            Stream stream = _tcp.GetStream();
            String target = HostName + ":" + Port;
            await stream.WriteAsync(Encoding.ASCII.GetBytes("CONNECT " + target + " HTTP/1.1\r\nHost: " + target + "\r\n\r\n"));
            String reply = "";
            byte[] next = new byte[1];
            while (!reply.EndsWith("\r\n\r\n"))
            {
                // This throws EndOfStreamException if the proxy closes before the blank line, and
                // ConnectAsync catches it.
                await stream.ReadExactlyAsync(next);
                reply += (char)next[0];
            }
            // A status line such as "HTTP/1.1 200 Connection established" splits so that the
            // second piece is the code. Any other code throws, and ConnectAsync turns that into
            // Close.
            if (reply.Split(' ')[1] != "200")
                throw new IOException("The proxy refused the tunnel: " + reply.Trim());
        }

        private void Open()
        {
            _stream = _tcp.GetStream();
            // Through a proxy, this is the proxy's address.
            UserEndPoint = (IPEndPoint)_tcp.Client.RemoteEndPoint;
            Status = ConnectionStatus.Connected;
            connected?.Invoke(this);
            _ = Receive();
        }

        private async Task Receive()
        {
            byte[] length = new byte[4];
            try
            {
                while (true)
                {
                    await _stream.ReadExactlyAsync(length);
                    // For example, the bytes 00 00 01 2C give a 300-byte body.
                    byte[] body = new byte[BinaryPrimitives.ReadInt32BigEndian(length)];
                    await _stream.ReadExactlyAsync(body);
                    Message message = (Message)JsonConvert.DeserializeObject(Encoding.UTF8.GetString(body), Json);
                    // TryRemove completes each sender at most once. A response with no waiting
                    // sender, for instance one for a notification's ID, goes to messageReceived
                    // instead.
                    if (message is ResponseMessage response && InFlight.TryRemove(response.ID, out MessageSender sender))
                        sender.SetResponse(response);
                    else
                        messageReceived?.Invoke(this, message);
                }
            }
            catch (Exception ex)
            {
                // The loop ends only through an exception. After Close, the socket's own shutdown
                // ends the read, and that case is not logged.
                if (_closed == 0)
                    Log.Debug("Connection to " + UserEndPoint + " ended: " + ex.Message);
            }
            Close();
        }

        internal void Write(Message pMessage)
        {
            byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(pMessage, Json));
            // For example, a 120-byte JSON body makes a 124-byte frame starting 00 00 00 78.
            byte[] frame = new byte[4 + body.Length];
            BinaryPrimitives.WriteInt32BigEndian(frame, body.Length);
            body.CopyTo(frame, 4);
            Send(frame);
        }

        /// <summary>
        /// Writes the bytes exactly as given, with no length prefix.
        /// </summary>
        public void Send(byte[] pData)
        {
            lock (_writeLock)
                _stream.Write(pData, 0, pData.Length);
        }

        public async Task<T> Request<T>(RequestMessage pMessage) where T : ResponseMessage
        {
            // The cast throws InvalidCastException when the reply is another class, such as a
            // plain Unauthorized ResponseMessage when T is Response.SyncAllowed. If Close cancels
            // the wait, the await throws TaskCanceledException.
            return (T)await new MessageSender(this, pMessage).Send();
        }

        public Task<ResponseMessage> Subscribe(SubscribeMessage pMessage)
        {
            return new MessageSender(this, pMessage).Send();
        }

        public Task<ResponseMessage> UnSubscribe(UnSubscribeMessage pMessage)
        {
            return new MessageSender(this, pMessage).Send();
        }

        public void Notify(NotificationMessage pMessage)
        {
            // Not registered in InFlight, so any reply with this ID would reach messageReceived.
            new MessageSender(this, pMessage).Notify();
        }

        public void raiseEvent(EventMessage pEvent)
        {
            new MessageSender(this, pEvent).Notify();
        }

        public void Close()
        {
            // Exchange returns the previous value, so only the first call goes on and disconnected
            // fires only once.
            if (Interlocked.Exchange(ref _closed, 1) == 1)
                return;
            _tcp?.Close();
            Status = ConnectionStatus.Disconnected;
            // Cancelling makes each pending Request throw instead of waiting forever. The entries
            // stay in InFlight.
            foreach (MessageSender sender in InFlight.Values)
                sender.Cancel();
            disconnected?.Invoke(this);
        }
    }
}
