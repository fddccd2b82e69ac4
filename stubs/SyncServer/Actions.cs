using Messaging;
using Messaging.Enum;
using Messaging.Messages;
using Messaging.Messages.Action;
using Messaging.Messages.Events.Event;
using Messaging.Messages.Notification;
using Messaging.Messages.Request;
using System;
using System.Collections.Concurrent;
using System.Linq;
using Response = Messaging.Messages.Response;
using Subscribe = Messaging.Messages.Events.Subscribe;
using UnSubscribe = Messaging.Messages.Events.UnSubscribe;

namespace SyncServer
{
    /// <summary>
    /// Answers each request by its Name. Auth logs in any non-empty account name and token: a
    /// sign-in stand-in that checks no password. Before that, only Ping and Ident are answered OK.
    /// </summary>
    public class RequestAction : BaseAction
    {
        private readonly Server _server;

        public RequestAction(Server pServer, SyncClient pClient, RequestMessage pRequest) : base(pClient, pRequest)
        {
            _server = pServer;
        }

        public override ResponseMessage Start()
        {
            if (Client.AuthContext == null && Request.Name != MessageName.Ping && Request.Name != MessageName.Ident
                && Request.Name != MessageName.Auth)
                return Reply(ResponseCode.Unauthorized);
            switch (Request)
            {
                case Ident ident:
                    Client.ClientInfo = new ClientInfo { ID = ident.LocationID, Version = ident.LocationVersion, Type = ident.LocationType, Name = ident.LocationName };
                    break;
                case Auth auth:
                    if (String.IsNullOrEmpty(auth.AccountName) || String.IsNullOrEmpty(auth.Token))
                        return Reply(ResponseCode.Unauthorized);
                    Client.AuthContext = new AuthContext { AccountName = auth.AccountName, AuthType = auth.AuthType };
                    break;
                case Logout logout:
                    if (logout.AccountName != Client.AuthContext.AccountName)
                        return Reply(ResponseCode.Unauthorized);
                    Client.AuthContext = null;
                    break;
                case SyncAllowed syncAllowed:
                    SyncClient holder = _server.SyncHolders.AddOrUpdate(syncAllowed.WorkspaceName, Client,
                        (pKey, pOld) => pOld.Status == ConnectionStatus.Disconnected ? Client : pOld);
                    return new Response.SyncAllowed(Request.ID, ResponseCode.OK, holder == Client,
                        holder == Client ? "Allowed" : "Another connection is syncing " + syncAllowed.WorkspaceName);
                case FullSyncRequired fullSync:
                    bool first = _server.Known.TryAdd(fullSync.WorkspaceName, true);
                    return new Response.FullSyncRequired(Request.ID, ResponseCode.OK, first,
                        first ? "First sync of " + fullSync.WorkspaceName : fullSync.WorkspaceName + " was synced before");
                case Subscribe.WorkspaceUpdated subscribe:
                    Subscriptions()[(subscribe.WorkspaceName, subscribe.Path)] = true;
                    break;
                case UnSubscribe.WorkspaceUpdated unsubscribe:
                    Subscriptions().TryRemove((unsubscribe.WorkspaceName, unsubscribe.Path), out _);
                    break;
            }
            return Reply(ResponseCode.OK);
        }

        private ResponseMessage Reply(ResponseCode pStatus)
        {
            return new ResponseMessage(Request.ID, pStatus);
        }

        private ConcurrentDictionary<(String, String), bool> Subscriptions()
        {
            return _server.Subscriptions.GetOrAdd(Client, pClient => new ConcurrentDictionary<(String, String), bool>());
        }
    }

    /// <summary>
    /// Raises a WorkspaceUpdated on every open connection subscribed to its workspace and to a path
    /// that starts the event's path.
    /// </summary>
    public class WorkspaceUpdatedAction : EventAction
    {
        private readonly Server _server;

        public WorkspaceUpdatedAction(Server pServer, SyncClient pClient, EventMessage pMessage) : base(pClient, pMessage)
        {
            _server = pServer;
        }

        public override void Start()
        {
            WorkspaceUpdated updated = (WorkspaceUpdated)Message;
            foreach (var subscriber in _server.Subscriptions)
                if (subscriber.Key.Status == ConnectionStatus.Connected && subscriber.Value.Keys.Any(
                    pKey => pKey.Item1 == updated.WorkspaceName && updated.Path.StartsWith(pKey.Item2)))
                    subscriber.Key.raiseEvent(updated);
        }
    }

    /// <summary>
    /// Logs Info and LogStatus notifications with the sender's name.
    /// </summary>
    public class LogAction : NotificationAction
    {
        public LogAction(SyncClient pClient, NotificationMessage pMessage) : base(pClient, pMessage) { }

        public override void Start()
        {
            String sender = Client.ClientInfo?.Name ?? Client.UserEndPoint.ToString();
            Log.Info(sender + ": " + (Message is Info info ? info.Message : Message.GetType().Name));
        }
    }
}
