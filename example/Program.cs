/*
 * Drives one SyncClient through a whole session against the host and port given on the command
 * line, printing each reply's status. Two TaskCompletionSources turn the client's events into
 * awaitable results. The first completes with whether the connection opened. The second completes
 * with the first message that arrives without being a reply. The requests are awaited one after
 * another, so each is sent only after the previous reply. Nothing may be sent until the connected
 * event has fired.
 */
using Messaging;
using Messaging.Messages;
using Messaging.Messages.Notification;
using Messaging.Messages.Request;
using System;
using System.Threading.Tasks;
using Event = Messaging.Messages.Events.Event;
using Response = Messaging.Messages.Response;

namespace Example
{
    /// <summary>
    /// Connects to a sync server, runs through each request, an event and a notification, and closes.
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(String[] pArgs)
        {
            var client = new SyncClient();
            var connected = new TaskCompletionSource<bool>();
            var updated = new TaskCompletionSource<Event.WorkspaceUpdated>();
            // Both events settle the same source. A failed connect calls Close, which raises
            // disconnected, so the wait ends with false instead of hanging. The disconnected event
            // raised by the final Close is ignored by TrySetResult.
            client.connected += pClient => connected.TrySetResult(true);
            client.disconnected += pClient => connected.TrySetResult(false);
            // Only the first unmatched message settles the source. A message of any other type
            // gives null through the as cast.
            client.messageReceived += (pClient, pMessage) => updated.TrySetResult(pMessage as Event.WorkspaceUpdated);
            var info = new ClientInfo { ID = "example", Version = new Version(1, 0), Name = "Example" };
            // ConnectAsync is async void and returns before connecting, which is why the connected
            // and disconnected events are awaited instead. pArgs[0] is the host and pArgs[1] the
            // port, and no proxy is used.
            client.ConnectAsync(pArgs[0], int.Parse(pArgs[1]), info, null);
            if (!await connected.Task)
            {
                Console.WriteLine("Not connected");
                return 1;
            }
            Console.WriteLine("Connected to " + client.UserEndPoint + ": " + client.Status);
            // One task ID is shared by both sync questions below.
            Guid task = Guid.NewGuid();
            Console.WriteLine("Ident: " + (await client.Request<ResponseMessage>(new Ident(info))).Status);
            Console.WriteLine("Auth: " + (await client.Request<ResponseMessage>(new Auth("example", "secret"))).Status);
            var allowed = await client.Request<Response.SyncAllowed>(new SyncAllowed(task, "Workspace"));
            Console.WriteLine("SyncAllowed: " + allowed.Status + ", " + allowed.Allowed + ", " + allowed.Reason);
            var full = await client.Request<Response.FullSyncRequired>(new FullSyncRequired(task, "Workspace"));
            Console.WriteLine("FullSyncRequired: " + full.Status + ", " + full.Required + ", " + full.Reason);
            var subscribe = new Messaging.Messages.Events.Subscribe.WorkspaceUpdated("Workspace", "/docs");
            Console.WriteLine("Subscribe: " + (await client.Subscribe(subscribe)).Status);
            // raiseEvent only writes the event. The await that follows takes whatever unmatched
            // message arrives next, which is expected to be this event relayed back to the /docs
            // subscription.
            client.raiseEvent(new Event.WorkspaceUpdated("Workspace", "/docs/readme.txt", info.ID));
            var received = await updated.Task;
            Console.WriteLine("WorkspaceUpdated: " + received.WorkspaceName + ", " + received.Path + ", " + received.LocationID);
            // A notification gets no reply, so nothing is awaited.
            client.Notify(new Info("Example is done"));
            var unsubscribe = new Messaging.Messages.Events.UnSubscribe.WorkspaceUpdated("Workspace", "/docs");
            Console.WriteLine("UnSubscribe: " + (await client.UnSubscribe(unsubscribe)).Status);
            Console.WriteLine("Logout: " + (await client.Request<ResponseMessage>(new Logout("example"))).Status);
            client.Close();
            // Close sets Status to Disconnected before it returns.
            Console.WriteLine("Closed: " + client.Status);
            return 0;
        }
    }
}
