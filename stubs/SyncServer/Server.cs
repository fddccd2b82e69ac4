// Stand-in for the sync server, which is another program and not in this repo. It listens on
// 127.0.0.1 only, wraps each connection in SyncClient and answers with the rules in Actions.cs.
using log4net;
using log4net.Config;
using Messaging;
using Messaging.Enum;
using Messaging.Messages;
using Messaging.Messages.Action;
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
    /// The stand-in server: what it remembers across connections, and the dispatch by Type and Name.
    /// </summary>
    public class Server
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(Server));

        private TcpListener _listener;

        /// <summary>
        /// Each workspace's connection that is allowed to sync it.
        /// </summary>
        internal readonly ConcurrentDictionary<String, SyncClient> SyncHolders = new ConcurrentDictionary<String, SyncClient>();

        /// <summary>
        /// The workspaces asked about in FullSyncRequired.
        /// </summary>
        internal readonly ConcurrentDictionary<String, bool> Known = new ConcurrentDictionary<String, bool>();

        /// <summary>
        /// Each connection's subscriptions: (workspace, path).
        /// </summary>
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

        public void Stop()
        {
            _listener.Stop();
        }

        private async Task Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await _listener.AcceptTcpClientAsync();
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                new SyncClient(client, Received);
            }
        }

        private void Received(SyncClient pClient, Message pMessage)
        {
            if (pMessage.Type == MessageType.Event)
                new WorkspaceUpdatedAction(this, pClient, (EventMessage)pMessage).Start();
            else if (pMessage is NotificationMessage notification)
                new LogAction(pClient, notification).Start();
            else
                new MessageSender(pClient, Action(pClient, (RequestMessage)pMessage).Start()).Notify();
        }

        private BaseAction Action(SyncClient pClient, RequestMessage pRequest)
        {
            if (pClient.AuthContext == null && pRequest.Name != MessageName.Ping && pRequest.Name != MessageName.Ident
                && pRequest.Name != MessageName.Auth)
                return new ReplyAction(pClient, pRequest, ResponseCode.Unauthorized);
            if (pRequest.Type != MessageType.Request)
                return new SubscriptionAction(this, pClient, pRequest);
            switch (pRequest.Name)
            {
                case MessageName.Ident: return new IdentAction(pClient, pRequest);
                case MessageName.Auth: return new AuthAction(pClient, pRequest);
                case MessageName.Logout: return new LogoutAction(pClient, pRequest);
                case MessageName.SyncAllowed: return new SyncAllowedAction(this, pClient, pRequest);
                case MessageName.FullSyncRequired: return new FullSyncRequiredAction(this, pClient, pRequest);
                default: return new ReplyAction(pClient, pRequest, ResponseCode.OK);
            }
        }
    }
}
