/*
 * The tests start either the stub server with Start(0) or a TcpListener on port 0, so each test
 * gets a free port. Connect turns ConnectAsync's events into one awaited result, Login adds an
 * accepted Auth, and Pair returns a client together with its accepted other end. In Pair, the
 * other end is a second SyncClient whose handler the test writes, so the test decides the replies.
 * Some tests send a Ping after an event and check only after its reply. The server writes the
 * relayed event before answering that Ping, and Receive dispatches frames in order, so the event
 * has been handled by then.
 */
using Messaging.Enum;
using Messaging.Messages;
using Messaging.Messages.Notification;
using Messaging.Messages.Request;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;
using Event = Messaging.Messages.Events.Event;
using Response = Messaging.Messages.Response;

namespace Messaging.Tests
{
    /// <summary>
    /// Each job of a connection, over loopback, against the stub server or a bare peer.
    /// </summary>
    public class ConnectionTests
    {
        /// <summary>
        /// Returns the client whether or not it connected, so callers check Status. WaitAsync
        /// throws TimeoutException if neither event comes within 10 seconds.
        /// </summary>
        internal static async Task<SyncClient> Connect(int pPort, ProxySettings pProxy = null)
        {
            var client = new SyncClient();
            var done = new TaskCompletionSource<bool>();
            client.connected += pClient => done.TrySetResult(true);
            client.disconnected += pClient => done.TrySetResult(false);
            client.ConnectAsync("127.0.0.1", pPort, new ClientInfo { ID = "test" }, pProxy);
            await done.Task.WaitAsync(TimeSpan.FromSeconds(10));
            return client;
        }

        private static async Task<SyncClient> Login(int pPort)
        {
            SyncClient client = await Connect(pPort);
            // The stub server accepts any non-empty name and token.
            Assert.Equal(ResponseCode.OK, (await client.Request<ResponseMessage>(new Auth("user", "token"))).Status);
            return client;
        }

        private static async Task<(SyncClient, SyncClient)> Pair(MessageReceived pPeerReceived)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Started before the accept and awaited after it, so both ends come up together.
            Task<SyncClient> client = Connect(((IPEndPoint)listener.LocalEndpoint).Port);
            var peer = new SyncClient(await listener.AcceptTcpClientAsync(), pPeerReceived);
            // Stopping the listener leaves the accepted connection open.
            listener.Stop();
            return (await client, peer);
        }

        [Fact]
        public async Task ConnectAndCloseRaiseTheirEventsAndStatus()
        {
            SyncClient client = await Connect(new SyncServer.Server().Start(0));
            Assert.Equal(ConnectionStatus.Connected, client.Status);
            var closed = false;
            // Close raises disconnected synchronously, so closed is already true when Close
            // returns.
            client.disconnected += pClient => closed = true;
            client.Close();
            Assert.True(closed);
            Assert.Equal(ConnectionStatus.Disconnected, client.Status);

            // Nothing listens on a port whose listener was stopped, so the connect is refused and
            // Connect returns a client that is already Disconnected.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            listener.Stop();
            SyncClient failed = await Connect(((IPEndPoint)listener.LocalEndpoint).Port);
            Assert.Equal(ConnectionStatus.Disconnected, failed.Status);
        }

        [Fact]
        public async Task RequestReturnsTheTypedResponse()
        {
            SyncClient client = await Login(new SyncServer.Server().Start(0));
            var request = new SyncAllowed(Guid.NewGuid(), "ws");
            Response.SyncAllowed reply = await client.Request<Response.SyncAllowed>(request);
            // The reply reuses the request's ID.
            Assert.Equal(request.ID, reply.ID);
            Assert.True(reply.Allowed);
            Assert.Equal("Allowed", reply.Reason);
        }

        [Fact]
        public async Task RequestsInFlightAreEachAnsweredByTheirOwnID()
        {
            var received = new List<Message>();
            (SyncClient client, SyncClient peer) = await Pair((pPeer, pMessage) =>
            {
                received.Add(pMessage);
                // The peer answers only after both requests have arrived, and in reverse order.
                // This checks that replies are matched by ID and not by arrival order.
                if (received.Count == 2)
                {
                    new MessageSender(pPeer, new Response.FullSyncRequired(received[1].ID, ResponseCode.OK, true, "second")).Notify();
                    new MessageSender(pPeer, new Response.SyncAllowed(received[0].ID, ResponseCode.OK, false, "first")).Notify();
                }
            });
            // Neither request is awaited yet, so both are in flight at the same time.
            Task<Response.SyncAllowed> first = client.Request<Response.SyncAllowed>(new SyncAllowed(Guid.NewGuid(), "ws"));
            Task<Response.FullSyncRequired> second = client.Request<Response.FullSyncRequired>(new FullSyncRequired(Guid.NewGuid(), "ws"));
            Assert.Equal("first", (await first).Reason);
            Assert.Equal("second", (await second).Reason);
        }

        [Fact]
        public async Task SubscribedEventsArriveUntilUnsubscribed()
        {
            SyncClient client = await Login(new SyncServer.Server().Start(0));
            var events = new List<Event.WorkspaceUpdated>();
            // The cast would throw for other message types. Replies never get here, because
            // InFlight takes them.
            client.messageReceived += (pClient, pMessage) => events.Add((Event.WorkspaceUpdated)pMessage);
            await client.Subscribe(new Messaging.Messages.Events.Subscribe.WorkspaceUpdated("ws", "/docs"));
            client.raiseEvent(new Event.WorkspaceUpdated("ws", "/docs/a.txt", "test"));
            await client.Request<ResponseMessage>(new Ping());
            Assert.Equal(("ws", "/docs/a.txt", "test"), (events[0].WorkspaceName, events[0].Path, events[0].LocationID));

            await client.UnSubscribe(new Messaging.Messages.Events.UnSubscribe.WorkspaceUpdated("ws", "/docs"));
            client.raiseEvent(new Event.WorkspaceUpdated("ws", "/docs/a.txt", "test"));
            await client.Request<ResponseMessage>(new Ping());
            // After the unsubscribe, the second event is not relayed, so the list still holds one
            // event.
            Assert.Single(events);
        }

        [Fact]
        public async Task NotifyArrivesAtThePeer()
        {
            var arrived = new TaskCompletionSource<Message>();
            (SyncClient client, SyncClient peer) = await Pair((pPeer, pMessage) => arrived.TrySetResult(pMessage));
            // A notification is not a response, so it reaches the peer's handler.
            client.Notify(new Info("hello"));
            Assert.Equal("hello", ((Info)await arrived.Task.WaitAsync(TimeSpan.FromSeconds(10))).Message);
        }

        [Fact]
        public async Task SendWritesTheBytesUnframed()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task<SyncClient> client = Connect(((IPEndPoint)listener.LocalEndpoint).Port);
            TcpClient peer = await listener.AcceptTcpClientAsync();
            (await client).Send(new byte[] { 1, 2, 3 });
            var data = new byte[3];
            await peer.GetStream().ReadExactlyAsync(data);
            Assert.Equal(new byte[] { 1, 2, 3 }, data);
        }
    }
}
