/*
 * Contract for a client connection to a messaging host. ConnectAsync opens it with host, port,
 * client info and proxy settings. The client reports its state through Status and the connected,
 * disconnected and messageReceived events. Request, Subscribe and UnSubscribe return tasks that
 * complete with a ResponseMessage. Notify and raiseEvent return nothing, and Send writes raw
 * bytes.
 */
using Messaging.Messages;
using Messaging.Messages.Events.Event;
using Messaging.Messages.Notification;
using Messaging.Messages.Response;
using System;
using System.Threading.Tasks;

namespace Messaging
{
    public interface ISyncClient
    {
        System.Guid ID { get; }

        AuthContext AuthContext { get; }

        ClientInfo ClientInfo { get; set; }

        String HostName { get; }

        int Port { get; }

        Messaging.Enum.ConnectionStatus Status { get; }

        System.Net.IPEndPoint UserEndPoint { get; }

        event ConnectionHandler connected;

        event ConnectionHandler disconnected;

        event MessageReceived messageReceived;

        void Close();

        void ConnectAsync(String pHostname, int pPort, ClientInfo pInfo, ProxySettings pProxySettings);

        void Notify(NotificationMessage pMessage);

        void raiseEvent(EventMessage pEvent);
        
        /// <summary>
        /// T must be a ResponseMessage subtype, so the awaited reply comes back already typed to
        /// the caller.
        /// </summary>
        Task<T> Request<T>(RequestMessage pMessage) where T : ResponseMessage;

        void Send(byte[] pData);

        Task<ResponseMessage> Subscribe(Messaging.Messages.Events.Subscribe.SubscribeMessage pMessage);

        Task<ResponseMessage> UnSubscribe(Messaging.Messages.Events.UnSubscribe.UnSubscribeMessage pMessage);
    }
}
