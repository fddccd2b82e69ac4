using Messaging;
using Messaging.Enum;
using Messaging.Messages;
using Messaging.Messages.Action;
using Messaging.Messages.Events.Event;
using Messaging.Messages.Request;
using System;
using System.Collections.Concurrent;
using Subscribe = Messaging.Messages.Events.Subscribe;
using UnSubscribe = Messaging.Messages.Events.UnSubscribe;

namespace SyncServer
{
    /// <summary>
    /// Answers a request with a plain reply of the given status.
    /// </summary>
    public class ReplyAction : BaseAction
    {
        private readonly ResponseCode _status;

        public ReplyAction(SyncClient pClient, RequestMessage pRequest, ResponseCode pStatus) : base(pClient, pRequest)
        {
            _status = pStatus;
        }

        public override ResponseMessage Start()
        {
            return new ResponseMessage(Request.ID, _status);
        }
    }

    /// <summary>
    /// Keeps the Ident as the connection's ClientInfo.
    /// </summary>
    public class IdentAction : BaseAction
    {
        public IdentAction(SyncClient pClient, RequestMessage pRequest) : base(pClient, pRequest) { }

        public override ResponseMessage Start()
        {
            Ident ident = (Ident)Request;
            Client.ClientInfo = new ClientInfo { ID = ident.LocationID, Version = ident.LocationVersion, Type = ident.LocationType, Name = ident.LocationName };
            return new ResponseMessage(Request.ID, ResponseCode.OK);
        }
    }

    /// <summary>
    /// Logs in any non-empty account name and token: a sign-in stand-in that checks no password.
    /// </summary>
    public class AuthAction : BaseAction
    {
        public AuthAction(SyncClient pClient, RequestMessage pRequest) : base(pClient, pRequest) { }

        public override ResponseMessage Start()
        {
            Auth auth = (Auth)Request;
            if (String.IsNullOrEmpty(auth.AccountName) || String.IsNullOrEmpty(auth.Token))
                return new ResponseMessage(Request.ID, ResponseCode.Unauthorized);
            Client.AuthContext = new AuthContext { AccountName = auth.AccountName, AuthType = auth.AuthType };
            return new ResponseMessage(Request.ID, ResponseCode.OK);
        }
    }

    /// <summary>
    /// Logs out the logged-in account.
    /// </summary>
    public class LogoutAction : BaseAction
    {
        public LogoutAction(SyncClient pClient, RequestMessage pRequest) : base(pClient, pRequest) { }

        public override ResponseMessage Start()
        {
            if (((Logout)Request).AccountName != Client.AuthContext.AccountName)
                return new ResponseMessage(Request.ID, ResponseCode.Unauthorized);
            Client.AuthContext = null;
            return new ResponseMessage(Request.ID, ResponseCode.OK);
        }
    }

    /// <summary>
    /// Allows a workspace to one open connection at a time.
    /// </summary>
    public class SyncAllowedAction : BaseAction
    {
        private readonly Server _server;

        public SyncAllowedAction(Server pServer, SyncClient pClient, RequestMessage pRequest) : base(pClient, pRequest)
        {
            _server = pServer;
        }

        public override ResponseMessage Start()
        {
            String workspace = ((Messaging.Messages.Request.SyncAllowed)Request).WorkspaceName;
            SyncClient holder = _server.SyncHolders.AddOrUpdate(workspace, Client,
                (pKey, pOld) => pOld.Status == ConnectionStatus.Disconnected ? Client : pOld);
            bool allowed = holder == Client;
            return new Messaging.Messages.Response.SyncAllowed(Request.ID, ResponseCode.OK, allowed,
                allowed ? "Allowed" : "Another connection is syncing " + workspace);
        }
    }

    /// <summary>
    /// Requires a full sync the first time a workspace is asked about.
    /// </summary>
    public class FullSyncRequiredAction : BaseAction
    {
        private readonly Server _server;

        public FullSyncRequiredAction(Server pServer, SyncClient pClient, RequestMessage pRequest) : base(pClient, pRequest)
        {
            _server = pServer;
        }

        public override ResponseMessage Start()
        {
            String workspace = ((Messaging.Messages.Request.FullSyncRequired)Request).WorkspaceName;
            bool first = _server.Known.TryAdd(workspace, true);
            return new Messaging.Messages.Response.FullSyncRequired(Request.ID, ResponseCode.OK, first,
                first ? "First sync of " + workspace : workspace + " was synced before");
        }
    }

    /// <summary>
    /// Remembers or forgets a WorkspaceUpdated subscription of the connection.
    /// </summary>
    public class SubscriptionAction : BaseAction
    {
        private readonly Server _server;

        public SubscriptionAction(Server pServer, SyncClient pClient, RequestMessage pRequest) : base(pClient, pRequest)
        {
            _server = pServer;
        }

        public override ResponseMessage Start()
        {
            ConcurrentDictionary<(String, String), bool> subscriptions = _server.Subscriptions.GetOrAdd(Client,
                pClient => new ConcurrentDictionary<(String, String), bool>());
            if (Request is Subscribe.WorkspaceUpdated subscribe)
                subscriptions[(subscribe.WorkspaceName, subscribe.Path)] = true;
            else if (Request is UnSubscribe.WorkspaceUpdated unsubscribe)
                subscriptions.TryRemove((unsubscribe.WorkspaceName, unsubscribe.Path), out _);
            return new ResponseMessage(Request.ID, ResponseCode.OK);
        }
    }

    /// <summary>
    /// Raises a WorkspaceUpdated on every open connection subscribed to its workspace and a path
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
                foreach ((String workspace, String path) in subscriber.Value.Keys)
                    if (subscriber.Key.Status == ConnectionStatus.Connected && workspace == updated.WorkspaceName
                        && updated.pPath.StartsWith(path))
                    {
                        subscriber.Key.raiseEvent(updated);
                        break;
                    }
        }
    }

    /// <summary>
    /// Logs Info and LogStatus notifications.
    /// </summary>
    public class LogAction : NotificationAction
    {
        public LogAction(SyncClient pClient, NotificationMessage pMessage) : base(pClient, pMessage) { }

        public override void Start()
        {
            String sender = Client.ClientInfo?.Name ?? Client.UserEndPoint.ToString();
            Log.Info(sender + ": " + (Message is Messaging.Messages.Notification.Info info ? info.Message : Message.GetType().Name));
        }
    }
}
