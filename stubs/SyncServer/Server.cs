// Stand-in for the sync server, which is another program and not in this repo. It listens on
// 127.0.0.1 only, wraps each connection in SyncClient and answers through the actions in Actions.cs.
using log4net;
using log4net.Config;
using Messaging;
using Messaging.Enum;
using Messaging.Messages;
using Messaging.Messages.Events.Event;
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;

namespace SyncServer
{
    /// <summary>
    /// The stand-in server: what it remembers across connections (which connection may sync each
    /// workspace, the workspaces asked about, each connection's subscriptions), and the dispatch.
    /// </summary>
    public class Server
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(Server));

        private TcpListener _listener;

        internal readonly ConcurrentDictionary<String, SyncClient> SyncHolders = new ConcurrentDictionary<String, SyncClient>();

        internal readonly ConcurrentDictionary<String, bool> Known = new ConcurrentDictionary<String, bool>();

        internal readonly ConcurrentDictionary<SyncClient, ConcurrentDictionary<(String, String), bool>> Subscriptions =
            new ConcurrentDictionary<SyncClient, ConcurrentDictionary<(String, String), bool>>();

        public static void Main(String[] pArgs)
        {
            BasicConfigurator.Configure(LogManager.GetRepository(Assembly.GetEntryAssembly()));
            int port = new Server().Start(int.Parse(pArgs[0]));
            Log.Info("Listening on 127.0.0.1:" + port);
            Task.Delay(-1).Wait();
        }

        /// <summary>
        /// Starts listening and returns the port, which is chosen freely for 0.
        /// </summary>
        public int Start(int pPort)
        {
            _listener = new TcpListener(IPAddress.Loopback, pPort);
            _listener.Start();
            _ = Accept();
            return ((IPEndPoint)_listener.LocalEndpoint).Port;
        }

        private async Task Accept()
        {
            while (true)
                new SyncClient(await _listener.AcceptTcpClientAsync(), Received);
        }

        private void Received(SyncClient pClient, Message pMessage)
        {
            if (pMessage.Type == MessageType.Event)
                new WorkspaceUpdatedAction(this, pClient, (EventMessage)pMessage).Start();
            else if (pMessage.Type == MessageType.Notification)
                new LogAction(pClient, (NotificationMessage)pMessage).Start();
            else
                new MessageSender(pClient, new RequestAction(this, pClient, (RequestMessage)pMessage).Start()).Notify();
        }
    }
}
